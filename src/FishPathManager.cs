using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>One fish path: how long a fish takes along it, when the next fish follows, and its points (z is the heading in degrees).</summary>
public class FishPath
{
    public int id;
    public float duration;
    public int nextFishTime;
    public Vector3[] points;
}

/// <summary>The fish paths of each path set, read from Configer/FishPath{name}.csv.</summary>
public class FishPathManager
{
    private static Dictionary<string, Dictionary<int, FishPath>> scenePaths = new Dictionary<string, Dictionary<int, FishPath>>();

    /// <summary>Reads the set's paths: id, duration, next fish time, then the points as "x y z" separated by ';'.</summary>
    public static void loadScenePath(string name)
    {
        Dictionary<int, FishPath> paths = new Dictionary<int, FishPath>();
        CSVReader csv = new CSVReader("Configer/FishPath" + name + ".csv", false);
        for (int row = 0; row < csv.getRowCount(); row++)
        {
            FishPath path = new FishPath();
            path.id = csv.getInt(row, 0);
            path.duration = csv.getFloat(row, 1);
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
}
