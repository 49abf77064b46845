using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's global state: the flags Startup copies from its inspector, the platform and game
/// mode, the objects kept across scenes, and the music player on the "global" object.
/// </summary>
public class Global : MonoBehaviour
{
    public enum PlatformType
    {
        PlatformPC,
        PlatformMoble,
        PlatformIndependent,
        PlatformOffline
    }

    public enum GameMode
    {
        NORMAL,
        FOOTBALL,
        MATCH
    }

    public static Global instance;

    public static bool useLua = false;
    public static bool Test = false;
    public static bool gameTest = false;
    public static PlatformType platform = PlatformType.PlatformOffline;
    public static GameMode gameMode = GameMode.NORMAL;

    public static GameObject uiFollow;
    public static GameObject waterObj;

    /// <summary>The table runs as a client of a test harness (no idle warning, no shooting of its own).</summary>
    public static bool IsClient = false;
    public static bool NewGuide = false;
    /// <summary>Whether a guest is still to be prompted to register (cleared on a guest's later visit).</summary>
    public static bool RegisterPrompt = true;
    public static bool Effect = true;
    public static bool Vibrate = true;
    /// <summary>The guns of the room, as gun ids separated by ':'.</summary>
    public static string gunArray = "1:2:3:11:1";
    public static int sceneIndex = 0;
    public static int themeIndex = 1;
    public static int mScene = 0;

    /// <summary>Whether the player has finished the guide (kept in the preferences).</summary>
    public static bool CompleteGuide
    {
        get { return PlayerPrefs.GetInt("CompleteGuide", 0) == 1; }
        set { PlayerPrefs.SetInt("CompleteGuide", value ? 1 : 0); }
    }

    private static List<GameObject> dontDestroyObjs = new List<GameObject>();

    private AudioSource music;

    void Awake()
    {
        instance = this;
        music = GetComponent<AudioSource>();
    }

    /// <summary>Takes the guns of the room type from the game settings (gunArray{roomType}), where it has its own.</summary>
    public static void SetSpecialGunId(int roomType)
    {
        string guns;
        if (GameConfig.settings.TryGetValue("gunArray" + roomType, out guns))
        {
            gunArray = guns;
        }
    }

    /// <summary>Keeps the object across scene loads until DestroyDontDesObj.</summary>
    public static void BYDontDestroyObj(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        DontDestroyOnLoad(obj);
        if (!dontDestroyObjs.Contains(obj))
        {
            dontDestroyObjs.Add(obj);
        }
    }

    /// <summary>Destroys every object kept by BYDontDestroyObj.</summary>
    public static void DestroyDontDesObj()
    {
        for (int i = 0; i < dontDestroyObjs.Count; i++)
        {
            if (dontDestroyObjs[i] != null)
            {
                Destroy(dontDestroyObjs[i]);
            }
        }
        dontDestroyObjs.Clear();
    }

    /// <summary>
    /// Plays the named track from the game's Music bundle, looping at the given volume; the source, or
    /// null when the track is missing.
    /// </summary>
    public AudioSource StartMuisc(string musicName, float volume)
    {
        AudioClip clip = BYResourceManager.LoadAsset("Music", musicName + ".mp3", true) as AudioClip;
        if (clip == null)
        {
            Debug.LogWarning("Music: " + musicName + " not found!");
            return null;
        }
        music.clip = clip;
        music.loop = true;
        music.volume = volume;
        music.Play();
        return music;
    }
}
