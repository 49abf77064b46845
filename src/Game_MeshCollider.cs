/*
 * Forwards 3D trigger-enter callbacks on this object to TriggerEnter subscribers, passing this
 * object and the other collider.
 */
using Altelix.Debuger;
using UnityEngine;

//collider 监听系统
public class Game_MeshCollider : MonoBehaviour
{
    public delegate void TriggerHandler(GameObject e, Collider other);
    public event TriggerHandler TriggerEnter;

    void OnTriggerEnter(Collider other)
    {
        if (TriggerEnter != null)
        {
            TriggerEnter(gameObject, other);
        }
    }

}
