/*
 * Pools instances by the prefab they came from. One map holds each prefab's inactive instances,
 * and another maps each live instance back to its prefab. That second map tells Recycle which list
 * an object belongs in. Every Spawn overload and extension method ends in the four-argument Spawn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of prefabs: Spawn takes a recycled instance of the prefab (or makes one) and
/// places it; Recycle puts an instance back, inactive, under the pool; an object that the pool did
/// not spawn is destroyed instead. The pool is the ObjectPool on the scene's pool object, made when
/// there is none.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    private static ObjectPool instance;
    /// <summary>
    /// Prefab to its inactive instances; the list is made on the prefab's first Spawn, before any
    /// of its instances can be recycled.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
    /// <summary>
    /// Live instance to its prefab; an entry is added on Spawn and removed on Recycle.
    /// </summary>
    private Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    public static ObjectPool Instance
    {
        get
        {
            if (instance == null)
            {
                // Looks for an existing pool in the scene first; a new object is made only when
                // none is found.
                instance = FindObjectOfType<ObjectPool>();
            }
            if (instance == null)
            {
                instance = new GameObject("ObjectPool").AddComponent<ObjectPool>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // A pool component that wakes becomes the instance, replacing any cached one.
        instance = this;
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        List<GameObject> list;
        if (!Instance.pooled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            Instance.pooled[prefab] = list;
        }
        GameObject obj = null;
        // Pops from the end of the list; entries that compare equal to null, as destroyed Unity
        // objects do, are discarded and the next is tried.
        while (obj == null && list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        if (obj == null)
        {
            obj = (GameObject)Instantiate(prefab);
        }
        // Passing false keeps the given position and rotation local to the parent; with a null
        // parent the object sits at the scene root.
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        obj.transform.localRotation = rotation;
        obj.SetActive(true);
        // Recorded so that Recycle can find the prefab's list.
        Instance.spawned[obj] = prefab;
        return obj;
    }

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    public static T Spawn<T>(T prefab, Vector3 position) where T : Component
    {
        // Returns the component of type T on the spawned object's root.
        return Spawn(prefab.gameObject, null, position, Quaternion.identity).GetComponent<T>();
    }

    public static void Recycle(GameObject obj)
    {
        GameObject prefab;
        // Reads the field rather than Instance, so Recycle never makes a pool. With no pool, or an
        // object the pool did not spawn, the object is destroyed.
        if (instance != null && instance.spawned.TryGetValue(obj, out prefab))
        {
            instance.spawned.Remove(obj);
            // This list is always present, because Spawn creates it before recording the object in
            // spawned.
            instance.pooled[prefab].Add(obj);
            obj.SetActive(false);
            // The object is kept inactive under the pool's own object until it is spawned again.
            obj.transform.SetParent(instance.transform, false);
        }
        else
        {
            Destroy(obj);
        }
    }
}

/// <summary>
/// Extension forms that forward to ObjectPool's static methods, so a prefab can call Spawn or
/// Recycle on itself.
/// </summary>
public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Spawn(prefab);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, position);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        return ObjectPool.Spawn(prefab, position);
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        // Spawns under the parent at local zero with no rotation, then returns the root's
        // component of type T.
        return ObjectPool.Spawn(prefab.gameObject, parent).GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Recycle(obj);
    }
}
