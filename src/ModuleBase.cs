using UnityEngine;

/// <summary>The base of a module screen shown over the game (the explanation).</summary>
public class ModuleBase : MonoBehaviour
{
}
