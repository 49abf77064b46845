using UnityEngine;

/// <summary>The scene's one component of type T: found on first use, or made on a new object of its name.</summary>
public class Singleton<T> where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
            }
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}

/// <summary>The table's one component of type T, as Singleton, for the table's own panels.</summary>
public class FKBY_Singleton<T> where T : Component
{
    public static T Instance
    {
        get { return Singleton<T>.Instance; }
    }
}
