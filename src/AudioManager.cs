using System;
using UnityEngine;

/// <summary>
/// Plays and stops the scene's sounds by name. Each Sound gets its own AudioSource in Awake.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	public Sound[] sounds;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		foreach (Sound s in sounds)
		{
			s.source = gameObject.AddComponent<AudioSource>();
			s.source.clip = s.clip;
			s.source.volume = s.volume;
			s.source.pitch = s.pitch;
			s.source.loop = s.loop;
		}
	}

	public void play(string name)
	{
		Array.Find(sounds, s => s.SoundName == name).source.Play();
	}

	public void stop(string name)
	{
		Array.Find(sounds, s => s.SoundName == name).source.Stop();
	}
}
