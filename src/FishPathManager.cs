using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One fish path: how long a fish takes along it, the fish that swims it alone, when the next fish
/// follows, and its points in table pixels (z is the heading in degrees).
/// </summary>
public class FishPath
{
    public int id;
    public float duration;
    public int fishId;
    public int nextFishTime;
    public Vector3[] points;
}

/// <summary>
/// The fish paths of each path set, read from Configer/FishPath{name}.csv, and the fish put on
/// them: each fish swims its path in a cutscene of its own under the path's object.
/// </summary>
public class FishPathManager
{
    /// <summary>Table pixels to world units.</summary>
    private const float PixelScale = 0.01f;

    public static BYMaster byMaster;
    private static Dictionary<string, Dictionary<int, FishPath>> scenePaths = new Dictionary<string, Dictionary<int, FishPath>>();

    /// <summary>Reads the set's paths: id, duration, fish id, next fish time, then the points as "x y z" separated by ';'.</summary>
    public static void loadScenePath(string name)
    {
        Dictionary<int, FishPath> paths = new Dictionary<int, FishPath>();
        CSVReader csv = new CSVReader("Configer/FishPath" + name + ".csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            FishPath path = new FishPath();
            path.id = csv.getInt(row, 0);
            path.duration = csv.getFloat(row, 1);
            path.fishId = csv.getInt(row, 2);
            path.nextFishTime = csv.getInt(row, 3);
            string[] points = csv.getString(row, 4).Split(';');
            path.points = new Vector3[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                string[] xyz = points[i].Trim().Split(' ');
                path.points[i] = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture),
                    float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            }
            paths[path.id] = path;
        }
        scenePaths[name] = paths;
    }

    private static FishPath GetPath(string name, int pathID)
    {
        Dictionary<int, FishPath> paths;
        FishPath path;
        // A set that the start did not load (as the bosses' own) is read when first asked for.
        if (!scenePaths.ContainsKey(name))
        {
            loadScenePath(name);
        }
        if (!scenePaths.TryGetValue(name, out paths) || !paths.TryGetValue(pathID, out path))
        {
            Debug.LogError("not found the path " + name + " " + pathID);
            return null;
        }
        return path;
    }

    /// <summary>
    /// Puts the fish of the records ([id, fish type, offset x, offset y, path type, path id, delay,
    /// server time, carried type]) on the path, each starting after its delay, and hands the
    /// path's object to the callback. The path's object goes when all its fish are through.
    /// </summary>
    public static void getPathWithID(string name, int pathID, List<JSONObject> fishes, Action<GameObject> callback)
    {
        FishPath path = GetPath(name, pathID);
        if (path == null)
        {
            return;
        }
        GameObject root = NewRoot(name + "_" + pathID);
        root.AddComponent<CutsceneController>();
        foreach (JSONObject record in fishes)
        {
            Vector3 offset = new Vector3(record[2].n, record[3].n, 0);
            SpawnOnPath(root, path, (int)record[0].n, Fish.FishType(record), offset, record[6].n);
        }
        callback(root);
    }

    /// <summary>A fish array: the fish of the records ([id, fish type]) follow the path one second apart.</summary>
    public static GameObject getFishArrayWithID(string name, int pathID, List<JSONObject> fishes)
    {
        FishPath path = GetPath(name, pathID);
        GameObject root = NewRoot(name + "_" + pathID);
        for (int i = 0; path != null && i < fishes.Count; i++)
        {
            SpawnOnPath(root, path, (int)fishes[i][0].n, (int)fishes[i][1].n, Vector3.zero, i);
        }
        return root;
    }

    /// <summary>Puts the path's own fish on it alone and hands the path's object and the fish to the callback.</summary>
    public static void AddSingleFishToPath(string name, int pathID, Action<GameObject, Game_Fish> callback)
    {
        FishPath path = GetPath(name, pathID);
        if (path == null)
        {
            return;
        }
        GameObject root = NewRoot(name + "_" + pathID);
        root.AddComponent<CutsceneController>();
        Game_Fish fish = SpawnOnPath(root, path, 0, path.fishId, Vector3.zero, 0);
        callback(root, fish);
    }

    private static GameObject NewRoot(string name)
    {
        GameObject root = new GameObject(name);
        if (byMaster != null)
        {
            root.transform.SetParent(byMaster.transform, false);
        }
        root.transform.localScale = Vector3.one * PixelScale;
        return root;
    }

    private static Game_Fish SpawnOnPath(GameObject root, FishPath path, int id, int fishId, Vector3 offset, float delay)
    {
        GameObject prefab = FishDefine.getFish(fishId);
        if (prefab == null)
        {
            return null;
        }
        GameObject holder = new GameObject("cutscene");
        holder.transform.SetParent(root.transform, false);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, holder.transform, false);
        go.name = id.ToString();
        go.transform.localPosition = new Vector3(0, 0, fishId * 10);
        Game_Fish fish = go.GetComponent<Game_Fish>();
        if (fish == null)
        {
            fish = go.AddComponent<Game_Fish>();
        }
        fish.ID = id;
        fish.fishId = fishId;
        string kind = FishDefine.getFishInfo(fishId).kind;
        fish.fishType = kind == "2" ? Game_Fish.FishType.King : kind == "1" ? Game_Fish.FishType.Big : Game_Fish.FishType.Normal;
        Vector3[] points = new Vector3[path.points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = path.points[i] + offset;
        }
        Cutscene cutscene = holder.AddComponent<Cutscene>();
        cutscene.curves = new[] { new CurveClip { target = go, startTime = delay, length = path.duration, points = points } };
        if (byMaster != null)
        {
            byMaster.AddFish(fish);
        }
        return fish;
    }
}
