/*
 * Drives the local player's seat UI: bullet-multiple buttons and a long-press slider, buying and
 * selling score with coins, the weapon panel and the assist-skill toggles. Requests go out through
 * mFishing. Behaviour branches on PlatformGameDefine.game.GameName, where "DNTG_Game" and
 * "FKBY_Game" take different paths for cannon types, gun lists and what the slider means. LoadInfo
 * sets player, the coin label and the gun list, so it must run before the handlers fire.
 * SetDifference must also run before any slider mapping. mCoin and mScore are local copies
 * refreshed by SetCurrentCoin and SetScore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Self : MonoBehaviour
{
    public BYMaster mFishing;

    public Player player;

    public UIWidget widget;

    public GameObject slider;

    public UISlider slider_bar;

    public TweenScale tweenS;

    public UILabel coin_once;

    private UILabel coin_count;

    public GameObject button_add;

    public GameObject button_sub;

    public GameObject button_gun;

    public GameObject btn_upscore;

    public GameObject btn_downscore;

    public UILabel lab_score;

    public GameObject score_tip;
    private long mScore;

    public GameObject panel_weapon;

    public AssistSkill[] assistSkills;

    public GameObject skillStateEffect;

    private double mCoin;
    public bool current_skill_ { get; set; }
    public int max_bullet_multiple_ { get; set; }
    public int min_bullet_multiple_ { get; set; }
    public int last_bullet_mulriple_ { get; set; }

    /// <summary>
    /// Setting it saves the old value in last_bullet_mulriple_, raised to min_bullet_multiple_ if
    /// lower; e.g. with min 10, the first set from 0 to 50 records 10 as last.
    /// </summary>
    public int current_bullet_mulriple_
    {
        get { return current_mulriple; }
        set
        {
            last_bullet_mulriple_ = current_mulriple;
            if (last_bullet_mulriple_ < min_bullet_multiple_)
            {
                last_bullet_mulriple_ = min_bullet_multiple_;
            }
            current_mulriple = value;
        }
    }
    /// <summary>
    /// ShowTime counts how long a button is held. HideTime counts from the moment the slider opens
    /// and is reset only by SetHideTime; while it is nonzero, ShowSeekBar will not open the slider
    /// again.
    /// </summary>
    private float ShowTime = 0;
    private float HideTime = 0;
    private bool pressedAdd;
    private bool mIsPressed;
    private bool mSliderIsPressed;

    private int current_mulriple;

    /// <summary>
    /// Mirrors ShowTime while a button is held and is cleared 0.1 s after release, so the click
    /// that ends a long press (over 0.2 s) is dropped, and slider reads are skipped while it is
    /// nonzero.
    /// </summary>
    private float pressTime = 0;
    /// <summary>
    /// Max minus min multiple, set by SetDifference; the slider's 0..1 value maps linearly onto
    /// this span.
    /// </summary>
    private int difference;
    /// <summary>
    /// Pending multiple edited by the buttons and slider and sent with SendSwitchCannon;
    /// SetMultiple copies the current multiple into it.
    /// </summary>
    private int _multiple;
    //误触指引
    private Transform jiantou;

    private GameObject panel_crytalLack;

    /// <summary>
    /// Gun ids from Global.gunArray in their listed order; _ChangeWeapon turns a position into an
    /// id through it.
    /// </summary>
    private List<string> gunList;

    void Start()
    {
        UIEventListener.Get(button_add).onClick = ButtonOnClickHandle;
        UIEventListener.Get(button_sub).onClick = ButtonOnClickHandle;
        if (btn_upscore != null)
        {
            UIEventListener.Get(btn_upscore).onClick = BtnScoreOnClick;
        }
        if (btn_downscore != null)
        {
            UIEventListener.Get(btn_downscore).onClick = BtnScoreOnClick;
        }
        UIEventListener.Get(button_add).onPress = ButtonOnPressHandle;
        UIEventListener.Get(button_sub).onPress = ButtonOnPressHandle;
        if (btn_upscore != null)
        {
            UIEventListener.Get(btn_upscore).onPress = ButtonOnPressHandle;
        }
        // The thumb's press state keeps HideSeekBar from closing the slider while it is being
        // dragged.
        UIEventListener.Get(slider_bar.gameObject).onPress = ThumbOnPressHandle;
        for (int i = 0; i < assistSkills.Length; i++)
        {
            UIEventListener.Get(assistSkills[i].gameObject).onClick = AssistButtonHandle;
        }
        slider_bar.onDragFinished = OnDragFinished;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            // Added after OnDragFinished, so for DNTG_Game both run when a drag ends and the
            // slider also previews a score purchase through OnChangeSlider.
            slider_bar.onDragFinished += OnDragScoreFinished;
            slider_bar.onChange.Add(new EventDelegate(OnChangeSlider));
        }
        current_skill_ = true;

        // 误触指引
        jiantou = transform.Find("jiantou");
        if (jiantou != null)
        {
            jiantou.gameObject.SetActive(true);
            TweenAlpha tween = jiantou.FindChild("Sprite").GetComponent<TweenAlpha>();
            EventDelegate eventDelegate = new EventDelegate(HideJiantou);
            // A one-shot delegate is removed after its first call, so the arrow is hidden once and
            // not kept in the tween's list.
            eventDelegate.oneShot = true;
            tween.onFinished.Add(eventDelegate);
            tween.ResetToBeginning();
            tween.PlayForward();
        }
        // Found by path from the scene root; ShowPanelCrytallack uses it.
        panel_crytalLack = GameObject.Find("UI Root/Panel_crytalLack");
    }
    void HideJiantou()
    {
        jiantou.gameObject.SetActive(false);
    }

    public void LoadInfo(Player player, JSONObject info, List<JSONObject> myprops = null)
    {
        if (widget == null)
        {
            widget = gameObject.GetComponent<UIWidget>();
        }
        int coinbottomY = 55;
        // A seat flipped vertically (scale y of -1) moves the other way, and this UI is flipped to
        // match; e.g. a normal seat moves up 55 and a flipped one down 55, while FKBY_Game uses 0
        // for both.
        if (player.transform.localScale.y == -1)
        {
            coinbottomY = -55;
            transform.localScale = new Vector3(1f, -1, 1f);
        }
        if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            coinbottomY = 0;
        }
        Vector3 playerPosition = player.transform.localPosition;
        playerPosition.y += coinbottomY;
        player.transform.localPosition = playerPosition;
        // The anchor offsets cancel the player's shift by coinbottomY, so this widget keeps its
        // place.
        widget.SetAnchor(player.gameObject, 0, -coinbottomY, 0, -coinbottomY);
        coin_count = Singleton<UI_Match>.Instance.label_holdCoin;
        // coin_count is set first so the label is filled here; mFishing must already be assigned,
        // since the label value is multiplied by mUnitMoney.
        SetCurrentCoin(info["money"].f);
        SetScore((long)info["score"].n);

        // Stored before the gun-list setup, which reads player.playerIndex in SetGunList.
        this.player = player;
        if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            SetGunList();
        }
        else if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            InitGunList();
        }
        loadGunInfo(myprops);
    }

    /// <summary>
    /// 设置当前玩家的按钮状态
    /// </summary>
    public void SetSelfOnClick(UILabel label, GameObject go)
    {
        coin_once = label;
        button_gun = go;
        UIEventListener.Get(button_gun).onClick = ButtonOnClickHandle;
    }

    /// <summary>
    /// 按键监听事件
    /// </summary>
    private void ButtonOnClickHandle(GameObject go)
    {
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // Buttons are told apart by GameObject name, so each must have a distinct name.
        if (button_add.name.Equals(go.name))
        {
            // A hold over 0.2 s opened the slider instead, so the click that ends it does not also
            // step the multiple.
            if (pressTime > 0.2f)
            {
                return;
            }
            AddMultiple();
        }
        else if (button_sub.name.Equals(go.name))
        {
            if (pressTime > 0.2f)
            {
                return;
            }
            SubMultiple();
        }
        else if (button_gun.name.Equals(go.name))
        {
            panel_weapon.SetActive(true);
            panel_weapon.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
    }

    private void AddMultiple()
    {
        // The multiple cannot change while player.skillAttacked is set.
        if (player.skillAttacked)
        {
            return;
        }
        // Steps by min_bullet_multiple_ and clamps; e.g. with min 10 and max 100, adding at 100
        // stays 100.
        _multiple += min_bullet_multiple_;
        _multiple = Mathf.Clamp(_multiple, min_bullet_multiple_, max_bullet_multiple_);
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            // DNTG_Game derives the cannon type from the big gun type and the multiple; FKBY_Game
            // keeps the current gun type and only changes the multiple.
            int cannontype = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(cannontype, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }

    private void SubMultiple()
    {
        if (player.skillAttacked)
        {
            return;
        }
        // Mirrors AddMultiple; e.g. with min 10, subtracting at 10 stays 10.
        _multiple -= min_bullet_multiple_;
        _multiple = Mathf.Clamp(_multiple, min_bullet_multiple_, max_bullet_multiple_);
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int cannontype = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(cannontype, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }
    //上分下分
    private void BtnScoreOnClick(GameObject go)
    {
        // Up buys a fixed 200000 only while some coin is held; down asks to sell score only while
        // score is positive.
        if (go.name.Equals(btn_upscore.name) && mCoin > 0)  //上分
        {
            AddScore(200000);
        }
        else if (go.name.Equals(btn_downscore.name) && mScore > 0)  //下分
        {
            mFishing.SendSellScore();
        }
    }
    public void AddScore(long addStep = 200000)
    {
        // addStep is in score units, and dividing by mUnitMoney gives its coin cost; e.g. 200000
        // at unit 1000 costs 200 coins, so with 150 coins the buy-all request is sent instead.
        float realCoin = (addStep / mFishing.mUnitMoney);   //计算出实币
        if (mCoin - realCoin <= 0 || addStep < 0)   //判断实币是否足够
        {
            mFishing.SendBuyScore(-1);   //-1 代表全买
        }
        else
            mFishing.SendBuyScore(addStep);
    }
    public void SetScore(long score)
    {
        mScore = score;
        if (lab_score != null)
        {
            lab_score.text = UIHelper.SetCoinStandard(mScore.ToString());
        }
    }
    private void ShowAddScoreTip(string rate)
    {
        // SetOnFinished replaces earlier finish handlers, and the one-shot HideTip hides the tip
        // when the fade ends.
        score_tip.SetActive(true);
        UILabel label = score_tip.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = string.Format("倍率{0}\n已自动转换", rate);
        TweenAlpha ta = score_tip.GetComponent<TweenAlpha>();
        EventDelegate et = new EventDelegate(HideTip);
        et.oneShot = true;
        ta.SetOnFinished(et);
        ta.ResetToBeginning();
        ta.PlayForward();
    }
    private void HideTip()
    {
        score_tip.SetActive(false);
    }
    /// <summary>
    /// 按键按压事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    public void ButtonOnPressHandle(GameObject go, bool state)
    {
        // Pressing starts ShowSeekBar, which opens the slider after a 0.5 s hold. Releasing stops
        // it, resets ShowTime and clears pressTime 0.1 s later, after the click handler has read
        // it.
        mIsPressed = state;
        if (mIsPressed)
        {
            StartCoroutine("ShowSeekBar");
        }
        else
        {
            StopCoroutine("ShowSeekBar");
            ShowTime = 0;
            Invoke("clearPressTime", 0.1f);
        }
        // pressedAdd picks the side the slider opens on: add or score-up put it on the right, sub
        // or score-down on the left; the optional score buttons are null-checked.
        if ((button_add != null && button_add.name.Equals(go.name)) || (btn_upscore != null && btn_upscore.name.Equals(go.name)))
        {
            pressedAdd = true;
        }
        else if ((button_sub!=null && button_sub.name.Equals(go.name)) || (btn_downscore!=null && btn_downscore.name.Equals(go.name)))
        {
            pressedAdd = false;
        }
    }

    private void clearPressTime()
    {
        pressTime = 0;
    }

    /// <summary>
    /// 滑块事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    private void ThumbOnPressHandle(GameObject go, bool state)
    {
        mSliderIsPressed = state;
    }

    private void OnDragFinished()
    {
        // The countdown that ShowSeekBar started is replaced, not run twice.
        StopCoroutine("HideSeekBar");
        StartCoroutine("HideSeekBar");
        // Sends the multiple that OnGunValueChange set from the slider, choosing the cannon type
        // as AddMultiple does.
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            int cannontype = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, _multiple);
            mFishing.SendSwitchCannon(cannontype, _multiple);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
            mFishing.SendSwitchCannon(player.kCannon.GetGunType(), _multiple);
        }
    }

    private void OnDragScoreFinished()
    {
        // The countdown that ShowSeekBar started is replaced, not run twice.
        StopCoroutine("HideSeekBar");
        StartCoroutine("HideSeekBar");
        // addScore is what OnChangeSlider last computed; zero sends nothing, and -1 from a full
        // slider sends the buy-all request.
        if (addScore != 0)
        {
            mFishing.SendBuyScore(addScore);
        }
    }

    public void OnGunValueChange()
    {
        // The DNTG_Game slider buys score, so it does not set the multiple.
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            return;
        }
        if (pressTime > 0)
        {
            return;
        }
        // During a skill attack, the slider is pushed back to the current _multiple instead of
        // changing it.
        if (player.skillAttacked)
        {

            slider_bar.value = ((float)(_multiple - min_bullet_multiple_) / difference);
            return;
        }
        // Maps the slider back to a multiple, truncated; e.g. min 10, max 100 (difference 90) and
        // value 0.5 give 45 + 10 = 55, which need not be a step of min.
        _multiple = (int)(slider_bar.value * difference) + min_bullet_multiple_;
        coin_once.text = _multiple.ToString();
    }

    private long addScore;
    private void OnChangeSlider()
    {
        if (pressTime > 0)
        {
            return;
        }
        // With no coin held, the slider snaps to 0 and nothing is previewed.
        if (mCoin <= 0)
        {
            slider_bar.value = 0;
            return;
        }
        // The slider value is a share of mCoin, converted to score with mUnitMoney; e.g. 300
        // coins, unit 1000 and value 0.5 give 150 coins, so addScore is 150000 and the coin label
        // shows 150000.
        double changecoin = slider_bar.value * mCoin;
        addScore = (long)(changecoin * mFishing.mUnitMoney);
        if (coin_count != null)
        {

            long cointext = (long)((mCoin - changecoin) * mFishing.mUnitMoney);
            coin_count.text = UIHelper.SetCoinStandard(cointext.ToString());
        }
        lab_score.text = UIHelper.SetCoinStandard((mScore + addScore).ToString());
        // At a full slider, addScore becomes -1 after the labels are drawn, so the drag end
        // requests buy-all.
        if (slider_bar.value >= 1)
        {
            addScore = -1;
        }
    }

    /// <summary>
    /// 显示滑动框
    /// </summary>
    IEnumerator ShowSeekBar()
    {
        // Polls once per frame while pressed. After more than 0.5 s of hold, and only if no slider
        // is showing (HideTime is 0), it opens the slider, plays its scale tween and hands over to
        // HideSeekBar before stopping itself.
        slider_bar.value = 0;
        while (mIsPressed == true)
        {
            yield return new WaitForEndOfFrame();
            ShowTime += Time.deltaTime;
            pressTime = ShowTime;
            if (ShowTime > 0.5f && HideTime == 0)
            {
                if (pressedAdd)
                {
                    slider.transform.localPosition = new Vector3(100, 0, 0);
                }
                else
                {
                    slider.transform.localPosition = new Vector3(-100, 0, 0);
                }
                slider.SetActive(true);
                // Clears the SetHideTime handler left by the last hide, so finishing the open
                // tween does not close the slider at once.
                tweenS.onFinished.Clear();
                tweenS.PlayForward();
                AudioHelper.getInstance().PlayOnClickAudio("onDrag");
                ShowTime = 0;
                StartCoroutine("HideSeekBar");
                StopCoroutine("ShowSeekBar");
            }
        }
    }

    IEnumerator HideSeekBar()
    {
        // HideTime keeps growing from the moment the slider opens. Past 1.5 s with the thumb
        // released, the tween reverses, and SetHideTime, run when the tween finishes, resets
        // HideTime and hides the slider.
        while (true)
        {
            yield return new WaitForEndOfFrame();
            HideTime += Time.deltaTime;
            if (HideTime > 1.5f && mSliderIsPressed == false)
            {
                EventDelegate.Add(tweenS.onFinished, SetHideTime);
                tweenS.PlayReverse();
                StopCoroutine("HideSeekBar");  
            }
        } 
    }
    public void SetHideTime()
    {
        HideTime = 0;
        slider.SetActive(false);       
    }
    /// <summary>
    /// 隐藏武器面板
    /// </summary>
    public void ClickHideWeaponPanel()
    {
        if (panel_weapon.activeSelf)
            HideWeaponPanel();
    }

    public void ClickHideSeekBar()
    {
        // Only closes the slider early when it is shown and its tween is idle (NGUI tweens disable
        // themselves when done), in the same way as HideSeekBar.
        if (slider.activeSelf && !tweenS.enabled)
        {
            EventDelegate.Add(tweenS.onFinished, SetHideTime);
            tweenS.PlayReverse();
            StopCoroutine("HideSeekBar");
        }
    }

    /// <summary>
    /// 设置当前倍率要扣除的金币数量
    /// </summary>
    public void ExpendCoin()
    {
        // One shot costs the current multiple in score; e.g. score 500 and multiple 20 leave 480.
        mScore -= current_bullet_mulriple_;
        SetScore(mScore);
    }

    public void SetCurrentCoin(float _coin)
    {
        mCoin = _coin;
        if (coin_count != null)
        {
             // Coins are shown multiplied by mUnitMoney, in the same units as score; e.g. 2.5
             // coins at unit 1000 show 2500.
             long cointext = (long)(mCoin * mFishing.mUnitMoney);
             coin_count.text = UIHelper.SetCoinStandard(cointext.ToString());
        }
    }

    public double GetCurrentCoin()
    {
        return mCoin;
    }

    public long GetCurrentScore()
    {
        return mScore;
    }

    /// <summary>
    /// 设置加减的倍数差值
    /// </summary>
    public void SetDifference()
    {
        // Must run after min and max are set and before OnGunValueChange, getGunIndex or
        // changeSliderValue divide by it.
        difference = max_bullet_multiple_ - min_bullet_multiple_;
    }

    /// <summary>
    /// 判断玩家发射子弹的判定
    /// </summary>
    /// <param name="isSpecial"></param>
    /// <returns></returns>
    public bool hasEnoughCoin(bool isSpecial)
    {
        if (isSpecial)
        {
            return player.hasEnoughCrystal();
        }
        // A shot is allowed when the score covers the multiple exactly; e.g. score 20 and multiple
        // 20 pass, leaving 0.
        return mScore - current_bullet_mulriple_ >= 0;
    }

    private void weaponHandle(GameObject go)
    {
        if (player.skillAttacked)
        {
            return;
        }
        int index = -1;
        // Gun buttons are named by gun id, so a non-numeric name is ignored.
        if (!int.TryParse(go.name, out index))
        {
            index = -1;
            return;
        }
        ChangeWeapon(index);
    }

    public void ChangeWeapon(int index)
    {
        if (player.skillAttacked)
        {
            return;
        }
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            if (index < 0)
            {
                return;
            }
            // For DNTG_Game, the index wraps to 0-2 as the big gun type, and picking the current
            // type does nothing. The index actually sent becomes the cannon type for that gun type
            // and the current multiple.
            index = index % 3;
            if (player.kCannon.GunTypeBig == index)
            {
                return;
            }
            player.kCannon.GunTypeBig = index;
            //如果炮台有大小
            index = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, current_bullet_mulriple_);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game")
        {
          
        }
            // Other game names send the index unchanged, with the current multiple.
            mFishing.SendSwitchCannon(index, current_bullet_mulriple_);
            AudioHelper.getInstance().PlayOnClickAudio("changeWeapon");
            HideWeaponPanel();
    }

    void ObjectSetActive()
    {
        panel_weapon.SetActive(false);
    }

    /// <summary>
    /// 隐藏武器面板
    /// </summary>
    private void HideWeaponPanel()
    {
        // Shrinks the panel over 0.5 s and deactivates it only when the tween completes;
        // ButtonOnClickHandle scales it back to one when opening.
        panel_weapon.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutCubic).OnComplete(ObjectSetActive);
    }

    public int getGunIndex(int currentMulriple)
    {
        // Splits the min-max span into five equal bands; e.g. min 10, max 100 and multiple 55 give
        // 0.5, which is band 2. A multiple above max matches no branch and yields 0.
        float value = (float)(currentMulriple - min_bullet_multiple_) / difference;
        int index = 0;
        if (value < 0.2f)
        {
            index = 0;
        }
        else if (value < 0.4f)
        {
            index = 1;
        }
        else if (value < 0.6f)
        {
            index = 2;
        }
        else if (value < 0.8f)
        {
            index = 3;
        }
        else if (value <= 1)
        {
            index = 4;
        }
        return index;
    }

    private void AssistButtonHandle(GameObject go)
    {
        // Skill buttons do nothing until the guide is complete, or during a skill attack.
        if (!Global.CompleteGuide)
        {
            return;
        }
        if (player.skillAttacked)
        {
            return;
        }
        AudioHelper.getInstance().PlayOnClickAudio("onClick");
        // assistSkills is matched by position: 0 toggles isSpeed, 1 isDartle, 2 big-fish tracking,
        // 3 fish-king tracking, 4 lock on listed ids, and 5 cancels tracking.
        if (assistSkills[0].gameObject.name.Equals(go.name))
        {
            isSpeed = !isSpeed;
            player.kCannon.ChangeSpeed(isSpeed);
        }
        else if (assistSkills[1].gameObject.name.Equals(go.name))
        {
            isDartle = !isDartle;
            player.kCannon.ShangeDartle(isDartle);
        }
        else if (assistSkills[2].gameObject.name.Equals(go.name))
        {

            // In DNTG_Game this button only turns big-fish tracking on; in FKBY_Game it toggles
            // it.
            if (PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                isBig = true;
            }
            else if (PlatformGameDefine.game.GameName == "FKBY_Game")
            {
                isBig = !isBig;
            }

            // Tracking modes exclude each other: turning one on clears the other flags, empties
            // the lock input and shows the lock_1 icon.
            if (isBig)
            {
                isKing = false;
                isLock = false;
                if (lockFishID != null)
                {
                    lockFishID.value = "0";
                    SetState(true);
                }
            }
            player.kCannon.trackBigFish(isBig);
        }
        else if (assistSkills[3].gameObject.name.Equals(go.name))
        {
            if (PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                isKing = true;
            }
            else if (PlatformGameDefine.game.GameName == "FKBY_Game")
            {
                isKing = !isKing;
            }  
            if (isKing)
            {
                isBig = false;
                isLock = false;
                if (lockFishID != null)
                {
                    lockFishID.value = "0";
                    SetState(true);
                }
            }
            player.kCannon.trackFishKing(isKing);
        }
        else if (assistSkills[4].gameObject.name.Equals(go.name))
        {
            isLock = !isLock;
            if (isLock)
            {
                isBig = false;
                isKing = false;
            }
            if (lockFishID != null)
            {
                List<int> ids = new List<int>();
                // The input holds ids separated by comma, space or semicolon, and unparsable parts
                // are dropped; e.g. "12, x;7" gives [12, 7]. When no id parses, isLock still flips
                // but the cannon is not told.
                string[] parts = lockFishID.value.Split(new char[3] { ',', ' ', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < parts.Length; i++)
                {
                    int id = 0;
                    if (int.TryParse(parts[i], out id))
                    {
                        ids.Add(id);
                    }
                }
                if (ids.Count > 0)
                {
                    player.kCannon.trackLockFish(isLock, ids);
                }
            }
        }
        else if (assistSkills[5].gameObject.name.Equals(go.name))
        {
            // Cancel does nothing when no mode is on; otherwise it shows lock_2 and turns each
            // active mode off on the cannon.
            if (!isLock && !isBig && !isKing)
            {
                return;
            }
            SetState(false);

            if (isLock)
            {
                isLock = false;
                player.kCannon.trackLockFish(isLock, new List<int>());
            }
            if (isBig)
            {
                isBig = false;
                player.kCannon.trackBigFish(isBig);
            }
            if (isKing)
            {
                isKing = false;
                player.kCannon.trackFishKing(isKing);
            }
        }
        // Every click that gets this far refreshes the player's skill effect and sends the four
        // flags to the server.
        SetAuxiliaryEffects();
    }

    public bool SetDartle(bool state)
    {
        // Returns whether the flag changed, without telling the cannon or the server.
        if (isDartle != state)
        {
            isDartle = state;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置图片信息，如点击按钮后的图片显示
    /// </summary>
    private void SetState(bool state)
    {
        // lockState starts false, and the sprite is only touched on a change.
        if (lockState == state)
        {
            return;
        }
        lockState = state;
        UISprite sprite = assistSkills[5].transform.FindChild("Front").GetComponent<UISprite>();
        if (lockState)
        {
            sprite.spriteName = "lock_1";
        }
        else
        {
            sprite.spriteName = "lock_2";
        }
    }

    public bool GetSkillEffect()
    {
        // Lock mode is not counted here, only the four flags that are sent.
        if (!isSpeed && !isDartle && !isBig && !isKing)
        {
            return false;
        }
        return true;
    }

    public void ReleaseSpeedSkill()
    {
        player.kCannon.ChangeSpeed(true);
    }

    public void SetSkillAnger(float anger0, float anger1, float anger2, float anger3)
    {
        // Only the first four skill buttons take an amount; lock and cancel get none.
        assistSkills[0].AddAmount(anger0);
        assistSkills[1].AddAmount(anger1);
        assistSkills[2].AddAmount(anger2);
        assistSkills[3].AddAmount(anger3);
    }

    public void SkillState(bool state)
    {
        current_skill_ = state;
        GameObject go = assistSkills[0].gameObject;
        // Only the first skill button's collider and alpha follow state, at half alpha when off.
        // Turning state off also clears the four flags and sends them.
        go.GetComponent<BoxCollider>().enabled = state;
        UIWidget skillWidget = go.GetComponent<UIWidget>();
        if (state)
        {
            skillWidget.alpha = 1;
        }
        else
        {
            skillWidget.alpha = 0.5f;
        }
        if (!current_skill_)
        {
            isSpeed = false;
            isDartle = false;
            isBig = false;
            isKing = false;
            SetAuxiliaryEffects();
        }
    }

    public void sendAuxiliaryEffects()
    {
        // Sent in the order speed, dartle, big, king.
        mFishing.SendAuxiliaryEffects(isSpeed ? 1 : 0, isDartle ? 1 : 0, isBig ? 1 : 0, isKing ? 1 : 0);
    }

    private void loadGunInfo(List<JSONObject> myprops = null)
    {
    }

    public void changeSliderValue()
    {
        // Inverse of OnGunValueChange's mapping; e.g. min 10, max 100 and multiple 55 set 0.5.
        slider_bar.value = ((float)(current_bullet_mulriple_ - min_bullet_multiple_) / difference);
    }

    bool isSpeed = false;
    bool isDartle = false;
    bool isBig = false;
    bool isKing = false;
    /// <summary>
    /// isLock is kept apart from the four flags that are sent and that decide the skill effect.
    /// </summary>
    bool isLock = false;
    /// <summary>
    /// When null, the lock button changes no tracking on the cannon.
    /// </summary>
    public UIInput lockFishID;
    private bool lockState = false;


    void Update()
    {
        if (player.skillAttacked)
        {
            return;
        }
    }

    public void SetMultiple()
    {
        _multiple = current_bullet_mulriple_;
    }

    void SetAuxiliaryEffects()
    {
        if (!isSpeed && !isDartle && !isBig && !isKing)
        {
            player.SetSkillEffect(false);
        }
        else
        {
            player.SetSkillEffect(true);
        }
        sendAuxiliaryEffects();
    }

    public void ShowPanelCrytallack()
    {
        panel_crytalLack.SetActive(true);
        // Handlers are assigned with =, so showing the panel again replaces them instead of
        // stacking them.
        UIEventListener.Get(panel_crytalLack.transform.FindChild("Button_OK").gameObject).onClick = CrytallackPanelHadle;
        UIEventListener.Get(panel_crytalLack.transform.FindChild("Button_Canel").gameObject).onClick = CrytallackPanelHadle;
    }

    private void CrytallackPanelHadle(GameObject go)
    {
        if (go.name == "Button_OK")
        {
            // OK adds 1000 crystals locally and refreshes the display, leaving the panel open;
            // cancel only closes it.
            player.kCannon.gun.crytalNum += 1000;
            player.SetCrystalNum(player.kCannon.gun.crytalNum);
        }
        else if (go.name == "Button_Canel")
        {
            panel_crytalLack.SetActive(false);
        }
    }

    private void InitGunList()
    {
        Transform gun = panel_weapon.transform.FindChild("Sprite_bg/gun");
        for (int i = 0; i < gun.childCount; i++)
        {
            GameObject gunButton = gun.GetChild(i).gameObject;
            gunButton.SetActive(true);
            UIEventListener.Get(gunButton).onClick = weaponHandle;
           
        }
        // Sizes the background to fit: 105 per button plus a 5 gap between and around them; e.g. 3
        // buttons give 315 + 20 = 335.
        gun.parent.GetComponent<UISprite>().width = gun.childCount * 105 + (gun.childCount + 1) * 5;
        gun.GetComponent<UIGrid>().repositionNow = true;
    }

    public void SetGunList()
    {
        // Global.gunArray is a colon-separated list of integer ids; int.Parse throws on anything
        // else.
        string[] gunIds = Global.gunArray.Split(':');
        gunList = new List<string>(gunIds);
        string moneyunit = mFishing.mUnitMoney.ToString();
        bool showsCrystalGuns = moneyunit.Equals("1") || moneyunit.Equals("10");

        GameObject gunSpriteGo = panel_weapon.transform.FindChild("Sprite_bg/prefab").gameObject;
        // The atlas is set on the prefab before cloning, so every clone shares it.
        gunSpriteGo.transform.GetChild(0).GetComponent<UISprite>().atlas = (BYResourceManager.LoadAsset("Atlas_GunTexture", "GunTexture.prefab", false) as GameObject).GetComponent<UIAtlas>();
        Transform gun = panel_weapon.transform.FindChild("Sprite_bg/gun");
        Dictionary<int, GunInfo> gunInfos = FishDefine.loadWeaponTextrue();
        for (int i = 0, j = gunIds.Length; i < j; i++)
        {
            string gunId = gunIds[i];
            int gunindex = int.Parse(gunId);
            // Guns 5 to 9 are left out unless mUnitMoney prints as 1 or 10.
            if ((gunindex >4 && gunindex < 10) && !showsCrystalGuns)
            {
                continue;
            }
            GameObject gunButton = Object.Instantiate(gunSpriteGo);
            gunButton.transform.parent = gun;
            gunButton.transform.localScale = Vector3.one;
            // Named by id, which weaponHandle parses when the button is clicked.
            gunButton.name = gunId;
            UISprite image = gunButton.transform.GetChild(0).GetComponent<UISprite>();
            GunInfo gunInfo;
            // Ids without a GunInfo keep the prefab's sprite.
            if(gunInfos.TryGetValue(gunindex,out gunInfo))
            {
                image.spriteName = gunInfos[gunindex].name;
                image.MakePixelPerfect();
                image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                image.height = 100;
                // Copies this object's scale, which LoadInfo sets to y -1 for a flipped seat.
                image.transform.localScale = transform.localScale;
            }
            gunButton.SetActive(true);
            UIEventListener.Get(gunButton).onClick = weaponHandle;
        }
        // Reparenting is immediate, so childCount already includes the new clones.
        gun.parent.GetComponent<UISprite>().width = gun.childCount * 105 + (gun.childCount + 1) * 5;
        gun.GetComponent<UIGrid>().repositionNow = true;
        Vector3 pos = new Vector3(0, 30, 0);
        // Seats 0 and 3 shift the panel 130 right and left; others keep it centred at y 30.
        if (player.playerIndex == 0)
        {
            pos.x += 130;
        }
        else if (player.playerIndex == 3)
        {
            pos.x -= 130;
        }
        Transform s_bg = panel_weapon.transform.FindChild("Sprite_bg");
        s_bg.localPosition = pos;
    }

    private void _ChangeWeapon(int index)
    {
        // Positions past the end are ignored; SetGunList must have filled gunList first.
        if (gunList.Count > index)
        {
            ChangeWeapon(int.Parse(gunList[index]));
        }
    }
}
