/*
 * A single AudioHelper is created on first use and kept across scene loads. All the play calls go
 * through the three-argument PlayEffectSound. That method first applies the 0.1 s limit, then gets
 * the sound's AudioSource through Source, then stamps the time and plays the clip. Source loads
 * each clip once and keeps its AudioSource for later calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds, by name, from the game's Sound bundle, each on an AudioSource of its
/// own under the AudioHelper object. A sound asked again within 0.1 s while it is limited plays once.
/// </summary>
public class AudioHelper : MonoBehaviour
{
    private static AudioHelper instance;
    /// <summary>
    /// Sounds whose clip fails to load are not stored here, so each later request for that name
    /// tries the bundle again.
    /// </summary>
    private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Unlimited plays also record their time here. For example, an unlimited play at 5.00 s
    /// followed by a limited request at 5.05 s gives 0.05 &lt; 0.1, so the limited one is dropped.
    /// </summary>
    private Dictionary<string, float> lastPlayed = new Dictionary<string, float>();

    public static AudioHelper getInstance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AudioHelper");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AudioHelper>();
        }
        return instance;
    }

    public AudioSource PlayEffectSound(string soundName)
    {
        return PlayEffectSound(soundName, false, 1f);
    }

    public AudioSource PlayEffectSound(string soundName, bool limit)
    {
        return PlayEffectSound(soundName, limit, 1f);
    }

    /// <param name="limit">drops a repeat of the sound within 0.1 s</param>
    public AudioSource PlayEffectSound(string soundName, bool limit, float volume)
    {
        float last;
        if (limit && lastPlayed.TryGetValue(soundName, out last) && Time.time - last < 0.1f)
        {
            return null;
        }
        AudioSource source = Source(soundName);
        if (source == null)
        {
            return null;
        }
        // The time is stamped only once a source exists, so a missing sound never blocks a later
        // limited play.
        lastPlayed[soundName] = Time.time;
        source.volume = volume;
        source.PlayOneShot(source.clip);
        return source;
    }

    public AudioSource PlayGameSound(string soundName, float volume)
    {
        return PlayEffectSound(soundName, false, volume);
    }

    public void PlayOnClickAudio(string soundName)
    {
        PlayEffectSound(soundName, true, 1f);
    }

    private AudioSource Source(string soundName)
    {
        AudioSource source;
        if (sources.TryGetValue(soundName, out source))
        {
            return source;
        }
        // The asset name is the sound name with ".mp3" added, taken from the game's own Sound
        // bundle.
        AudioClip clip = BYResourceManager.LoadAsset("Sound", soundName + ".mp3", true) as AudioClip;
        if (clip == null)
        {
            return null;
        }
        GameObject go = new GameObject(soundName);
        go.transform.parent = transform;
        source = go.AddComponent<AudioSource>();
        source.clip = clip;
        sources[soundName] = source;
        return source;
    }
}
