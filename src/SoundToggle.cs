/*
 * Mirrors and sets global mute: the toggle starts on when listener volume is 0. MuteSound sets the
 * volume to 0 or 1 and then plays the attached AudioSource, if any.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggle : MonoBehaviour {

	private Toggle toggleButton;
	private AudioSource audio;

	void Start ()
	{
		toggleButton = GetComponent<Toggle>();
		audio = GetComponent<AudioSource>();

		if (AudioListener.volume == 0)
		{
			toggleButton.isOn = true;
		}
		else
		{
			toggleButton.isOn = false;
		}
	}

	public void MuteSound(bool value)
	{
		if (value)
		{
			// AudioListener.volume is global, so this mutes every sound.
			AudioListener.volume = 0;
		}
		else
		{
			AudioListener.volume = 1;
		}
		if (audio != null)
		{
			audio.Play();
		}
		
	}

}
