/*
 * Drives one seat at the fishing table from server player data. It updates the cannon level label,
 * the score label, the cannon model and its aim, a three-slot display of recent winnings, a
 * profile popup, and the crystal counter. The crystal label's "has/need" text is the state read
 * and written by SetCrystalActive, SetCrystalNum, ExpendCrytals and hasEnoughCrystal. Skill
 * effects from other players change the cannon until SkillRecover undoes them, and a countdown tip
 * runs meanwhile. ShowRewardTip shows at most one reward popup per seat at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Player : MonoBehaviour
{

    public Self self;

    public string uid { get; set; }
    public int playerIndex;
    public int money { get; set; }
    public Game_Gun kCannon;
    public UILabel kCannonLevel;

    public UILabel kScore;

    public TweenScale kInfo;

    public Transform vWinMoneys;

    public GameObject kSkillEffect;

    public GameObject kSkillTips;

    /// <summary>
    /// Holds the level the cannon had before its most recent change. It is only updated once a
    /// nonzero level has been set.
    /// </summary>
    private int lastCannonLevel = 1000;
    private int cannonLevel;

    private bool energyCannon;

    private GameObject multiple_player;

    void Start()
    {
    }

    private long score;
    /// <summary>
    /// Holds the three most recent wins, oldest first. A zero marks an empty slot.
    /// </summary>
    private int[] winMoneys = new int[3];

    public int CannonLevel
    {
        get { return cannonLevel; }
        set
        {
            // The first assignment, from the default of 0, does not overwrite lastCannonLevel.
            if (cannonLevel != 0)
            {
                lastCannonLevel = cannonLevel;
            }
            cannonLevel = value;
            // When no level label is assigned, the setter looks it up under the grandparent at
            // "Multiple/player" plus the seat index. This lookup is the only place multiple_player
            // is set, and the crystal methods need it.
            if (kCannonLevel == null)
            {
                multiple_player = transform.parent.parent.FindChild("Multiple/player" + playerIndex).gameObject;
                kCannonLevel = multiple_player.GetComponentInChildren<UILabel>();

            }
            kCannonLevel.text = value.ToString();
            kCannon.Multiple = value.ToString();
        }
    }

    public long Score
    {
        get { return score; }
        set
        {
            score = value;
            // Score displays in kScore. LoadPlayerInfo may redirect kScore to the match's
            // hold-coin label before setting Score.
            kScore.text = UIHelper.SetCoinStandard(value.ToString());
        }
    }

    public bool EnergyCannon
    {
        get { return energyCannon; }
        set
        {
            energyCannon = value;
            UpdateCannonType();
        }
    }

    public void LoadPlayerInfo(JSONObject info)
    {
        uid = info["uid"].ToString();
        money = (int)info["money"].n;
        CannonLevel = (int)info["cannon_level"].n;

        // For the local user, the score is shown in the match's hold-coin label instead of the
        // seat label.
        if (ZentezaUser.Instance.uid.Equals(uid)) { kScore = UI_Match.Instance.label_holdCoin; }
        // DNTG_Game uses money as the score and FKBY_Game reads a separate score field. Any other
        // game leaves Score unchanged.
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            Score = money;
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game") { Score = (long)info["score"].n; }

        int cannonType = (int)info["cannon_type"].n;
        bool isDummy = info["is_dummy"].b;
        kCannon.SetInfo(isDummy, uid, cannonType);
        // In DNTG_Game, a dummy player's gun is chosen from its big gun type and its cannon level.
        if (isDummy && PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int GunByLevelType = GetCannonTypeByMultiple(kCannon.GunTypeBig, CannonLevel);
            kCannon.ChangeGun(GunByLevelType);
        }
    }
    /// <summary>
    /// 根据场景获取不同的炮样式
    /// </summary>
    /// <returns></returns>
    public static int GetCannonTypeByMultiple(int bigType, float multiple)
    {
        int gunType = 0;
        if (multiple < 2001)
        {
            gunType = 11;
        }
        else if (multiple < 4001)
        {
            gunType = 12;
        }
        else if (multiple < 6001)
        {
            gunType = 13;
        }
        else if (multiple < 8001)
        {
            gunType = 14;
        }
        else
        {
            gunType = 15;
        }

        gunType = 15;
        return bigType * 5 + gunType;
    }

    public void CannonFire(string bulletId, float angle)
    {
        // Converts radians to degrees. For angles wider than 90 degrees either way, the cannon is
        // rotated by an extra half turn. For example, an angle of PI gives 180, and 180 + 180
        // leaves the cannon upright. An angle of PI/4 gives 45 and a rotation of -45.
        float degrees = angle * (360 / (Mathf.PI * 2));

        float absDegrees = Mathf.Abs(degrees);

        if (absDegrees > 90)
        {

            kCannon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, degrees)) * Quaternion.Euler(new Vector3(0, 0, 180));
        }
        else
        {
            kCannon.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -degrees));
        }

        kCannon.FiredBullets(bulletId);
    }

    public void CannonFire(JSONObject bullet)
    {

        kCannon.FiredBulletFromServer(bullet);

    }

    void UpdateCannonType()
    {
        // The cannon object's name encodes the cannon style. For example, an energy cannon at
        // level 5 is named "cannon_energy_1", and a plain cannon at level 2 is named "cannon_0".
        string name = EnergyCannon ? "cannon_energy_" : "cannon_";
        name += CannonLevel >= 4 ? "1" : "0";
        kCannon.transform.name = name;
    }

    public void AddWinMoney(int money)
    {
        bool shifted = true;
        // The new win fills the first empty slot. Only when all three slots are full does the list
        // shift. For example, [5,7,0] plus 3 gives [5,7,3], and [5,7,9] plus 3 gives [7,9,3].
        for (int i = 0; i < winMoneys.Length; i++)
        {
            if (winMoneys[i] == 0)
            {
                shifted = false;
                winMoneys[i] = money;
                break;
            }
        }
        if (shifted)
        {
            winMoneys[0] = winMoneys[1];
            winMoneys[1] = winMoneys[2];
            winMoneys[2] = money;
        }

        int index = 0;
        for (int i = 0, length = winMoneys.Length; i < length; i++)
        {
            int value = winMoneys[i];
            UIGrid grid = vWinMoneys.FindChild("Pile_" + index).GetComponent<UIGrid>();
            UILabel label = vWinMoneys.FindChild("PileLabel_" + index).GetComponent<UILabel>();
            if (value > 0)
            {
                string str = string.Empty + value;

                grid.transform.localScale = Vector3.one;
                // The pile's coins per line come from the first digit of the amount. For example,
                // 352 lays out 3 per line. An empty slot hides its pile by scaling it to zero.
                grid.maxPerLine = int.Parse(str.Substring(0, 1));
                grid.repositionNow = true;
                label.text = str;
            }
            else
            {
                grid.transform.localScale = Vector3.zero;
                label.text = string.Empty;
            }
            index++;
        }
    }

    public void SetOtherInfo(JSONObject info)
    {
        string id = info["uid"].ToString();
        string lv = info["level"].ToString();
        int avatar_no = (int)info["avatar_no"].n;
        string vip_level = info["vip_level"].ToString();
        string score = info["score"].ToString();
        string name = info["nickname"].ToString().Replace("\"", string.Empty);

        Transform infoTransform = kInfo.transform;
        // The popup tweens toward this seat's own scale. OnFinished hides it once a reverse play
        // ends at zero scale.
        kInfo.to = this.transform.localScale;
        infoTransform.FindChild("id").GetComponent<UILabel>().text = id;
        infoTransform.FindChild("lv").GetComponent<UILabel>().text = lv;
        infoTransform.FindChild("vip").GetComponent<UILabel>().text = "VIP" + vip_level;
        infoTransform.FindChild("coin").GetComponent<UILabel>().text = UIHelper.SetCoinStandard(score);
        infoTransform.FindChild("name").GetComponent<UILabel>().text = name;
        UISprite icon = infoTransform.FindChild("icon").GetComponent<UISprite>();
        // The avatar number is clamped to the 1 to 16 range of sprite names. For example, 0
        // becomes avatar_1 and 20 becomes avatar_16.
        if (avatar_no < 1)
        {
            avatar_no = 1;
        }
        else if (avatar_no > 16)
        {
            avatar_no = 16;
        }
        icon.spriteName = "avatar_" + avatar_no;
        icon.width = 120;
        icon.height = 120;
        icon.transform.localScale = Vector3.one * 0.8f;
        UIEventListener.Get(this.gameObject).onClick = ButtonInfoHandle;
        // Each call adds OnFinished to the tween's finished list once more.
        EventDelegate.Add(kInfo.onFinished, OnFinished);
    }

    public void SetSkillEffect(bool state)
    {
        kSkillEffect.SetActive(state);
    }

    private void ButtonInfoHandle(GameObject go)
    {
        kInfo.gameObject.SetActive(true);
        kInfo.PlayForward();
    }

    private void OnFinished()
    {
        if (kInfo.transform.localScale == Vector3.zero)
        {
            kInfo.gameObject.SetActive(false);
        }
    }

    // set the crazy energy and change a gun
    public void SetCrazyEnergy(float percent)
    {
        kCannon.changeCrazyEnergy(percent);
    }

    ///<summary>
    /// a player start crazy this func will be called
    ///</summary>
    public void StartCrazy(string crazyid, float duration)
    {
        if (kCannon.isCrazy)
        {
            return;
        }
        kCannon.isCrazy = true;
        kCannon.Crazyid = crazyid;
        kCannon.startCarzy(duration);
    }

    public void ReSet()
    {
        name = "player";
        kCannon.self = null;

        int showType = 0;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            showType = 4;
        }

        // default gun 
        int defaultGunType = int.Parse(Global.gunArray.Split(':')[showType]);
        kCannon.ChangeGun(defaultGunType);
        kCannon.Guns[defaultGunType].crazy_energy = 0;
        kCannon.crazyAni.fillAmount = 0;

        // Sets the level to the minimum bullet multiple, which also refreshes the level label and
        // the cannon multiple.
        CannonLevel = self.min_bullet_multiple_;

        kSkillEffect.SetActive(false);
        if (kSkillTips != null)
        {
            kSkillTips.SetActive(false);
        }

        kCannon.isCrazy = false;

        AudioSource gunSource = kCannon.GetComponent<AudioSource>();
        if (gunSource != null)
        {
            gunSource.clip = null;
        }
    }

    public void OnSetActive(bool value)
    {
        gameObject.SetActive(value);
        if (this.multiple_player != null)
        {
            multiple_player.SetActive(value);
        }
    }

    /// <summary>
    /// 设置水晶可见
    /// </summary>
    /// <param name="value"></param>
    public void SetCrystalActive(bool value, Game_Gun.Gun gun)
    {
        Transform crystals_trans = multiple_player.transform.FindChild("crystals");
        if (crystals_trans == null)
        {
            return;
        }
        GameObject crystals = crystals_trans.gameObject;
        crystals.SetActive(value);
        if (!value)
        {
            return;
        }
        crystals.GetComponent<UISprite>().spriteName = "crystal_box" + gun.index;
        multiple_player.transform.FindChild("crystals/sp_crytals").GetComponent<UISprite>().spriteName = "crytal" + gun.index;
        UILabel lb = multiple_player.transform.FindChild("crystals/lb_crystals").GetComponent<UILabel>();
        if (gun.index == 5)
        {
            lb.color = UIHelper.hexToColor("ff9f37");
        }
        else if (gun.index == 6)
        {
            lb.color = UIHelper.hexToColor("9ee9ff");
        }
        else if (gun.index == 7)
        {
            lb.color = UIHelper.hexToColor("32fea9");
        }
        else if (gun.index == 8)
        {
            lb.color = UIHelper.hexToColor("d98fff");
        }
        else if (gun.index == 9)
        {
            lb.color = UIHelper.hexToColor("ff8ed3");
        }

        // The required count depends on the unit money: 1 gives "/10", 10 gives "/1". With any
        // other value the label text is left as it was.
        string str = self.mFishing.mUnitMoney + "";
        if (str.Equals("1"))
        {
            lb.text = gun.crytalNum + "/10";
        }
        else if (str.Equals("10"))
        {
            lb.text = gun.crytalNum + "/1";
        }

    }

    /// <summary>
    /// 设置水晶数
    /// </summary>
    /// <param name="num"></param>
    public void SetCrystalNum(int num)
    {
        Transform crystals_trans = multiple_player.transform.FindChild("crystals/lb_crystals");
        if (crystals_trans == null)
        {
            return;
        }
        UILabel lb = crystals_trans.GetComponent<UILabel>();
        string[] counts = lb.text.Split('/');
        // This keeps the required count already on the label and replaces only the owned count.
        int need = int.Parse(counts[1]);
        lb.text = num + "/" + need;
        this.kCannon.gun.crytalNum = num;
    }

    /// <summary>
    /// 消耗水晶
    /// </summary>
    public void ExpendCrytals(Game_Gun.Gun gun, Game_Gun gameGun)
    {
        Transform crystals_trans = multiple_player.transform.FindChild("crystals/lb_crystals");
        if (crystals_trans == null)
        {
            return;
        }
        UILabel lb = crystals_trans.GetComponent<UILabel>();
        string[] counts = lb.text.Split('/');
        int need = int.Parse(counts[1]);
        // The shortage panel opens only for the local player's gun. The subtraction below happens
        // either way. For example, with 25 owned and 10 needed, the label becomes "15/10".
        if (gameGun.self != null)
        {
            if ((gun.crytalNum - need) < 0)
            {
                self.ShowPanelCrytallack();
            }
        }
        lb.text = (gun.crytalNum -= need) + "/" + need;
    }

    /// <summary>
    /// 判断是否有足够的水晶
    /// </summary>
    /// <returns></returns>
    public bool hasEnoughCrystal()
    {
        Transform crystals_trans = multiple_player.transform.FindChild("crystals/lb_crystals");
        if (crystals_trans == null)
        {
            return false;
        }
        UILabel lb = crystals_trans.GetComponent<UILabel>();
        string[] counts = lb.text.Split('/');
        // Both counts are read back from the label. For example, "12/10" returns true and "9/10"
        // returns false.
        int has = int.Parse(counts[0]);
        int need = int.Parse(counts[1]);
        if ((has - need) < 0)
        {
            return false;
        }
        return true;
    }

    public bool skillAttacked;

    /// <summary>
    /// 受他人技能影响
    /// </summary>
    public void SkillAffect(int skillId, float time)
    {
        if (skillId < 0) return;
        // Skills from others have no effect while the cannon is in crazy mode or when the id is
        // negative. Ids 0 and 1 change nothing but still set skillAttacked and start the tip.
        if (kCannon.isCrazy)
        {
            return;
        }
        skillAttacked = true;
        switch (skillId)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                kCannon.IsPauseFire = true;
                break;
            case 3:
                this.kCannon.Skill3Attack(true, 30, 45, -45);
                break;
            case 4:
                // Skill 4 doubles the fire interval and halves bullet speed from the gun's
                // originals. For example, an interval of 0.2 and a speed of 10 become 0.4 and 5.
                // SkillRecover restores them with SpeedRecover.
                float interval = kCannon.gun.originalIntervalTime * 2f;
                float speed = kCannon.gun.originalSpeed * 0.5f;
                kCannon.ChangeSpeed(interval, speed);
                break;
        }
        StartCoroutine(TimeTips(skillId, time));
    }

    IEnumerator TimeTips(int skillId, float time)
    {
        if (time <= 0 || kSkillTips == null)
        {
            yield break;
        }
        kSkillTips.SetActive(true);
        UISprite timeLab = kSkillTips.transform.FindChild("Sprite_time").GetComponent<UISprite>();
        UISprite timeTip = kSkillTips.transform.FindChild("Sprite_skill").GetComponent<UISprite>();
        timeTip.spriteName = "skill_" + skillId;
        // The countdown sprite shows the whole seconds left, updated once per second. For example,
        // time 3.5 shows 3, 2, 1 and then 0 before the tip hides.
        while (time > 0)
        {
            timeLab.spriteName = "skill_" + skillId + "_" + (int)time;
            yield return new WaitForSeconds(1f);
            time--;
        }
        kSkillTips.SetActive(false);
    }

    /// <summary>
    /// 恢复
    /// </summary>
    /// <param name="skillId"></param>
    public void SkillRecover(int skillId, JSONObject info = null)
    {
        if (skillId < 0) return;
        skillAttacked = false;
        switch (skillId)
        {
            case 0:

                break;
            case 1:
                break;
            case 2:
                kCannon.IsPauseFire = false;
                break;
            case 3:
                kCannon.Skill3Attack(false, 30, 45, -45);
                break;
            case 4:
                kCannon.SpeedRecover();
                break;
        }
    }

    private bool isShowing = false;

    public void ShowRewardTip(int num, Boss_dasheng.BossType type = Boss_dasheng.BossType.NONE)
    {

        // Only one reward popup per seat is shown at a time. Each exit path below clears the flag
        // again.
        if (isShowing)
        {
            return;
        }
        isShowing = true;
        string panel = "dashengreward1";
        Vector3 localPos = Vector3.zero;
        if (type == Boss_dasheng.BossType.NIUMOWANG)
        {
            panel = "niumowangreward1";
        }
        Vector3 localScale = Vector3.one;

        Transform parent = transform;

        // Seats above index 3 use the second panel and flip it vertically with a y scale of -1.
        if (playerIndex > 3)
        {
            panel = "dashengreward2";
            localScale.y = -1;
            if (type == Boss_dasheng.BossType.NIUMOWANG)
            {
                panel = "niumowangreward2";
            }
        }

        // The win is measured as a multiple of the bet. For example, 9000 won at level 100 gives
        // 90. For the local user, a multiple from 80 to 100 gets a larger popup at a fixed spot
        // under the parent. That popup stays without tweening and is removed after 2.3 seconds.
        float betMultiple = 1.0f * num / this.cannonLevel;

        bool playback = true;
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            if (betMultiple >= 80 && betMultiple <= 100)
            {
                playback = false;
                parent = transform.parent;
                localScale = Vector3.one * 1.3f;
                localPos = new Vector3(-39, 559, 0);
                if (playerIndex > 3)
                {
                    localPos = new Vector3(-39, -561, 0);
                }
            }
        }

        GameObject effectPrefab = PoolDefine.getPrefab(panel);

        // A popup that cannot be shown clears isShowing, so a later one can show for this seat.
        if (effectPrefab == null) { isShowing = false; return; }

        GameObject dsRewardTip = effectPrefab.Spawn(parent);

        if (dsRewardTip == null) { isShowing = false; return; }

        dsRewardTip.transform.localScale = localScale;
        dsRewardTip.SetActive(true);
        TweenPosition tw = dsRewardTip.GetComponent<TweenPosition>();
        if (playback)
        {
            tw.enabled = true;
            tw.ResetToBeginning();
            tw.PlayForward();
            tw.onFinished.Add(new EventDelegate(delegate()
            {
                DestroyObject(dsRewardTip);
                isShowing = false;
            })
            {
                // oneShot removes this handler after it runs once, so the pooled tween does not
                // keep old callbacks.
                oneShot = true
            });
        }
        else
        {
            tw.enabled = false;
            StartCoroutine(WaitForAction(2.3f, () =>
            {
                DestroyObject(dsRewardTip);
                isShowing = false;
            }));

        }
        AudioHelper.getInstance().PlayEffectSound("ui_winning1");

        UILabel label = dsRewardTip.transform.FindChild("UIchuc/jlui/group2/pPlane5/New Text").GetComponent<UILabel>();
        label.text = num.ToString();
    }

    void DestroyObject(UnityEngine.Object obj)
    {
        // Unity's overloaded equality also treats an already destroyed object as null, so a second
        // destroy is skipped.
        if (obj == null)
        {
            return;
        }
        Destroy(obj);

    }

    private IEnumerator WaitForAction(float time, Action action)
    {
        if (action == null)
            yield break;

        // With a zero or negative time, the action runs at once inside StartCoroutine, with no
        // frame delay.
        if (time > 0)
            yield return new WaitForSeconds(time);

        action();
    }

}
