/*
 * Handles the events of two bosses, the dasheng and niumo types of Boss_dasheng, by registering
 * handlers into a tag map supplied by its caller together with a BYMaster. Most niumo tags reuse
 * the dasheng handlers, so both share one set of state: the boss component dsBoss, its id dsID,
 * the BossType in type, and the isShowTip and music_cur flags. A typical sequence is a coming
 * countdown, the main boss message that shows the intro tip and music, and a path message that
 * spawns the boss on a Solo8 path. Skill messages then run effects and schedule a skill_over
 * reply, and a leave message clears the flags for the next appearance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DNTGManager:MonoBehaviour
{
    private BYMaster bymaster;
    private Boss_dasheng dsBoss;
    private Boss_dasheng.BossType type;
    private bool isShowTip;
    private GameObject out_tips1;
    private int dsID = -1;
    private string music_cur = string.Empty;

    /// <summary>
    /// Must run before any of these tags is dispatched, and only once per map: Dictionary.Add
    /// throws on a tag already present, including one the caller registered itself.
    /// </summary>
    public void init(Dictionary<string, Action<JSONObject>> ProcesserMap, BYMaster master)
    {
        ProcesserMap.Add("dasheng_coming", ProcessDsComing);
        ProcesserMap.Add("dasheng", ProcessDs);
        ProcesserMap.Add("skill_path", ProcessDsPath);
        ProcesserMap.Add("dasheng_shoot", ProcessDsShoot);
        ProcesserMap.Add("dasheng_reward", ProcessDsReward);
        ProcesserMap.Add("dasheng_fenshen", ProcessDsFenshen);
        ProcesserMap.Add("fenshen_over", ProcessDsFenshenOver);
        ProcesserMap.Add("dasheng_bianxing", ProcessDsBianxing);
        ProcesserMap.Add("dasheng_stop", ProcessDsStop);
        ProcesserMap.Add("dasheng_reset", ProcessDsReset);
        ProcesserMap.Add("dasheng_slow", ProcessDsSlow);
        ProcesserMap.Add("skill_over", ProcessDsSkillover);
        ProcesserMap.Add("dasheng_leave", ProcessDsLeave);
        ProcesserMap.Add("open_baodian", ProcessOpenBreak);
        ProcesserMap.Add("is_break", ProcessIsBreak);
        ProcesserMap.Add("break_error", ProcessBreakError);

        ProcesserMap.Add("niumo_coming", ProcessNiuMoComing);
        ProcesserMap.Add("niumo", ProcessNiuMo);
        ProcesserMap.Add("niumo_skill_path", ProcessNiuMoPath);
        ProcesserMap.Add("niumo_shoot", ProcessNiuMoShoot);
        ProcesserMap.Add("niumo_reward", ProcessNiuMoReward);
        ProcesserMap.Add("niumo_bianxing", ProcessDsBianxing);
        ProcesserMap.Add("niumo_stop", ProcessDsStop);
        ProcesserMap.Add("niumo_reset", ProcessDsReset);
        ProcesserMap.Add("niumo_slow", ProcessDsSlow);
        ProcesserMap.Add("niumo_skill_over", ProcessDsSkillover);
        ProcesserMap.Add("niumo_leave", ProcessDsLeave);
        ProcesserMap.Add("niumo_open_baodian", ProcessOpenBreak);
        ProcesserMap.Add("niumo_is_break", ProcessIsBreak);

        bymaster = master;
    }

    /// <summary>
    /// Picks the intro prefab for the boss type; any other type leaves out_tips1 at its previous
    /// value.
    /// </summary>
    private void InitTips(Boss_dasheng.BossType type)
    {
        if (type == Boss_dasheng.BossType.NONE)
        {
            out_tips1 = PoolDefine.getPrefab("jingtou");
        }
        else if (type == Boss_dasheng.BossType.NIUMOWANG)
        {
            out_tips1 = PoolDefine.getPrefab("niubiaoyan");
        }
    }

    //dasheng_coming
    private void ProcessDsComing(JSONObject messageObj)
    {
        // The body is a bare number, passed to BYMaster as the countdown together with the dasheng
        // type.
        var body = messageObj["body"];
        int countdown = (int)body.n;
        type = Boss_dasheng.BossType.NONE;
        bymaster.SpwanCountDown(countdown, type);
    }

    //niumo_coming
    private void ProcessNiuMoComing(JSONObject messageObj)
    {
        var body = messageObj["body"];
        int countdown = (int)body.n;
        type = Boss_dasheng.BossType.NIUMOWANG;
        bymaster.SpwanCountDown(countdown, type);
    }

    //dasheng
    private void ProcessDs(JSONObject messageObj)
    {
        // Body is [msgType, id, time, path, million, min]; id becomes dsID and the fifth entry is
        // passed as the countdown. InitTips runs before ShowTip so that out_tips1 matches this
        // boss type.
        var body = messageObj["body"];
        int msgType = (int)body[0].n;
        int id = (int)body[1].n;
        int time = (int)body[2].n;
        var path = body[3].list;
        int million = (int)body[4].n;
        int min = (int)body[5].n;
        dsID = id;
        type = Boss_dasheng.BossType.NONE;
        bymaster.SpwanCountDown(million, type);
        InitTips(type);
        bymaster.FishSpeedUp(5f, 0.2f);
        ShowTip(out_tips1, type);
    }

    /// <summary>
    /// Shows the intro only once per boss appearance, since isShowTip blocks repeats until
    /// ProcessDsLeave clears it. The tip is spawned at (-1000, 0, 0) and destroyed after 2.5 s (5.5
    /// s for niumo); sound1 plays after the delay, sound2 plays at once when non-empty (niumo has
    /// none). The music only starts when it differs from music_cur, and its volume is faded up from
    /// 0 over 2 s.
    /// </summary>
    private void ShowTip(GameObject tipPrefab, Boss_dasheng.BossType type)
    {
        if (tipPrefab == null)
        {
            return;
        }
        if (isShowTip)
        {
            return;
        }
        float tipTime = 2.5f;
        float soundDelay = 1f;
        string sound1 = "sound_nmw_attack2_3";
        string sound2 = "sound_ds_laosun";
        string music = "backmusic_ds";
        if (type == Boss_dasheng.BossType.NIUMOWANG)
        {
            tipTime = 5.5f;
            soundDelay = 3f;
            sound1 = "sound_nmw_attack2_3";
            sound2 = string.Empty;
            music = "backmusic_nmw";
        }
        GameObject tip1 = tipPrefab.Spawn();
        tip1.transform.localScale = Vector3.one;
        tip1.transform.position = Vector3.left * 1000f;
        TimerController.Instance.AddNormalTimer("kuangbaotips", tipTime, (param) =>
        {
            Destroy(tip1);
        });
        TimerController.Instance.AddNormalTimer("soundtip", soundDelay, (param) =>
        {
            AudioHelper.getInstance().PlayGameSound(sound1, 1f);
        });
        if (!string.IsNullOrEmpty(sound2))
        {
            AudioHelper.getInstance().PlayGameSound(sound2, 1f);
        }
        if (!music_cur.Equals(music))
        {
            AudioSource source = Global.instance.StartMuisc(music, 1.5f);
            music_cur = music;
            if (source != null)
            {
                iTween.AudioFrom(source.gameObject, iTween.Hash("volume", 0, "time", 2));
            }
        }
        isShowTip = true;
    }

    //niumo
    private void ProcessNiuMo(JSONObject messageObj)
    {
        // Same as ProcessDs but with the niumo type, so InitTips and ShowTip pick the niumo
        // prefab, timings and music.
        var body = messageObj["body"];
        int msgType = (int)body[0].n;
        int id = (int)body[1].n;
        int time = (int)body[2].n;
        var path = body[3].list;
        int million = (int)body[4].n;
        int min = (int)body[5].n;
        dsID = id;
        type = Boss_dasheng.BossType.NIUMOWANG;
        bymaster.SpwanCountDown(million, type);
        InitTips(type);
        bymaster.FishSpeedUp(5f, 0.2f);
        ShowTip(out_tips1, type);
    }

    //dasheng_path
    private void ProcessDsPath(JSONObject messageObj)
    {
        // Body is [pathId, id]. If no tip has been shown yet for this appearance it is shown here,
        // so a path message on its own still produces the intro.
        var body = messageObj["body"];
        int pathId = (int)body[0].n;
        dsID = (int)body[1].n;
        type = Boss_dasheng.BossType.NONE;
        if (!isShowTip)
        {
            InitTips(type);
            ShowTip(out_tips1, type);
        }

        // The callback receives the spawned path and fish; the path is registered with the master
        // and, when the fish is a Boss_dasheng, it becomes dsBoss with the current id, name and
        // type set before initStart runs.
        FishPathManager.AddSingleFishToPath("Solo8", pathId, (path, fish) =>
        {
            bymaster.AddPathToList(path);
            dsBoss = fish as Boss_dasheng;
            if (dsBoss != null)
            {
                dsBoss.master = bymaster;
                dsBoss.ID = dsID;
                dsBoss.name = dsID.ToString();
                dsBoss.bossType = type;
                dsBoss.initStart();
                //特殊处理 在这段路径平移的时候加一个云
                if (pathId == 495)
                {
                    // Path 495 gets the "yun" prefab as a child placed at the boss's origin,
                    // destroyed 14 s later.
                    GameObject prefab = PoolDefine.getPrefab("yun");
                    GameObject go = prefab.Spawn();
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    go.transform.parent = dsBoss.transform;
                    go.transform.localPosition = Vector3.zero;
                    TimerController.Instance.AddNormalTimer("destroygo", 14f, (args) =>
                    {
                        Destroy(go);
                    });
                }
            }
        });
    }

    //niumo_skill_path
    private void ProcessNiuMoPath(JSONObject messageObj)
    {
        // Mirrors ProcessDsPath for niumo, with path 417 taking the "yun" attachment.
        var body = messageObj["body"];
        int pathId = (int)body[0].n;
        dsID = (int)body[1].n;
        type = Boss_dasheng.BossType.NIUMOWANG;
        if (!isShowTip)
        {
            InitTips(type);
            ShowTip(out_tips1, type);
        }

        FishPathManager.AddSingleFishToPath("Solo8", pathId, (path, fish) =>
        {
            bymaster.AddPathToList(path);
            dsBoss = fish as Boss_dasheng;
            if (dsBoss != null)
            {
                dsBoss.master = bymaster;
                dsBoss.ID = dsID;
                dsBoss.name = dsID.ToString();
                dsBoss.bossType = type;
                dsBoss.initStart();
                if (pathId == 417)
                {
                    GameObject prefab = PoolDefine.getPrefab("yun");
                    GameObject go = prefab.Spawn();
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    go.transform.parent = dsBoss.transform;
                    go.transform.localPosition = Vector3.zero;
                    TimerController.Instance.AddNormalTimer("destroygo", 14f, (args) =>
                    {
                        Destroy(go);
                    });
                }
            }
        });
    }

    //dasheng
    private void ProcessDsShoot(JSONObject messageObj)
    {
    }

    //niumo
    private void ProcessNiuMoShoot(JSONObject messageObj)
    {
    }

    //dasheng
    private void ProcessDsReward(JSONObject messageObj)
    {
        // Body is [uid, id, gold, mid]; the effect and the player's reward tip appear only while a
        // boss component exists, and the tip is skipped for a uid with no matching player.
        var body = messageObj["body"];
        int uid = (int)body[0].n;
        int id = (int)body[1].n;
        int rewardGold = (int)body[2].n;
        int mid = (int)body[3].n;
        if (dsBoss != null)
        {
            dsBoss.RewardEffect();
            Player player = bymaster.PlayerWithId(uid.ToString());
            if (player != null)
            {
                player.ShowRewardTip(rewardGold, Boss_dasheng.BossType.NONE);
            }
        }
    }

    //niumo
    private void ProcessNiuMoReward(JSONObject messageObj)
    {
        // Same as ProcessDsReward, except that the tip is shown with the niumo type.
        var body = messageObj["body"];
        int uid = (int)body[0].n;
        int id = (int)body[1].n;
        int rewardGold = (int)body[2].n;
        int mid = (int)body[3].n;
        if (dsBoss != null)
        {
            dsBoss.RewardEffect();
            Player player = bymaster.PlayerWithId(uid.ToString());
            if (player != null)
            {
                player.ShowRewardTip(rewardGold, Boss_dasheng.BossType.NIUMOWANG);
            }
        }
    }

    //dasheng
    private void ProcessDsFenshen(JSONObject messageObj)
    {
        // Body is [id list, time]; both are handed to skill_0 on the current boss.
        var body = messageObj["body"];
        var fenshenIds = body[0].list;
        int time = (int)body[1].n;
        if (dsBoss != null)
        {
            dsBoss.skill_0(fenshenIds, time);
        }
    }

    //fenshenover
    private void ProcessDsFenshenOver(JSONObject messageObj)
    {
        var body = messageObj["body"];
        // The whole body is turned into a string and used as the fish id for the lookup.
        var id = body.ToString();
        Game_Fish fish = bymaster.FishWithId(id);
        if (fish != null)
        {
            var fenshenfish = fish as Boss_dasheng;
            fenshenfish.fenshenover();
        }
    }

    //统一技能结束时间
    private void StopSkill(float time, int id)
    {
        // After time seconds the master sends skill_over for this skill id; the timer name carries
        // the id, e.g. "skill2" for the stop skill.
        TimerController.Instance.AddNormalTimer("skill" + id, time, (args) =>
        {
            if (bymaster != null)
            {
                bymaster.SendSkill("skill_over", id);
            }
        });
    }

    //dasheng
    private void ProcessDsBianxing(JSONObject messageObj)
    {
        // Body is [animation id, time]; the skill_over request for skill 1 is scheduled after a
        // fixed 5 s rather than the received time.
        var body = messageObj["body"];
        int aniId = (int)body[0].n;
        int time = (int)body[1].n;
        if (dsBoss != null)
        {
            dsBoss.Change72(aniId, time);
            StopSkill(5f, 1);
        }
    }

    //dasheng
    private void ProcessDsStop(JSONObject messageObj)
    {
        // Body is [time, fish ids]. This handler and the reset and slow handlers below start
        // skills 2, 3 and 4 on the boss and schedule skill_over after the received time; the niumo
        // tags reuse them unchanged.
        var body = messageObj["body"];
        int time = (int)body[0].n;
        var fishids = body[1].list;
        if (dsBoss != null)
        {
            dsBoss.startSkill2(time, fishids);
            StopSkill(time, 2);
        }
    }

    //dasheng
    private void ProcessDsReset(JSONObject messageObj)
    {
        int time = (int)messageObj["body"][0].n;
        var fishids = messageObj["body"][1].list;
        if (dsBoss != null)
        {
            dsBoss.startSkill3(time, fishids);
            StopSkill(time, 3);
        }
    }

    //dasheng
    private void ProcessDsSlow(JSONObject messageObj)
    {
        int time = (int)messageObj["body"][0].n;
        var fishids = messageObj["body"][1].list;
        if(dsBoss != null)
        {
            dsBoss.startSkill4(time, fishids);
            StopSkill(time, 4);
        }
    }

    //dasheng
    private void ProcessDsSkillover(JSONObject messageObj)
    {
        // The body is the bare skill id, which the boss uses to end that skill.
        int id = (int)messageObj["body"].n;

        if (dsBoss != null)
        {
            dsBoss.SkillOver(id);
        }
    }

    //dasheng
    private void ProcessDsLeave(JSONObject messageObj)
    {
        // Tears down the current boss, then switches to the next background music and clears
        // music_cur, isShowTip and dsID so that the next appearance shows its tip and starts its
        // music again.
        if (dsBoss != null)
        {
            dsBoss.Leave();
            dsBoss.OnDead();
            dsBoss.RecycleColliders();
        }
        var music_next = bymaster.GetNextBGMusic(true);
        Global.instance.StartMuisc(music_next, 0.9f);
        music_cur = string.Empty;
        isShowTip = false;
        dsID = -1;
    }

    //dasheng_open_break
    private void ProcessOpenBreak(JSONObject messageObj)
    {
        var body = messageObj["body"];
        // Only a value of 1 opens the break window, for 3 s; any other value does nothing.
        var open = (int)body.n;
        var isOpen = open == 1;
        if (dsBoss != null && isOpen)
        {
            dsBoss.OpenBreak(isOpen, 3f);
        }
    }

    private void ProcessIsBreak(JSONObject messageObj)
    {
        // A value of 1 closes the break window and tells the boss its skill was broken.
        var isBroken = (int)messageObj["body"].n == 1;
        if (dsBoss != null && isBroken)
        {
            dsBoss.OpenBreak(false, 0);
            dsBoss.SkillBreaked();
        }
    }

    private void ProcessBreakError(JSONObject messageObj)
    {

    }

    /// <summary>
    /// 取鱼刷刷新时间
    /// </summary>
    private int GetFishPathTime(int pathID)
    {
        // Loads the table on first use, since PathInfos starts empty; returns the stored time for
        // the path, or -1 when the path has no entry.
        if (PathInfos == null || PathInfos.Count == 0)
        {
            loadPath();
        }
        if (PathInfos.ContainsKey(pathID))
        {
            return PathInfos[pathID];
        }
        return -1;
    }

    private Dictionary<int, int> PathInfos = new Dictionary<int, int>();
    /// <summary>
    /// Reads Configer/FishPathSolo8.csv, storing column 3 for each path id in column 0 from 485
    /// upward. Remove before Add lets a later row with the same id replace an earlier one: rows
    /// 490→12 then 490→15 leave 15.
    /// </summary>
    private void loadPath()
    {
        Debug.LogError("loadPath");
        PathInfos = new Dictionary<int, int>();
        string fileName = "Configer/FishPathSolo8.csv";
        CSVReader pathCSV = new CSVReader(fileName, false);
        for (int row = pathCSV.getRowCount(), i = 0; i < row; i++)
        {
            int pathId = pathCSV.getInt(i, 0);
            if (pathId < 485)
            {
                continue;
            }
            int nextFishTime = pathCSV.getInt(i, 3);
            PathInfos.Remove(pathId);
            PathInfos.Add(pathId, nextFishTime);
        }
    }
    /// <summary>
    /// ContextMenu exposes test in the component's Inspector menu; it starts a 180 countdown for
    /// the dasheng type.
    /// </summary>
    [ContextMenu("test")]
    public void test()
    {
        bymaster.SpwanCountDown(180, Boss_dasheng.BossType.NONE);
    }
}
