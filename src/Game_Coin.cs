/*
 * Animates one pooled coin from where it spawns to a coin pool UI target. Init scales the coin up
 * over 0.5 seconds and tweens it 110 units upward; when that tween ends, a one-shot callback runs
 * PunchFinished, which shrinks the coin back and starts CoinBezier to move it along a Bezier2
 * curve from its position through controlPoint to coinPool. At the end of the curve, coins owned
 * by the local user pulse the pool and play a particle effect, and PathFinished returns the coin
 * to the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Game_Coin : MonoBehaviour
{
    public Bezier2 mBezier2;
    public float mSpeed;

    string uid;
    Transform coinPool;

    TweenScale selfTweenS;
    TweenScale tweenS;
    TweenPosition tweenP;
    UISpriteAnimation spriteAni;
    Vector3 baseScale;

    ParticleSystem ps_slow;
    ParticleSystem ps_quick;
    bool lastOne;
    bool startBezier;
    float mBezierTime;

    public void LoadInfo(Transform toPos, float size)
    {

    }

    public void Init(Transform toPos, float size, Vector3 nearestPos, Vector3 controlPoint)
    {
        if (spriteAni == null)
        {
            spriteAni = this.transform.GetComponentInChildren<UISpriteAnimation>();
        }

        // set sprite animation
        spriteAni.ResetToBeginning();

        //assign scale
        if (tweenS == null)
        {
            tweenS = GetComponent<TweenScale>();
        }

        // fix初始化Bug
        baseScale = Vector3.one;
        // Resetting before from and to are set makes a pooled coin replay from zero scale instead
        // of from its last state.
        tweenS.ResetToBeginning();
        tweenS.from = Vector3.zero;

        // 设置金币size by coin_sp
        tweenS.to = baseScale * size;
        tweenS.duration = 0.5f;
        tweenS.PlayForward();
        coinPool = toPos;

        if (tweenP == null)
        {
            tweenP = GetComponent<TweenPosition>();
        }

        // 添加动画结束监听 go beizar heal path
        var eventDelegate = new EventDelegate(delegate()
        {
            PunchFinished(nearestPos, controlPoint);
        });

        // oneShot removes the delegate after it fires, so repeated Init calls on a reused coin do
        // not pile up PunchFinished callbacks.
        eventDelegate.oneShot = true;

        tweenP.onFinished.Add(eventDelegate);

        var position = this.transform.localPosition;

        // 记录初始位置
        tweenP.from = position;

        // The rise is in local units: a coin at local y 40 tweens to y 150.
        position.y += 110;

        // 转换后的相对coinPool位置
        tweenP.to = position;

        // start tweening
        tweenP.PlayForward();
    }

    void PathFinished()
    {
        // Clears lastOne so a reused coin does not inherit it.
        lastOne = false;
        tweenP.ResetToBeginning();
        gameObject.Recycle();
    }

    void PunchFinished(Vector3 nearestPos, Vector3 controlPoint)
    {
        // This duration matches the flight, since CoinBezier advances t by deltaTime * mSpeed:
        // mSpeed 2 gives a half-second flight and a half-second shrink.
        float duration = 1f / mSpeed;
        tweenS.from = baseScale;
        tweenS.duration = duration;
        tweenS.PlayReverse();
        nearestPos.z = 0;

        Vector3 pos = new Vector3(controlPoint.x, controlPoint.y, transform.position.z);
        // 创建3阶贝济尔曲线, 脚本中的位置为相对位置
        mBezier2 = new Bezier2(transform.position, pos, coinPool.position);


        StartCoroutine(CoinBezier());


        AudioHelper.getInstance().PlayEffectSound("coinGet", true, 1f);
    }

    void Update()
    {
        if (!startBezier)
        {
            return;
        }
        Vector3 pos = mBezier2.GetPointAtTime(mBezierTime);

        transform.position = pos;

        mBezierTime += Time.deltaTime * mSpeed;
        if (mBezierTime > 1)
        {
            mBezierTime = 0;
            startBezier = false;
            PathFinished();
        }

    }

    IEnumerator CoinBezier()
    {
        float mBezierTime = 0;

        // Each pass waits for the end of the frame, so t grows by one frame's scaled delta per
        // frame until it passes 1.
        while (true)
        {
            Vector3 pos = mBezier2.GetPointAtTime(mBezierTime);
            transform.position = pos;

            mBezierTime += Time.deltaTime * mSpeed;
            if (mBezierTime > 1)
            {
                mBezierTime = 0;

                // Only coins tagged through SetUid with the local user's uid pulse the pool and
                // play particles; lastOne picks the jinbibao effect, and every other coin uses
                // jinbibao2.
                if (ZentezaUser.Instance.uid.Equals(uid))
                {
                    if (selfTweenS == null)
                    {
                        selfTweenS = coinPool.GetComponent<TweenScale>();
                    }
                    selfTweenS.ResetToBeginning();
                    selfTweenS.PlayForward();

                    if (lastOne)
                    {
                        if (ps_slow == null)
                        {
                            ps_slow = coinPool.Find("jinbibao").GetComponent<ParticleSystem>();
                        }

                        // The particle object is activated if hidden and started only when not
                        // already playing, so coins arriving close together do not restart it.
                        if (!ps_slow.gameObject.activeSelf)
                        {
                            ps_slow.gameObject.SetActive(true);
                        }
                        if (!ps_slow.isPlaying)
                        {
                            ps_slow.Play();
                        }
                    }
                    else
                    {
                        if (ps_quick == null)
                        {
                            ps_quick = coinPool.Find("jinbibao2").GetComponent<ParticleSystem>();
                        }

                        if (!ps_quick.gameObject.activeSelf)
                        {
                            ps_quick.gameObject.SetActive(true);
                        }
                        if (!ps_quick.isPlaying)
                        {
                            ps_quick.Play();
                        }
                    }
                }

                PathFinished();

                yield break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void SetUid(string _uid)
    {
        this.uid = _uid;
    }

    public void SetLastOne()
    {
        // Marks this coin so its arrival plays the other particle effect; PathFinished clears the
        // mark.
        this.lastOne = true;
    }
}
