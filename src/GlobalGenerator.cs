using UnityEngine;

/// <summary>
/// Creates the "GlobalGenerator" object once, kept across scenes, holding Global with its music
/// player on the "global" child.
/// </summary>
public class GlobalGenerator : MonoBehaviour
{
    void Awake()
    {
        GameObject generator = new GameObject("GlobalGenerator");
        DontDestroyOnLoad(generator);
        GameObject global = new GameObject("global");
        global.transform.parent = generator.transform;
        global.AddComponent<AudioSource>();
        global.AddComponent<MusicSound>();
        global.AddComponent<Global>();
    }
}
