using UnityEngine;

/// <summary>Spawns effects from the pool at a world position.</summary>
public class EffectMananger
{
    public static GameObject SpwanEffect(GameObject prefab, Vector3 position)
    {
        return prefab.Spawn(position);
    }

    public static GameObject SpwanEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return prefab.Spawn(position, rotation);
    }
}
