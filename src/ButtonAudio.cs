/*
 * A Button that also plays its own AudioSource on each click unless the int PlayerPrefs key 音效 is
 * nonzero; a missing key reads as 0, so sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Image))]
public class ButtonAudio : Button {
    private AudioSource source;
    public AudioSource Source {
        get {
			if (!source) {
                return source = GetComponent<AudioSource>();
			}
			return source;
        }
    }
	public override void OnPointerClick(PointerEventData eventData)
	{
        base.OnPointerClick(eventData);
        if (PlayerPrefs.GetInt("音效") == 0) Source.Play();
	}
}
