using SimpleFramework.Manager;
using UnityEngine;

/// <summary>Shortcuts to the framework's objects.</summary>
public class StaticUtils
{
    /// <summary>The framework's GameManager of the first scene.</summary>
    public static GameManager GetGameManager()
    {
        return Object.FindObjectOfType<GameManager>();
    }
}
