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
/// The monkey king (or the bull demon king) of the DNTG mode, walking the boss paths. The server
/// starts its skills: its clones (fenshen), the 72 changes into another form, and the stop, reset
/// and slow that strike the players' cannons until the skill is over. With a skill its weak point
/// opens for a while; a hit on it while open breaks the skill.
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
    /// <summary>The weak point, shown while it is open.</summary>
    public Transform breakPoint;
    /// <summary>Its forms: its own at 0, then those of the 72 changes.</summary>
    public GameObject[] forms = new GameObject[0];
    /// <summary>The skill in play (-1 for none) and the form taken.</summary>
    public int skillId = -1;
    public int aniId;
    private SkillBreakState breakState = SkillBreakState.CLOSE;
    private List<Player> struck = new List<Player>();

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
        OpenBreak(false, 0);
        ShowForm(0);
        skillId = -1;
    }

    /// <summary>Opens (or closes) the weak point; an opening closes again after time seconds.</summary>
    public void OpenBreak(bool isOpen, float time)
    {
        breakState = isOpen ? SkillBreakState.OPEN : SkillBreakState.CLOSE;
        if (breakPoint != null)
        {
            breakPoint.gameObject.SetActive(isOpen);
        }
        CancelInvoke("CloseBreak");
        if (isOpen && time > 0)
        {
            Invoke("CloseBreak", time);
        }
    }

    private void CloseBreak()
    {
        OpenBreak(false, 0);
    }

    /// <summary>The weak point was hit: the skill in play ends at once.</summary>
    public void SkillBreaked()
    {
        Debug.Log(name + ": skill " + skillId + " broken");
        SkillOver(skillId);
    }

    /// <summary>Skill 1, the 72 changes: it takes the form id until the skill is over.</summary>
    public void Change72(int id, float time)
    {
        skillId = 1;
        ShowForm(id);
    }

    private void ShowForm(int id)
    {
        aniId = id;
        for (int i = 0; i < forms.Length; i++)
        {
            forms[i].SetActive(i == id);
        }
    }

    /// <summary>Skill 0: a clone of it stands beside it for each id, a fish of its own until its fenshen_over.</summary>
    public void skill_0(List<JSONObject> fenshenIds, float time)
    {
        skillId = 0;
        for (int i = 0; i < fenshenIds.Count; i++)
        {
            GameObject go = (GameObject)Instantiate(gameObject, transform.parent, false);
            go.transform.position = transform.position + new Vector3((i - (fenshenIds.Count - 1) * 0.5f) * 3f, -2f, 0);
            Boss_dasheng clone = go.GetComponent<Boss_dasheng>();
            clone.OnDead = null;
            clone.ID = (int)fenshenIds[i].n;
            clone.name = clone.ID.ToString();
            master.AddFish(clone);
        }
        Debug.Log(name + ": " + fenshenIds.Count + " clones");
    }

    public void startSkill2(float time, List<JSONObject> fishIds)
    {
        Strike(2, time, fishIds);
    }

    public void startSkill3(float time, List<JSONObject> fishIds)
    {
        Strike(3, time, fishIds);
    }

    public void startSkill4(float time, List<JSONObject> fishIds)
    {
        Strike(4, time, fishIds);
    }

    /// <summary>The skill strikes the cannons of the players whose uids are listed.</summary>
    private void Strike(int id, float time, List<JSONObject> uids)
    {
        skillId = id;
        for (int i = 0; i < uids.Count; i++)
        {
            Player player = master.PlayerWithId(uids[i].ToString());
            if (player != null)
            {
                player.SkillAffect(id, time);
                struck.Add(player);
            }
        }
        Debug.Log(name + ": skill " + id + " strikes " + struck.Count + " players");
    }

    /// <summary>Ends the skill id if it is the one in play: its own form comes back and the struck cannons recover.</summary>
    public void SkillOver(int id)
    {
        if (skillId != id || id < 0)
        {
            return;
        }
        skillId = -1;
        ShowForm(0);
        for (int i = 0; i < struck.Count; i++)
        {
            if (struck[i] != null)
            {
                struck[i].SkillRecover(id);
            }
        }
        struck.Clear();
    }

    public void fenshenover()
    {
        DestroyObject(gameObject);
    }
}
