using UnityEngine;

/// <summary>One row of the weapon settings: the gun's prefab, fire interval, bullet speed, sounds and crazy mode.</summary>
public class WeaponInfo
{
    public GameObject gunObj;
    public float interval;
    public float speed;
    public string fireAudio;
    public string hitAudio;
    public int crazyMode;
}
