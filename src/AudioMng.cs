/*
 * Plays one-shot interface and battle sounds through one object that persists across scenes. Awake
 * stores the component as Instance and looks up six child AudioSources by name, and Start marks
 * the object to survive scene loads. Each public Play method passes its own source to OnePlay,
 * which checks the sound setting and does not restart a sound that is still playing.
 */
using UnityEngine;

public class AudioMng : MonoBehaviour
{
    public static AudioMng Instance;

    AudioSource compoundAudio;
    AudioSource panlClick;
    AudioSource windowAudio;
    AudioSource boxOpen;
    AudioSource fightStart;
    AudioSource Hit;


    public void Awake()
    {
        Instance = this;
        // Each named child must exist under this object, because a missing one makes Find return
        // null and the GetComponent call on it throws.
        compoundAudio = transform.Find("骰子合成").GetComponent<AudioSource>();
        panlClick = transform.Find("界面点击").GetComponent<AudioSource>();
        windowAudio = transform.Find("弹窗点击").GetComponent<AudioSource>();
        boxOpen= transform.Find("宝箱开启").GetComponent<AudioSource>();
        fightStart = transform.Find("开始战斗").GetComponent<AudioSource>();
        Hit = transform.Find("击中").GetComponent<AudioSource>();
    }
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void PlayCompound()
    {
        OnePlay(compoundAudio);
    }
    public void PlayPanlClick()
    {
        OnePlay(panlClick);
    }
    public void PlayWindowClick()
    {
        OnePlay(windowAudio);
    }
    public void PlayFight()
    {
        OnePlay(fightStart);
    }
    public void PlayBoxOpen()
    {
        OnePlay(boxOpen);
    }
    public void PlayHit()
    {
        OnePlay(Hit);
    }
    void OnePlay(AudioSource audioSource)
    {
        // PlayerPrefs.GetInt returns 0 for an unset key, so effects play until this key is set to
        // any nonzero value.
        if (PlayerPrefs.GetInt("音效") != 0)
        {
            return;
        }
        // A call made while the same source is still playing is dropped rather than restarting the
        // sound.
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }

    }

}
