/*
 * Alternates between two clips each time a SceneBGM wakes, using a static counter shared across
 * instances and scenes: odd wakes, including the first, get BGM2, and even wakes get BGM1.
 */
using UnityEngine;

public class SceneBGM : MonoBehaviour
{

    public AudioClip BGM1;
    public AudioClip BGM2;
    static int num;
    private void Awake()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        num++;
        if (num % 2 == 0) {
            audioSource.clip = BGM1;
        }
        else
        {
            audioSource.clip = BGM2;
        }
    }
}
