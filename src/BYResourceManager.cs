using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's asset bundles and scenes. A bundle is "GameName/name" for the game's own
/// assets and "Common/name" for the shared ones; the bundles the game needs before play are listed in
/// Configer/NeedAssets.txt and loaded one a frame by LoadNeedAssetAsync.
/// </summary>
public class BYResourceManager : MonoBehaviour
{
    private static BYResourceManager instance;
    private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private static int needCount;
    private static int loadedCount;

    public static BYResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("BYResourceManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<BYResourceManager>();
            }
            return instance;
        }
    }

    /// <summary>Unloads every bundle and forgets the loading progress.</summary>
    public static void ClearResources()
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            if (bundle != null)
            {
                bundle.Unload(false);
            }
        }
        bundles.Clear();
        needCount = 0;
        loadedCount = 0;
    }

    /// <summary>The share of the needed bundles loaded so far, from 0 to 1.</summary>
    public static float getProgress()
    {
        if (needCount == 0)
        {
            return 0f;
        }
        return (float)loadedCount / needCount;
    }

    public void LoadNeedAssetAsync()
    {
        StartCoroutine(LoadNeedAsset());
    }

    private IEnumerator LoadNeedAsset()
    {
        string[] need = File.ReadAllLines(Path.Combine(Application.dataPath, "Configer/NeedAssets.txt"));
        needCount = need.Length;
        loadedCount = 0;
        foreach (string line in need)
        {
            yield return null;
            string[] parts = line.Trim().Split('/');
            GetBundle(parts[1], parts[0] != "Common");
            loadedCount++;
        }
    }

    private static AssetBundle GetBundle(string bundleName, bool isGame)
    {
        string folder = (isGame ? PlatformGameDefine.game.GameName : "Common") + "/" + bundleName;
        AssetBundle bundle;
        if (!bundles.TryGetValue(folder, out bundle) || bundle == null)
        {
            bundle = AssetBundle.LoadFromFile(folder);
            bundles[folder] = bundle;
        }
        return bundle;
    }

    /// <summary>An asset of the game's (isGame) or a common bundle; null when it is not there.</summary>
    public static Object LoadAsset(string bundleName, string assetName, bool isGame)
    {
        AssetBundle bundle = GetBundle(bundleName, isGame);
        if (bundle == null)
        {
            return null;
        }
        return bundle.LoadAsset(assetName);
    }

    public static GameObject LoadGameAsset(string bundleName, string assetName)
    {
        return LoadAsset(bundleName, assetName, true) as GameObject;
    }

    public static void UnLoadAssetBundle(string bundleName, bool isGame, bool unloadAllLoadedObjects)
    {
        string folder = (isGame ? PlatformGameDefine.game.GameName : "Common") + "/" + bundleName;
        AssetBundle bundle;
        if (bundles.TryGetValue(folder, out bundle))
        {
            if (bundle != null)
            {
                bundle.Unload(unloadAllLoadedObjects);
            }
            bundles.Remove(folder);
        }
    }

    public static void LoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>The scene that a game starts through: its ForLoadScene waits for the table's bundle and loads the table.</summary>
    public const string LoadingScene = "FKBY_Loading";

    /// <summary>Goes to the game's table scene, through the loading scene.</summary>
    public static void StartGame()
    {
        LoadLevel(LoadingScene);
    }
}
