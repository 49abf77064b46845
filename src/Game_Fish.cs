using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fish on the table. It swims where its path's cutscene moves it; when caught it stops, plays
/// its death for a second and is destroyed, telling OnDead first.
/// </summary>
public class Game_Fish : MonoBehaviour
{
    public enum FishType
    {
        Normal,
        Big,
        King
    }

    private const float DeadDuration = 1f;
    private const float HitPause = 0.2f;

    public int ID;
    public int fishId;
    public FishType fishType = FishType.Normal;
    public bool isTriggerSkill;
    public Action OnDead;

    private bool killed;
    private bool aniActive = true;

    public bool IsKilled
    {
        get { return killed; }
    }

    /// <summary>Where bullets aim: the fish's position.</summary>
    public virtual Vector3 GetFishPos()
    {
        return transform.position;
    }

    /// <summary>The boss's weak point; the fish's position for other fish.</summary>
    public virtual Vector3 GetBreakPoint()
    {
        return GetFishPos();
    }

    /// <summary>Whether the fish is within the middle width by height share of the main camera's view.</summary>
    public bool isViewInCam(float width = 1f, float height = 1f)
    {
        Vector3 view = Camera.main.WorldToViewportPoint(GetFishPos());
        return view.z > 0 && Mathf.Abs(view.x - 0.5f) <= width * 0.5f && Mathf.Abs(view.y - 0.5f) <= height * 0.5f;
    }

    /// <summary>
    /// Turns the fish's swimming animation on or off. A hit turns it off for a moment: it comes
    /// back on after HitPause seconds unless the fish is caught by then.
    /// </summary>
    public void AniControl(bool active)
    {
        aniActive = active;
        foreach (Animator animator in GetComponentsInChildren<Animator>())
        {
            animator.enabled = active;
        }
        CancelInvoke("AniResume");
        if (!active && !killed)
        {
            Invoke("AniResume", HitPause);
        }
    }

    private void AniResume()
    {
        if (!killed)
        {
            AniControl(true);
        }
    }

    public bool getAniActive()
    {
        return aniActive;
    }

    public void specialSound(string soundName)
    {
        AudioHelper.getInstance().PlayEffectSound(soundName);
    }

    /// <summary>The fish is caught: it stops, tells OnDead, and is destroyed after its death.</summary>
    public virtual void FishDead()
    {
        if (killed)
        {
            return;
        }
        killed = true;
        AniControl(false);
        Cutscene cutscene = GetComponentInParent<Cutscene>();
        if (cutscene != null)
        {
            cutscene.Stop();
        }
        if (OnDead != null)
        {
            OnDead();
        }
        Destroy(gameObject, DeadDuration);
    }

    /// <summary>Takes the fish off the table at once (its path ended), telling OnDead first.</summary>
    public void DestroyObject(GameObject go)
    {
        if (!killed)
        {
            killed = true;
            if (OnDead != null)
            {
                OnDead();
            }
        }
        Destroy(go);
    }

    /// <summary>
    /// A bomb fish's blast: the fish in view within the radius. Only the shooter's client, or a
    /// master that controls the simulated players, picks them and reports the hit.
    /// </summary>
    protected List<Game_Fish> ExplodeNear(string uid, BYMaster by, float radius)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid) && !by.NpcControl)
        {
            return null;
        }
        List<Game_Fish> fish = new List<Game_Fish>();
        foreach (Game_Fish other in by.FishList)
        {
            if (other != this && other.isViewInCam() && Vector3.Distance(other.GetFishPos(), GetFishPos()) <= radius)
            {
                fish.Add(other);
            }
        }
        by.SendHitBomb(uid, name, fish);
        return fish;
    }
}

/// <summary>A collider of a fish, pointing at its fish.</summary>
public class Game_FishCollider : MonoBehaviour
{
    public Game_Fish gFish;
}

/// <summary>A net or score pop-up that goes back to the pool after mTime seconds.</summary>
public class Game_FishNet : MonoBehaviour
{
    public float mTime = 1f;

    void Update()
    {
        mTime -= Time.deltaTime;
        if (mTime <= 0)
        {
            enabled = false;
            gameObject.Recycle();
        }
    }
}

/// <summary>Swims its fish with a random offset into the animation it sits on, so a school does not move in step.</summary>
public class FishOffsetAnim : MonoBehaviour
{
    public float offset;

    // At Start, which a component disabled as soon as it is made (BYMaster, effects off) never reaches.
    void Start()
    {
        offset = UnityEngine.Random.value;
        Animation anim = GetComponent<Animation>();
        anim[anim.clip.name].normalizedTime = offset;
        Debug.Log(name + ": swims from " + offset.ToString("0.00") + " into " + anim.clip.name);
    }
}

/// <summary>The blast of a bomb fish: a flash from it to each fish it takes, and a net on each.</summary>
public class Fish_Special : MonoBehaviour
{
    public void Flash_Ani(List<Game_Fish> list, float time, string flashName, string netName)
    {
        GameObject flash = PoolDefine.getPrefab(flashName);
        GameObject net = PoolDefine.getPrefab(netName);
        foreach (Game_Fish fish in list)
        {
            if (flash != null)
            {
                GameObject line = EffectMananger.SpwanEffect(flash, transform.position);
                line.transform.LookAt(fish.GetFishPos());
            }
            if (net != null)
            {
                EffectMananger.SpwanEffect(net, fish.GetFishPos());
            }
        }
        StartCoroutine(Recycle(time));
    }

    private IEnumerator Recycle(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.Recycle();
    }
}
