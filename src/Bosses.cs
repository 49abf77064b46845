using System.Collections.Generic;
using UnityEngine;

/// <summary>The puffer boss: its blast takes the fish near it.</summary>
public class Boss_hetun : Game_Fish
{
    public List<Game_Fish> explode(string uid, BYMaster by)
    {
        return ExplodeNear(uid, by, 3f);
    }
}

/// <summary>The sawfish boss: its blast reaches further.</summary>
public class Boss_jianyu : Game_Fish
{
    public List<Game_Fish> explode(string uid, BYMaster by)
    {
        return ExplodeNear(uid, by, 4f);
    }
}

/// <summary>The crab boss.</summary>
public class Boss_pangxie : Game_Fish
{
    public List<Game_Fish> explode(string uid, BYMaster by)
    {
        return ExplodeNear(uid, by, 3f);
    }
}

/// <summary>The jellyfish boss: its blast takes every fish in view.</summary>
public class Boss_shuimu : Game_Fish
{
    public List<Game_Fish> explode(string uid, BYMaster by)
    {
        return ExplodeNear(uid, by, float.MaxValue);
    }
}

/// <summary>
/// The octopus boss of the boss round: it shows its reward, leaves (along its path faster, or at
/// once when it came without one), and puts its colliders back.
/// </summary>
public class Boss_zhangyu : Game_Fish
{
    public GameObject rewardEffect;
    public List<GameObject> colliders = new List<GameObject>();

    public void RewardEffect()
    {
        if (rewardEffect != null)
        {
            EffectMananger.SpwanEffect(rewardEffect, GetFishPos());
        }
    }

    public void Leave()
    {
        Cutscene cutscene = GetComponentInParent<Cutscene>();
        if (cutscene != null)
        {
            cutscene.SpeedUp(3f);
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    public void RecycleColliders()
    {
        foreach (GameObject go in colliders)
        {
            if (go != null)
            {
                go.Recycle();
            }
        }
        colliders.Clear();
    }
}

/// <summary>
/// The monkey king boss of the DNTG mode: its type, its weak point that opens and closes, and the
/// skills the server starts.
/// </summary>
public class Boss_dasheng : Boss_zhangyu
{
    public enum BossType
    {
        NONE,
        NIUMOWANG,
        NEZHA
    }

    public enum SkillBreakState
    {
        OPEN,
        CLOSE
    }

    public BYMaster master;
    public BossType bossType = BossType.NONE;
    public Transform breakPoint;
    public int skillId;
    public int aniId;
    private SkillBreakState breakState = SkillBreakState.CLOSE;

    public SkillBreakState BreakState
    {
        get { return breakState; }
    }

    public override Vector3 GetBreakPoint()
    {
        return breakPoint != null ? breakPoint.position : GetFishPos();
    }

    public void initStart()
    {
        breakState = SkillBreakState.CLOSE;
        skillId = 0;
    }

    /// <summary>Opens (or closes) the weak point; an opening closes again after time seconds.</summary>
    public void OpenBreak(bool isOpen, float time)
    {
        breakState = isOpen ? SkillBreakState.OPEN : SkillBreakState.CLOSE;
        CancelInvoke("SkillBreaked");
        if (isOpen && time > 0)
        {
            Invoke("SkillBreaked", time);
        }
    }

    public void SkillBreaked()
    {
        breakState = SkillBreakState.CLOSE;
    }

    public void Change72(int id, float time)
    {
        aniId = id;
    }

    public void skill_0(List<JSONObject> fenshenIds, float time)
    {
        skillId = 0;
    }

    public void startSkill2(float time, List<JSONObject> fishIds)
    {
        skillId = 2;
    }

    public void startSkill3(float time, List<JSONObject> fishIds)
    {
        skillId = 3;
    }

    public void startSkill4(float time, List<JSONObject> fishIds)
    {
        skillId = 4;
    }

    public void SkillOver(int id)
    {
        if (skillId == id)
        {
            skillId = -1;
        }
    }

    public void fenshenover()
    {
        DestroyObject(gameObject);
    }
}
