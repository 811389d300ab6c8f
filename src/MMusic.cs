/*
 * Plays named music clips on per-object AudioSources. Each player is registered in a static table
 * keyed by GameObject name, so static calls can stop one or all of them and a shared volume
 * reaches every one. A player takes clips from its serialized playlist of name and clip pairs,
 * either switching at once or fading the old clip out and the new one in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SerializedKeyValuePair
{
	public string Key;
	public AudioClip Value;

	public SerializedKeyValuePair () { }

	public SerializedKeyValuePair (string key, AudioClip value)
	{
		Key = key;
		Value = value;
	}
}

public class MMusic : MonoBehaviour
{
	public static Hashtable musics;
	public static MMusic Instance;

	private static float _volume = 1f;
	public static float volume {
		get { return _volume; }
		// Pushes the new volume to every registered source; Awake applies it to players created
		// later.
		set {
			_volume = value;
			if (musics != null) {
				foreach (MMusic m in musics.Values) {
					m.GetComponent<AudioSource> ().volume = _volume;
				}
			}
		}
	}

	AudioSource _mainAudioSource;

	string _currentClip;
	public string CurrentClip {
		get { return _currentClip; }
	}

	[SerializeField]
	List<SerializedKeyValuePair> playlist =
			new List<SerializedKeyValuePair> ();

	void Awake ()
	{
		if (musics == null) {
			musics = new Hashtable ();
		}

		GetComponent<AudioSource> ().volume = _volume;
		// Only the first object with a given name is registered. A later duplicate still plays,
		// but volume, Stop and StopAll do not reach it.
		if (!musics.ContainsKey (gameObject.name)) {
			musics.Add (gameObject.name, this);
		}
	}

	void Start ()
	{
		// CrossFade needs Start to have run, since its coroutine uses this cached source.
		_mainAudioSource = GetComponent<AudioSource> ();
	}

	public void Play ()
	{
		GetComponent<AudioSource> ().Play ();
	}

	public void Play (string name)
	{
		if (playlist.Find (x => x.Key == name) != null) {
			GetComponent<AudioSource> ().clip = playlist.Find (x => x.Key == name).Value;
			Play ();
			_currentClip = name;
		} else {
			Debug.LogError ("[MMusic] Audioclip with this name doesnt exist");
		}
	}

	public void CrossFade (string name)
	{
		SerializedKeyValuePair newClip = playlist.Find (x => x.Key == name);
		if (newClip != null) {
			_currentClip = name;
			StopAllCoroutines ();
			StartCoroutine (CrossFadeCoroutine (newClip.Value, 1.0f));
		}
	}

	/// <summary>
	/// At speed 1 the volume falls one unit per second until it is at or below 0.1, about 0.9 s
	/// from 1. The new clip then starts and climbs back to the shared volume at the same rate.
	/// </summary>
	IEnumerator CrossFadeCoroutine (AudioClip clip, float crossfadeSpeed)
	{
		//Fadeout
		while (_mainAudioSource.volume > 0.1f) {
			_mainAudioSource.volume = Mathf.MoveTowards (
				_mainAudioSource.volume, 0, crossfadeSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}

		_mainAudioSource.Stop ();

		_mainAudioSource.clip = clip;
		_mainAudioSource.Play ();

		while (_mainAudioSource.volume < volume) {
			_mainAudioSource.volume = Mathf.MoveTowards (
				_mainAudioSource.volume, volume, crossfadeSpeed * Time.deltaTime);
			yield return new WaitForEndOfFrame ();
		}
		yield return null;
	}

	public static void Stop (string name)
	{
		foreach (MMusic m in musics.Values) {
			if (m.gameObject.name == name) {
				m.GetComponent<AudioSource> ().Stop ();
				return;
			}
		}
	}

	public static void StopAll ()
	{
		foreach (MMusic m in musics.Values) {
			m.GetComponent<AudioSource> ().Stop ();
		}
	}

	void OnDestroy ()
	{
		if (object.ReferenceEquals (musics [name], this)) {
			musics.Remove (name);
		}
	}
}
