using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pooled prefabs by name (Configer/PoolSetting.csv: name, bundle, asset, game), loaded from
/// their bundles on first use.
/// </summary>
public class PoolDefine
{
    private static Dictionary<string, string[]> poolMap = new Dictionary<string, string[]>();
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void load()
    {
        poolMap = new Dictionary<string, string[]>();
        prefabs = new Dictionary<string, GameObject>();
        CSVReader csv = new CSVReader("Configer/PoolSetting.csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            poolMap[csv.getString(row, 0)] = new string[] { csv.getString(row, 1), csv.getString(row, 2), csv.getString(row, 3) };
        }
    }

    /// <summary>The named prefab, or null (logged) when the pool settings do not name it.</summary>
    public static GameObject getPrefab(string name)
    {
        GameObject prefab;
        if (prefabs.TryGetValue(name, out prefab) && prefab != null)
        {
            return prefab;
        }
        string[] entry;
        if (!poolMap.TryGetValue(name, out entry))
        {
            Debug.LogError("not found the pool prefab " + name);
            return null;
        }
        prefab = BYResourceManager.LoadAsset(entry[0], entry[1], entry[2] == "1") as GameObject;
        prefabs[name] = prefab;
        return prefab;
    }
}
