/*
 * Polls once a second, starting at once, and starts or stops the AudioSource to follow the BGM
 * setting, where 0 or unset means play.
 */
using UnityEngine;

public class BGMCrtl : MonoBehaviour
{
    public AudioSource AS;
    public void Start()
    {
        InvokeRepeating("Set", 0,1);
    }
    void Set()
    {
        // Falls back to the AudioSource on this object when none is assigned.
        if (!AS)
        {
            AS = GetComponent<AudioSource>();
        }
        if (PlayerPrefs.GetInt("BGM") == 0)
        {
            if (!AS.isPlaying)
            {
                AS.Play();
            }
        }
        else
        {
            if (AS.isPlaying)
            {
                AS.Stop();
            }
        }
    }
}
