/*
 * Keeps a scrolling row of coin pile widgets under this transform. AddPile takes a pooled CoinPile
 * or instantiates one, places it one distance step beyond the newest pile, alternates its color
 * strip, labels it with a shortened amount and plays a height tween. The MovePile coroutine,
 * started in OnEnable and stopped in OnDisable, periodically tweens the whole row one step the
 * other way and recycles the oldest pile once it leaves the panel or viewport. RecyclePile returns
 * a pile to the pool by swapping it behind the in-use count, and checkChildCount speeds up the
 * scroll as the row grows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Altelix.Debuger;

public class Game_Piles : MonoBehaviour
{

    /// <summary>
    /// Loaded once per instance on first enable; playerIndex below 4 picks pile_1, anything else
    /// pile_2.
    /// </summary>
    GameObject pilePrefab = null;

    public TweenPosition tweenP;

    public enum MoveDirection
    {
        None,
        Left,
        Right
    }
    public float autoInterval = 1f;
    public float _duration = 0.3f;
    public int distance = 33;
    public MoveDirection moveDir = MoveDirection.Left;

    public int playerIndex = 0;

    /// <summary>
    /// The pool: entries from 0 up to nUseCoinPileCount are in use, the rest are inactive and
    /// reusable.
    /// </summary>
    private List<CoinPile> listPiles;
    private int nUseCoinPileCount; // 当前使用的PILE个数

    void OnEnable()
    {
        if (listPiles == null)
        {
            listPiles = new List<CoinPile>();
        }

        if (pilePrefab == null)
        {
            if (playerIndex < 4)
            {
                pilePrefab = BYResourceManager.LoadAsset(
                    "Atlas_CoinPile", "pile_1", false) as GameObject;
            }
            else if (playerIndex >= 4)
            {
                pilePrefab = BYResourceManager.LoadAsset(
                    "Atlas_CoinPile", "pile_2", false) as GameObject;
            }
        }
        // Every pooled pile is treated as free again, so the next AddPile reuses listPiles[0].
        nUseCoinPileCount = 0;
        StartCoroutine("MovePile");
    }
    void OnDisable()
    {
        StopCoroutine("MovePile");
    }

    public void RecyclePile(CoinPile coinPile)
    {
        // Only in-use entries are searched; a pile not found there is ignored.
        for (int i = 0; i < nUseCoinPileCount; i++)
        {
            if (listPiles[i] == coinPile)
            {
                // Swapping with the last in-use entry keeps the in-use block contiguous: with 3 in
                // use and the pile at slot 0, slot 0 gets slot 2's pile, slot 2 gets this one, and
                // the count drops to 2.
                listPiles[i] = listPiles[nUseCoinPileCount - 1];
                listPiles[nUseCoinPileCount - 1] = coinPile;
                // The pile stays a child while inactive, so it still counts in
                // transform.childCount.
                coinPile.gameObject.SetActive(false);
                nUseCoinPileCount--;
                break;
            }
        }
    }

    public void AddPile(int num, string overlay)
    {
        // Counted before the new pile is parented, so pileCount - 1 is the newest existing pile.
        int pileCount = transform.childCount;		// 算出当前现有收金币子节点数
        CoinPile coinPileCache = null;

        // When every pooled pile is in use a new one is instantiated and appended, so the pool
        // only grows.
        if (nUseCoinPileCount >= listPiles.Count)
        {
            GameObject pileObj = Instantiate(pilePrefab);
            coinPileCache = pileObj.GetComponent<CoinPile>();
            listPiles.Add(coinPileCache);
        }
        else
        {
            coinPileCache = listPiles[nUseCoinPileCount];
            coinPileCache.gameObject.SetActive(true);
        }
        nUseCoinPileCount++;

        coinPileCache.transform.parent = transform;
        // A pile reused in place keeps its index otherwise; it is the newest, so it goes last.
        coinPileCache.transform.SetAsLastSibling();
        coinPileCache.transform.localScale = Vector3.one;

        // With no children yet, the row container is also reset to its origin, undoing earlier
        // scrolling.
        if (pileCount == 0)
        {
            transform.localPosition = Vector3.zero;
            coinPileCache.transform.localPosition = Vector3.zero;
        }
        else
        {
            // Example: moveDir Left, distance 33 and a last child at x 66 give the new pile x 99;
            // the row scrolls left, so new piles enter on the right.
            Vector3 v = transform.GetChild(pileCount - 1).localPosition;
            switch (moveDir)
            {
                case MoveDirection.Left:
                    v.x += distance;
                    break;
                case MoveDirection.Right:
                    v.x -= distance;
                    break;
                default:
                    break;
            }
            coinPileCache.transform.localPosition = v;
        }
        coinPileCache.piles = this;

        UISprite posSprite = coinPileCache.GetComponent<UISprite>();
        UISprite colorSprite = coinPileCache.transform.Find("color").GetComponent<UISprite>();
        UILabel label = coinPileCache.GetComponentInChildren<UILabel>();
        if (pileCount > 0)
        {
            // Colors alternate against the previous last child; the first pile keeps whatever
            // color name its strip already has.
            if (transform.GetChild(pileCount - 1).Find("color").GetComponent<UISprite>().spriteName.Equals("red"))
            {
                colorSprite.spriteName = "green";
            }
            else
            {
                colorSprite.spriteName = "red";
            }
        }
        posSprite.color = Color.white;
        posSprite.spriteName = overlay;
        // The sprite is sized to its atlas entry first, and the height tween then replays it from
        // 0 up to that height.
        posSprite.MakePixelPerfect();
        UISpriteData sd = posSprite.GetAtlasSprite();
        if (sd != null)
        {
            int height = sd.height;
            TweenHeight th = posSprite.GetComponent<TweenHeight>();
            if (th != null)
            {
                th.from = 0;
                th.to = height;
                //下落时间是基础时间和额外下落时间的总和，以评率最高的图片大小为基础单位，其他图片大小越大，则加入的时间越长
                float time = 0.7f * height / 280;
                time = Mathf.Max(time, 0.3f);
                th.duration = time;
                th.ResetToBeginning();
                th.PlayForward();
            }
        }
        label.text = "[b]" + pileNum(num);

        // Re-tunes the scroll speed from the new child count.
        checkChildCount();
    }

    void _MovePile()
    {
        Vector3 v = transform.localPosition;
        // Each step tweens from the current position one distance opposite to the side where
        // AddPile places new piles, over _duration seconds.
        tweenP.ResetToBeginning();
        tweenP.duration = _duration;
        tweenP.@from = v;
        switch (moveDir)
        {
            case MoveDirection.Left:
                v.x -= distance;
                break;
            case MoveDirection.Right:
                v.x += distance;
                break;
            default:
                break;
        }
        tweenP.to = v;
        tweenP.PlayForward();
    }


    // 移动金币堆， 回收金币
    IEnumerator MovePile()
    {
        while (true)
        {
            // The interval is read on each loop, so a change from checkChildCount applies from the
            // next wait.
            yield return new WaitForSeconds(autoInterval);

            if (transform.childCount > 0)
            {
                _MovePile();

                // Child 0 is the oldest placed pile, because AddPile moves each new pile to the
                // last sibling.
                Transform pileTransform = transform.GetChild(0);

                CoinPile pile = pileTransform.GetComponent<CoinPile>();
                Camera camera = UICamera.mainCamera;        // 获取UICamera主摄像机
                UIPanel panel = transform.parent.GetComponent<UIPanel>();       // 获取父控件UIPanel

                if (pile != null && camera != null)
                {       // 对象不为空，主摄像机不为空
                    Vector3 mView = camera.WorldToViewportPoint(pileTransform.position);        // 获取 ViewportPoint 屏幕空间 
                    // The parent must carry a UIPanel, since panel is used without a check; a pile
                    // is recycled when the panel clips it or its viewport x falls outside 0..1,
                    // and at most one pile per interval.
                    if (!panel.IsVisible(pileTransform.position) || mView.x < 0 || mView.x > 1)
                    {
                        pile.Recycle();

                        Debuger.LogWarning("pile is move out of screen");
                    }
                }
            }
        }
    }


    // 检测子节点数目，依此判断移动速度
    public void checkChildCount()
    {
        int pileCount = transform.childCount;
        // Under 8 children the row steps every 1 s over 0.3 s, with 8 to 14 every 0.5 s over 0.2
        // s, and with 15 or more every 0.1 s over 0.1 s; the count includes inactive recycled
        // children.
        if (pileCount < 8)
        {
            autoInterval = 1f;
            _duration = 0.3f;
        }
        else if (pileCount >= 8 && pileCount < 15)
        {
            autoInterval = 0.5f;
            _duration = 0.2f;
        }
        else
        {
            autoInterval = 0.1f;
            _duration = 0.1f;
        }
    }


    /// <summary>
    /// Shortens the amount to its leading digits plus a Chinese unit suffix and appends "+" when
    /// the part below that unit is non-zero: 2500 gives 2千+, 30000 gives 3万 and 123456 gives 12万+.
    /// Amounts of 1E8 or more return an empty string.
    /// </summary>
    string pileNum(int num)
    {
        string result = string.Empty;
        string add = "+";
        if (num < 1E3)
        {
            result = num.ToString();
        }
        else if (num < 1E4)
        {
            result = num.ToString().Substring(0, 1) + "千";
            if (num % 1000 != 0)
            {
                result += add;
            }
        }
        else if (num < 1E5)
        {
            result = num.ToString().Substring(0, 1) + "万";
            if (num % 10000 != 0)
            {
                result += add;
            }
        }
        else if (num < 1E6)
        {
            result = num.ToString().Substring(0, 2) + "万";
            if (num % 10000 != 0)
            {
                result += add;
            }
        }
        else if (num < 1E7)
        {
            result = num.ToString().Substring(0, 1) + "百万";
            if (num % 1000000 != 0)
            {
                result += add;
            }
        }
        else if (num < 1E8)
        {
            result = num.ToString().Substring(0, 1) + "千万";
            if (num % 10000000 != 0)
            {
                result += add;
            }
        }

        return result;
    }

    //不同的碰撞盒，设置不同的背景
    string pileName(int num)
    {
        string result = "2";

        if (Global.mScene == 0)
        {
            if (num < 50)
            {
                result = "2";
            }
            else if (num < 100 && num >= 50)
            {
                result = "3";
            }
            else if (num < 500 && num >= 100)
            {
                result = "4";
            }
            else if (num < 1000 && num >= 500)
            {
                result = "5";
            }
            else if (num < 5000 && num >= 1000)
            {
                result = "6";
            }
            else if (num < 10000 && num >= 5000)
            {
                result = "7";
            }
            else if (num < 50000 && num >= 10000)
            {
                result = "8";
            }
            else if (num < 100000 && num >= 50000)
            {
                result = "9";
            }
            else if (num < 150000 && num >= 100000)
            {
                result = "10";
            }
            else if (num < 300000 && num >= 150000)
            {
                result = "11";
            }
            else if (num < 350000 && num >= 300000)
            {
                result = "12";
            }
            else if (num < 400000 && num >= 350000)
            {
                result = "13";
            }
            else if (num < 450000 && num >= 400000)
            {
                result = "14";
            }
            else if (num < 500000 && num >= 450000)
            {
                result = "15";
            }
        }
        else
        {
            int level = Global.mScene;
            // Other scenes scale every threshold by 10^(scene+1): with mScene 1, count is 100, so
            // 7000 falls in [5000, 10000) and yields "3".
            int count = (int)Mathf.Pow(10, level + 1);
            if (num < 50 * count)
            {
                result = "2";
            }
            else if (num < 100 * count && num >= 50 * count)
            {
                result = "3";
            }
            else if (num < 500 * count && num >= 100 * count)
            {
                result = "4";
            }
            else if (num < 1000 * count && num >= 500 * count)
            {
                result = "5";
            }
            else if (num < 5000 * count && num >= 1000 * count)
            {
                result = "6";
            }
            else if (num < 10000 * count && num >= 5000 * count)
            {
                result = "7";
            }
            else if (num < 15000 * count && num >= 10000 * count)
            {
                result = "8";
            }
            else if (num < 20000 * count && num >= 15000 * count)
            {
                result = "9";
            }
            else if (num < 25000 * count && num >= 20000 * count)
            {
                result = "10";
            }
            else if (num < 30000 * count && num >= 25000 * count)
            {
                result = "11";
            }
            else if (num < 35000 * count && num >= 30000 * count)
            {
                result = "12";
            }
            else if (num < 40000 * count && num >= 35000 * count)
            {
                result = "13";
            }
            else if (num < 45000 * count && num >= 40000 * count)
            {
                result = "14";
            }
            else if (num < 50000 * count && num >= 45000 * count)
            {
                result = "15";
            }
        }

        return result;
    }
}
