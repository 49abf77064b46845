/*
 * Drives one auto-skill slot's UI and effect. StartSkill shows or hides the effect object,
 * AddAmount accumulates a charge value kept in 0..1 while no fill is in progress, and OnFinished
 * hides the pointer and effect, stops the useSkill coroutine and switches the matching cannon mode
 * off on the local player. While useSkill runs, it drains every front sprite and the effect sprite
 * each frame at 1/coldTime per second.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// 自动技能
public class AssistSkill : MonoBehaviour {

    /// <summary>
    /// Selects which cannon mode CancelWithIndex switches off; 0 only clears the skill effect and
    /// closes the assist panel.
    /// </summary>
    public int index;
    public UISprite[] frontSprite;
    public GameObject Pointer;
    GameObject EffectObj;

    private float addAmount;
    private float coldTime;
    private bool isFill;
    private float mDelta = 0.001f;      // 当新手引导时调大

    Self self;
	// Use this for initialization
	void Start () 
    {
		
        if (Global.NewGuide)
        {
            mDelta = 0.05f;
        }
        // A child named "effect" is required, since .gameObject is read from the lookup result
        // without a check.
        EffectObj = transform.FindChild("effect").gameObject;
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// 启动技能
    /// </summary>
    /// <param name="time">冷却时间</param>
    /// <param name="state">特效状态</param>
    public void StartSkill(float time, bool state = false)
    {
        // Only the effect object's visibility changes here; state defaults to false, which hides
        // it.
        EffectObj.SetActive(state); 
    }

    /// <summary>
    /// 完成技能
    /// </summary>
    public void OnFinished()
    {
        // Clearing isFill lets AddAmount accumulate charge again.
        isFill = false;

        Pointer.SetActive(false);
        EffectObj.SetActive(false);
        StopCoroutine("useSkill");
        //恢复技能
        CancelWithIndex();
    }

    /// <summary>
    /// 添加技能条
    /// </summary>
    public void AddAmount(float _add)
    {
        if (!isFill)
        {
            addAmount += _add;
            // Example: 0.8 plus 0.5 gives 1.3, clamped to 1.
            addAmount = Mathf.Clamp(addAmount, 0, 1);
        }
    }

    IEnumerator useSkill()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            int i = 0;
            int iMax = frontSprite.Length;
            while (i < iMax)
            {
                //循环给每一个图片变幻
                UISprite sprite = frontSprite[i];
                // Example: coldTime 10 drains 0.1 fill per second, so a full sprite empties in
                // about 10 seconds.
                sprite.fillAmount -= (1.0f / coldTime) * Time.deltaTime;
                i++;
            }
            EffectObj.GetComponent<UISprite>().fillAmount -= (1.0f / coldTime) * Time.deltaTime;
        }
    }

    void CancelWithIndex()
    {
        // Self is fetched on the first cancel and cached for later calls.
        if (!self)
        {
            self = Singleton<Self>.Instance;
        }
        Player player = self.player;
        player.SetSkillEffect(false);
        switch (index)
        {
            case 0:
                break;
            case 1:
                player.kCannon.ChangeSpeed(false);
                break;
            case 2:
                player.kCannon.ShangeDartle(false);
                break;
            case 3:
                player.kCannon.trackBigFish(false);
                break;
            case 4:
                player.kCannon.trackFishKing(false);
                break;
        }

        // The assist panel is closed on every cancel, whatever the index.
        Singleton<UI_Match>.Instance.ShowAssistPanel(false);
	}
}
