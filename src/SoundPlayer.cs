/*
 * Plays sound effects scaled by the global MSound.volume, either as one-shots on its own
 * AudioSource or at a world point. Awake publishes the most recently awakened instance as
 * Instance.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundPlayer : MonoBehaviour
{

	public static SoundPlayer Instance;

	AudioSource au;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		au = GetComponent<AudioSource> ();
		au.playOnAwake = false;
	}

	void Update ()
	{
	}

	public void Play (AudioClip clip)
	{
		au.PlayOneShot (clip, MSound.volume);
	}

	public void Play (AudioClip clip, float volume)
	{
		// A volume of 0.5 with MSound.volume at 0.8 plays at 0.4.
		au.PlayOneShot (clip, volume * MSound.volume);
	}

	public void PlayAtPoint (AudioClip clip, Vector3 point)
	{
		AudioSource.PlayClipAtPoint (clip, point, MSound.volume);
	}

	public void PlayAtPoint (AudioClip clip, float volume, Vector3 point)
	{
		AudioSource.PlayClipAtPoint (clip, point, volume * MSound.volume);
	}
}
