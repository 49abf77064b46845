/*
 * Forwards 2D trigger entries to TriggerEnter subscribers. When the other collider is on the Fish
 * layer, it also picks a master object name from the current game name and passes this object's
 * name and the other collider's name to that object's OnTriggerEnter through
 * SimpleFramework.Util.CallMethod.
 */
using UnityEngine;

// trigger的监听系统
public class Game_TriggerCollider : MonoBehaviour
{

    public delegate void TriggerHandler(GameObject e, Collider2D other);
    public event TriggerHandler TriggerEnter;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (TriggerEnter != null)
        {
            TriggerEnter(gameObject, other);
        }
        // 如果碰撞层的layer为Fish
        if (other.gameObject.layer == LayerMask.NameToLayer("Fish"))
        {
            // A game name that matches none of the three leaves masterName empty, and the call is
            // still made with it.
            string masterName = string.Empty;
            if (PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                masterName = "BYMaster";
            }
            else if (PlatformGameDefine.game.GameName == "FKBY_Game")
            {
                masterName = "FKBYMaster";
            }
            else if (PlatformGameDefine.game.GameName == "NZNH_Game")
            {
                masterName = "NZNHMaster";
            }

            SimpleFramework.Util.CallMethod(
                masterName,
                "OnTriggerEnter",
                gameObject.name,
                other.name);
        }
    }






}
