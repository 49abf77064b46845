using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays the named sounds for Lua scripts through ForSounds.instance. Each sound gets its own
/// AudioSource; a play is dropped within its minimum interval of the last one or while its maximum
/// count of plays still sounds. The number given to Play and Stop is the fade time in seconds.
/// </summary>
public class ForSounds : MonoBehaviour
{
	public MySound[] sounds;
	public static ForSounds instance;

	// When each sounding play of a sound ends (a loop sounds until it is stopped).
	Dictionary<string, List<float>> voices = new Dictionary<string, List<float>>();

	void Awake()
	{
		instance = this;
		foreach (MySound s in sounds)
		{
			s.source = gameObject.AddComponent<AudioSource>();
			s.source.clip = s.clip;
			s.source.loop = s.loop;
			s.source.playOnAwake = false;
			s.lastTimestamp = -s.minInterval;
			voices[s.name] = new List<float>();
		}
	}

	MySound Find(string soundName)
	{
		MySound sound = System.Array.Find(sounds, s => s.name == soundName);
		if (sound == null)
		{
			Debug.LogWarning("Sound: " + soundName + " not found!");
		}
		return sound;
	}

	public void Play(string soundName, float fadeTime)
	{
		MySound s = Find(soundName);
		if (s == null)
		{
			return;
		}
		float now = Time.time;
		List<float> playing = voices[s.name];
		playing.RemoveAll(end => end <= now);
		if (now - s.lastTimestamp < s.minInterval || (s.max > 0 && playing.Count >= s.max))
		{
			return;
		}
		s.lastTimestamp = now;
		if (s.tween != null)
		{
			s.tween.Kill();
		}
		if (s.loop)
		{
			playing.Add(float.PositiveInfinity);
			s.source.volume = fadeTime > 0 ? 0 : s.volume;
			s.source.Play();
			if (fadeTime > 0)
			{
				s.tween = s.source.DOFade(s.volume, fadeTime);
			}
		}
		else
		{
			playing.Add(now + (s.clip != null ? s.clip.length : 0));
			s.source.PlayOneShot(s.clip, s.volume);
		}
	}

	public void Stop(string soundName, float fadeTime)
	{
		MySound s = Find(soundName);
		if (s == null)
		{
			return;
		}
		voices[s.name].Clear();
		if (s.tween != null)
		{
			s.tween.Kill();
		}
		if (fadeTime > 0)
		{
			AudioSource source = s.source;
			s.tween = source.DOFade(0, fadeTime).OnComplete(source.Stop);
		}
		else
		{
			s.source.Stop();
		}
	}

	/// <summary>Stops every sound and destroys the object with its sources.</summary>
	public void Destroy()
	{
		foreach (MySound s in sounds)
		{
			Stop(s.name, 0);
		}
		if (instance == this)
		{
			instance = null;
		}
		Destroy(gameObject);
	}
}
