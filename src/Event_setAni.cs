/*
 * Forwards animation requests from a fish object to a game-specific master through
 * Util.CallMethod. Each public method picks the master name from PlatformGameDefine.game.GameName,
 * reads an integer key from the name of the first child transform, and passes that key along with
 * its own arguments. When there is no child, or the child's name is not an integer, nothing is
 * sent. A coroutine times the mermaid skill's two sounds and its effect, and stops as soon as the
 * fish is killed.
 */
using UnityEngine;
using System.Collections;
using SimpleFramework;
/// <summary>
/// 设置鱼骨骼动画的开关
/// </summary>
public class Event_setAni : MonoBehaviour
{
    private Animator ani;
    public void SetAniBool(string name, bool value)
    {
        // The key is read from the first child's name, so with no children there is nothing to
        // address.
        if (transform.childCount <= 0)
        {
            return;
        }
        string master = string.Empty;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            master = "BYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            master = "FKBYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "NZNH_Game")
        {
            master = "NZNHMaster";
        }

        Transform childFish = transform.GetChild(0);
        if (childFish != null)
        {
            int key = -1;
            // A child named "12" gives key 12; a name such as "fish_12" fails TryParse and the
            // call is dropped without any message.
            if (int.TryParse(childFish.name, out key))
            {
                Util.CallMethod(master, "SetFishAni", key, name, value);
            }
        }
    }
    public void TriggerSkill(int skillID = -1)
    { 
        
        // -1 is the default argument, so calling without a skill ID does nothing.
        if(skillID == -1)
        {
            return;
        }
        if (transform.childCount <= 0)
        {
            return;
        }
        string master = "BYMaster";
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            master = "BYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            master = "FKBYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "NZNH_Game")
        {
            master = "NZNHMaster";
        }

        Transform childFish = transform.GetChild(0);
        if (childFish != null)
        {
            int key = -1;
            if (int.TryParse(childFish.name, out key))
            {
                Util.CallMethod(master, "TriggerFishSkill", key, skillID);
            }
        }



    }
    public void TriggerBreak(int breakID = -1)
    {
        // As in TriggerSkill, the default -1 means no break is sent.
        if (breakID == -1)
        {
            return;
        }
        if (transform.childCount <= 0)
        {
            return;
        }
        string master = string.Empty;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            master = "BYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            master = "FKBYMaster";
        }
        else if (PlatformGameDefine.game.GameName == "NZNH_Game")
        {
            master = "NZNHMaster";
        }

        Transform childFish = transform.GetChild(0);
        if (childFish != null)
        {
            int key = -1;
            if (int.TryParse(childFish.name, out key))
            {
                Util.CallMethod(master, "TriggerFishBreak", key, breakID);
            }
        }

    }
    /// <summary>
    /// 人鱼技能的声音效果
    /// </summary>
    IEnumerator meirenyuSpecialSound(float time, Game_Fish fish)
    {
        // Each wait is followed by a kill check, so no sound or effect starts for a fish that died
        // during the wait.
        yield return new WaitForSeconds(time);
        if (fish.IsKilled)
        {
            yield break;
        }
        AudioHelper.getInstance().PlayEffectSound("sound_meirenyuteshu1", true, 1.0f);

        yield return new WaitForSeconds(0.2f);
        if (fish.IsKilled)
        {
            yield break;
        }
        // Projects the fish to screen space and back at depth 10, which puts the effect 10 units
        // in front of the camera on the line through the fish; it is then raised by one unit.
        Vector3 pos = Camera.main.WorldToScreenPoint(fish.GetFishPos());
        pos.z = 10f;
        pos = Camera.main.ScreenToWorldPoint(pos);
        pos.y += 1;
        EffectMananger.SpwanEffect(PoolDefine.getPrefab("mryax"), pos);

        yield return new WaitForSeconds(2f);
        if (fish.IsKilled)
        {
            yield break;
        }
        AudioHelper.getInstance().PlayEffectSound("sound_meirenyuteshu2", true, 1.0f);
    }
}
