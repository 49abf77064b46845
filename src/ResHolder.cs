using UnityEngine;

/// <summary>The resources asset that holds the app's logo.</summary>
public class ResHolder : ScriptableObject
{
    public Texture2D _App_Logo;
}
