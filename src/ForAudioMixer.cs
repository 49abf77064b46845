/*
 * Gives scripts one place to play, stop and mix sounds by name. Awake stores this component in the
 * static instance and indexes every AudioSource under this object by its clip's name, and each
 * assigned mixer by its own name. Later lookups go through these two dictionaries and log a
 * warning on a miss. The mixer helpers resolve a mixer by name, then return a group, move to a
 * snapshot or set an exposed float. On destroy, every indexed source is stopped before the
 * dictionary and the static instance are cleared.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

public class ForAudioMixer : MonoBehaviour
{
	public AudioMixer[] masterMixers;
	public static ForAudioMixer instance;

	AudioSource[] sounds;
	//声音字典
	Dictionary<string, AudioSource> soundDict;
	Dictionary<string, AudioMixer> mixDict;

	/// <summary>
	/// The last name accepted by PlayOneShot and the Time.time it was accepted; these are used to
	/// drop quick repeats of that name.
	/// </summary>
	string mLast;
	float mLastTimestamp;
	int mLastId = -1;

	void Awake()
	{
		instance = this;
		Init();
	}

	void OnDestroy()
	{
		StopAll ();
		ClearMemory ();
	}

	void ClearMemory()
	{
		soundDict.Clear ();
		sounds = null;
		soundDict = null;
		instance = null;
	}

	void InitMixers()
	{
		if(masterMixers == null || masterMixers.Length == 0)
			return;
		mixDict = new Dictionary<string, AudioMixer>();
		foreach(AudioMixer mix in masterMixers){
			if(!mixDict.ContainsKey(mix.name))
				mixDict[mix.name] = mix;
		}
	}

	void InitSources()
	{
		sounds = GetComponentsInChildren<AudioSource>();
		soundDict = new Dictionary<string, AudioSource>();
		foreach(AudioSource sound in sounds){
			// Sources are keyed by clip name, so when two sources share a clip only the last one
			// found is kept. The array is dropped afterwards because every lookup goes through the
			// dictionary.
			soundDict[sound.clip.name] = sound;
		}
		sounds = null;
	}

	public void Init()
	{
		InitSources ();
		InitMixers ();
	}

	public AudioSource FindAudioSource(string audioSourceName)
	{
		if (soundDict.ContainsKey (audioSourceName))
		{
			return soundDict[audioSourceName];
		}
		else
		{
			Debug.LogWarning ("Sound: " + audioSourceName + " not found!");
		}

		return null;
	}

	public void PlayOneShot(string audioSourceName)
	{
		float time = Time.time;
		// A repeat of the same name within 0.1s is ignored. After a play at 2.00s, a call at 2.05s
		// returns here, while a call at 2.10s plays. A different name always plays and restarts
		// the window.
		if ( mLast==audioSourceName && mLastTimestamp + 0.1f> time)
		{
			return;
		}

		mLast = audioSourceName;
		mLastTimestamp = time;

		AudioSource audio = FindAudioSource(audioSourceName);
		if (audio != null)
		{
			audio.PlayOneShot (audio.clip);
		}


	}

	public void Play(string audioSourceName)
	{
		if (soundDict.ContainsKey (audioSourceName)) 
		{
			AudioSource audio = soundDict [audioSourceName];
			if (audio != null) 
			{
				audio.Play ();
			}
		}
		else 
		{
			Debug.LogWarning ("Sound: " + audioSourceName + " not found!");
		}
	}

	public void Stop(string audioSourceName)
	{
		if (soundDict.ContainsKey (audioSourceName)) 
		{
			AudioSource audio = soundDict [audioSourceName];
			if (audio != null) 
			{
				audio.Stop();
			}
		}
		else 
		{
			Debug.LogWarning ("Sound: " + audioSourceName + " not found!");
		}
	}

	public void StopAll()
	{
		foreach (var item in soundDict) {
			item.Value.Stop ();
		}
	}

	public AudioMixer FindAudioMixer(string mixerName)
	{
		if(mixDict.ContainsKey(mixerName))
		{
			return mixDict[mixerName];
		}
		else
		{
			Debug.LogWarning ("Mixer: " + mixerName + " not found!");
		}
		return null;
	}

	public AudioMixerGroup FindMatchingGroups(string mixerName, string subPath)
	{
		AudioMixer mix = FindAudioMixer(mixerName);
		if(mix)
		{
			// Only the first group that matches subPath is returned. If no group matches, or the
			// mixer is unknown, the result is null.
			AudioMixerGroup[] groups = mix.FindMatchingGroups(subPath);
			if(groups != null && groups.Length > 0)
				return mix.FindMatchingGroups(subPath)[0];
		}
		return null;
	}

	public void TransitionTo(string mixerName, string snapshotName, float timeToReach)
	{
		AudioMixer mix = FindAudioMixer (mixerName);
		if (mix) {
			mix.FindSnapshot (snapshotName).TransitionTo (timeToReach);
		}
	}

	public void SetLvl(string mixerName, string levelName, float level)
	{
		AudioMixer mix = FindAudioMixer (mixerName);
		if (mix) {
			// levelName must be a parameter exposed on the mixer.
			mix.SetFloat (levelName, level);
		}
	}
}
