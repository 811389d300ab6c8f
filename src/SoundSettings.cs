/*
 * Settings panel for sound and music volume. Init copies the saved volumes from AppInfo into
 * MSound and MMusic and onto the sliders and on/off icons. Each handler then writes a new volume
 * to AppInfo and the matching static and refreshes the icons. The slider handlers also raise their
 * event with the new value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SoundSettings : MonoBehaviour
{
	[System.Serializable]
	public class EventChangeSound : UnityEvent<float>{}

	public Slider musicVolume, soundVolume;
	public GameObject soundOn, soundOff, musicOn, musicOff;

	private static SoundSettings _soundSettings;

	public EventChangeSound onChangeSoundVolume;
	public EventChangeSound onChangeMusicVolume;

	void Start ()
	{
		Init ();
	}

	void Init ()
	{
		MSound.volume = AppInfo.Instance.SoundVolume;
		MMusic.volume = AppInfo.Instance.MusicVolume;

		soundVolume.value = MSound.volume;
		musicVolume.value = MMusic.volume;

		// The on icon shows for any volume above 0, and the off icon only at exactly 0.
		soundOn.SetActive (MSound.volume > 0 ? true : false);
		soundOff.SetActive (MSound.volume == 0 ? true : false);
		musicOn.SetActive (MMusic.volume > 0 ? true : false);
		musicOff.SetActive (MMusic.volume == 0 ? true : false);
	}

	public void Sound ()
	{
		// This is a toggle, not a remembered mute: any nonzero volume such as 0.3 goes to 0, and 0
		// goes to full volume 1.
		float volume = MSound.volume == 0 ? 1 : 0;
		AppInfo.Instance.SoundVolume = volume;
		MSound.volume = volume;
		soundVolume.value = MSound.volume;

		soundOn.SetActive (MSound.volume > 0 ? true : false);
		soundOff.SetActive (MSound.volume == 0 ? true : false);
	}

	public void Music ()
	{
		float volume = MMusic.volume == 0 ? 1 : 0;
		AppInfo.Instance.MusicVolume = volume;
		MMusic.volume = volume;
		musicVolume.value = MMusic.volume;

		musicOn.SetActive (MMusic.volume > 0 ? true : false);
		musicOff.SetActive (MMusic.volume == 0 ? true : false);
	}

	public void MusicSlider_OnUpdate ()
	{
		float volume = musicVolume.value;
		AppInfo.Instance.MusicVolume = volume;
		MMusic.volume = volume;

		musicOn.SetActive (MMusic.volume > 0 ? true : false);
		musicOff.SetActive (MMusic.volume == 0 ? true : false);
		onChangeMusicVolume.Invoke (MMusic.volume);
	}

	public void SoundSlider_OnUpdate ()
	{
		float volume = soundVolume.value;
		AppInfo.Instance.SoundVolume = volume;
		MSound.volume = volume;

		soundOn.SetActive (MSound.volume > 0 ? true : false);
		soundOff.SetActive (MSound.volume == 0 ? true : false);
		onChangeSoundVolume.Invoke (MSound.volume);
	}

	public static SoundSettings GetSoundSettings ()
	{
		// Unity's bool test treats a destroyed instance as missing, so the scene is searched
		// again.
		if (_soundSettings)
		{
			return _soundSettings;
		}
		else
		{
			_soundSettings = FindObjectOfType<SoundSettings> ();
			return _soundSettings;
		}
	}
}
