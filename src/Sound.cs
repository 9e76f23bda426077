/*
 * Inspector-editable settings for one named clip: volume 0–1, pitch from -2 to 3, and looping.
 */
using UnityEngine;
using UnityEngine.Audio;
[System.Serializable]
public class Sound {

	public string SoundName;
	public AudioClip clip;
	[Range(0f, 1f)]
	public float volume;
	[Range(-2f, 3f)]
	public float pitch;
	public bool loop;
	[HideInInspector]
	public AudioSource source;
}
