using UnityEngine;

/// <summary>
/// A flying bullet: it flies along its up direction at mSpeed, turns towards its Target when it
/// has one and nets it on arrival, bounces off the edges of the view when Rebound is set, and
/// carries its 2D trigger along on the camera's near plane.
/// </summary>
public class bullet_normal : Game_Bullet
{
    public bool Rebound = true;
    [HideInInspector]
    public bool LEFT;
    [HideInInspector]
    public bool TOP;

    public virtual void OnEnable()
    {
        Init();
        // The direction the bullet leaves in decides which edges it bounces from first.
        LEFT = transform.up.x < 0;
        TOP = transform.up.y > 0;
        if (sphereCollider != null && meshCollider != null)
        {
            SpawnCollider();
        }
    }

    public virtual void Update()
    {
        Vector3 toPos = mCam.WorldToViewportPoint(transform.position);
        if (Rebound)
        {
            if ((toPos.x > 1 && !LEFT) || (toPos.x < 0 && LEFT))
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward);
                LEFT = !LEFT;
                Target = null;
            }
            else if ((toPos.y > 1 && TOP) || (toPos.y < 0 && !TOP))
            {
                transform.eulerAngles = Vector3.Reflect(transform.eulerAngles, Vector3.forward) + new Vector3(0, 0, -180);
                TOP = !TOP;
                Target = null;
            }
        }
        if (Target != null && !Target.IsKilled)
        {
            UpdateRotate();
        }
        else
        {
            Target = null;
        }
        UpdatePosition();
        if (Target != null)
        {
            Vector2 dir = (Vector2)mCam.WorldToScreenPoint(AimPoint()) - (Vector2)mCam.WorldToScreenPoint(transform.position);
            if (dir.sqrMagnitude < shootRadius)
            {
                // A shot at a king's open weak point breaks its skill, as the tracking shell's does.
                Boss_dasheng boss = Target as Boss_dasheng;
                if (boss != null && boss.BreakState == Boss_dasheng.SkillBreakState.OPEN && attackPart == AttackPart.BREAK)
                {
                    OnShootBreak(boss);
                }
                else
                {
                    SpwanNet(Target);
                }
            }
        }
    }

    /// <summary>Where it flies: the weak point of the king it is shot at (BREAK), else its target.</summary>
    Vector3 AimPoint()
    {
        return attackPart == AttackPart.BREAK ? Target.GetBreakPoint() : Target.GetFishPos();
    }

    /// <summary>Turns the bullet to fly at its target.</summary>
    public virtual void UpdateRotate()
    {
        Vector2 dir = (Vector2)mCam.WorldToScreenPoint(AimPoint()) - (Vector2)mCam.WorldToScreenPoint(transform.position);
        float angle = Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
        transform.eulerAngles = new Vector3(0, 0, angle);
    }

    public void UpdatePosition()
    {
        transform.position += transform.up * mSpeed * Time.deltaTime;
        if (_collider != null)
        {
            _collider.transform.position = WorldToPlane(transform.position);
        }
    }

    /// <summary>Bounces the bullet back off the fish it met.</summary>
    public void ReboundBullet(Game_Fish fish)
    {
        Vector3 away = transform.position - fish.GetFishPos();
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(-away.x, away.y) * Mathf.Rad2Deg);
        LEFT = transform.up.x < 0;
        TOP = transform.up.y > 0;
        Target = null;
    }

    /// <summary>A flash where the bullet meets the fish.</summary>
    public void ShowEffect(Game_Fish fish)
    {
        if (fishNet != null)
        {
            EffectMananger.SpwanEffect(fishNet, fish.GetFishPos());
        }
    }
}

/// <summary>The shell of gun 4: it nets the fish it hits and the fish around it.</summary>
public class bullet_normal_04 : bullet_normal
{
    public float range = 2f;

    public void explode(Game_Fish gameFish)
    {
        foreach (Game_Fish fish in FishMaster.FishList)
        {
            if (fish != gameFish && !sBullet.ShootedFishs.Contains(fish.ID)
                && Vector3.Distance(fish.GetFishPos(), gameFish.GetFishPos()) <= range)
            {
                sBullet.AddFish(fish);
            }
        }
    }
}

/// <summary>The lightning of gun 9: it goes through the fish it meets, taking each.</summary>
public class bullet_flash : bullet_normal
{
    public void HitedFish(Game_Fish fish)
    {
        if (!sBullet.ShootedFishs.Contains(fish.ID))
        {
            fish.AniControl(false);
            sBullet.AddFish(fish);
            ShowEffect(fish);
        }
    }
}

/// <summary>The gas of gun 7: where it stops it spreads, taking the fish it touches.</summary>
public class bullet_gas : bullet_normal
{
    public void CircleMode()
    {
        AOE();
    }
}

/// <summary>The magic of gun 6: where it stops it opens a circle, taking the fish it touches.</summary>
public class bullet_magic : bullet_normal
{
    public void CircleMode()
    {
        AOE();
    }
}

/// <summary>A missile: it starts flying at its target and nets it on arrival.</summary>
public class bullet_missile : bullet_normal
{
    public void OnStart()
    {
        Rebound = false;
        if (Target != null)
        {
            UpdateRotate();
        }
    }
}
