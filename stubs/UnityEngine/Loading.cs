// Stand-in for the Unity engine's scene and asset loading: SceneManager, AsyncOperation,
// Resources and TextAsset. Scenes and assets are made by the builders that the host registered
// with EngineHost; text assets are read from the shipped data folder; an asset that the data's
// asset list names and no builder makes is a blank placeholder GameObject named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>As Unity's: a scene load held by allowSceneActivation stops at 0.9.</summary>
        public float progress { get { return isDone ? 1f : allowSceneActivation ? 0f : 0.9f; } }
        public bool allowSceneActivation = true;
        public int priority;
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset(byte[] data) { this.data = data; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        /// <summary>A component type gets that component of the loaded prefab, as in Unity.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Object o = Load(path);
            if (typeof(Component).IsAssignableFrom(typeof(T)) && o is GameObject) return ((GameObject)o).GetComponent<T>();
            return o as T;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        public static Object Load(string path) { return AssetStore.Load("Resources/" + path); }

        public static void UnloadUnusedAssets() { }
    }

    /// <summary>The assets that the host's builders make, the data folder's text files and the listed placeholders.</summary>
    internal static class AssetStore
    {
        static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".lua" };

        /// <summary>Loads an asset by its path ("Resources/x/y" or "bundle/asset").</summary>
        internal static Object Load(string path)
        {
            Object o;
            if (EngineHost.assetCache.TryGetValue(path, out o) && o) return o;
            Func<Object> build;
            if (EngineHost.assetBuilders.TryGetValue(path, out build))
                o = EngineHost.BuildAsset(build);
            else if ((o = LoadText(path)) == null && Listed(path))
                o = EngineHost.BuildAsset(() => Placeholder(path));
            if (o != null)
            {
                if (string.IsNullOrEmpty(o.name)) o.name = Path.GetFileName(path);
                EngineHost.assetCache[path] = o;
            }
            return o;
        }

        /// <summary>Missing art: a blank clip, texture or GameObject named after the asset.</summary>
        static Object Placeholder(string path)
        {
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (ext == ".mp3" || ext == ".ogg" || ext == ".wav") return new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            if (ext == ".png" || ext == ".jpg") return new Texture2D(4, 4) { name = Path.GetFileNameWithoutExtension(path) };
            return new GameObject(Path.GetFileName(path));
        }

        static Object LoadText(string path)
        {
            string file = Path.Combine(EngineHost.DataFolder, path);
            if (textExtensions.Contains(Path.GetExtension(file)) && File.Exists(file)) return new TextAsset(File.ReadAllBytes(file));
            foreach (string ext in textExtensions)
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext));
            return null;
        }

        static string listPath;
        static DateTime listTime;
        static string[] listed = new string[0];

        /// <summary>The data's asset list (Data/assets.txt): the art that exists, one path a line, read again when it changes.</summary>
        static string[] AssetList()
        {
            string list = Path.Combine(EngineHost.DataFolder, "assets.txt");
            if (!File.Exists(list)) return new string[0];
            DateTime time = File.GetLastWriteTimeUtc(list);
            if (list != listPath || time != listTime)
            {
                listed = File.ReadAllLines(list).Select(l => l.Trim()).ToArray();
                listPath = list;
                listTime = time;
            }
            return listed;
        }

        internal static bool Listed(string path) { return AssetList().Contains(path); }

        /// <summary>Whether any listed or built asset lies in the folder (a bundle).</summary>
        internal static bool HasFolder(string folder)
        {
            return EngineHost.assetBuilders.Keys.Any(k => k.StartsWith(folder + "/")) || AssetList().Any(l => l.StartsWith(folder + "/"));
        }
    }

    /// <summary>A bundle of assets: a folder of the asset store (its assets are listed in Data/assets.txt or built by the host).</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string folder;

        /// <summary>The bundle at the path (relative to the data folder), or null where it holds nothing.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            string folder = path.Replace('\\', '/').Trim('/');
            if (loaded.Any(b => b.folder == folder))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            if (!AssetStore.HasFolder(folder))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            var bundle = new AssetBundle { folder = folder, name = Path.GetFileName(folder) };
            loaded.Add(bundle);
            return bundle;
        }

        public Object LoadAsset(string assetName) { return AssetStore.Load(folder + "/" + assetName); }

        public T LoadAsset<T>(string assetName) where T : Object { return LoadAsset(assetName) as T; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            destroyed = true;
        }

        internal static void Reset() { loaded.Clear(); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)System.Activator.CreateInstance(typeof(T), true); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        static int level;

        public static void SetQualityLevel(int index) { level = index; }

        public static int GetQualityLevel() { return level; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static string NameOf(int id) { return ids.First(p => p.Value == id).Key; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        internal static int activeSceneIndex = -1;
        static readonly List<KeyValuePair<int, AsyncOperation>> pending = new List<KeyValuePair<int, AsyncOperation>>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCountInBuildSettings { get { return EngineHost.scenes.Count; } }

        public static Scene GetActiveScene()
        {
            return new Scene
            {
                name = activeSceneIndex >= 0 && activeSceneIndex < EngineHost.scenes.Count ? EngineHost.scenes[activeSceneIndex].Key : null,
                buildIndex = activeSceneIndex
            };
        }

        /// <summary>Loads the scene at the start of the next frame, unloading the objects of the scenes loaded now.</summary>
        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = EngineHost.scenes.FindIndex(s => s.Key == sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(index);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= EngineHost.scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.Value.allowSceneActivation) continue;
                pending.Remove(p);
                foreach (GameObject go in EngineHost.AllGameObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad))
                    EngineHost.DestroyNow(go);
                activeSceneIndex = p.Key;
                Time.timeSinceLevelLoad = 0f;
                EngineHost.Build(EngineHost.scenes[p.Key].Value);
                p.Value.isDone = true;
                var handler = sceneLoaded;
                if (handler != null) handler(GetActiveScene(), LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            activeSceneIndex = -1;
        }
    }
}
