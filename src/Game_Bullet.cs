/*
 * Drives one pooled bullet from spawn to recycling. It listens for 2D trigger hits on a circle
 * collider spawned under the camera, decides by Type and fish state how the hit fish is treated,
 * shows net, extra and sound effects, records fish on its Server_Bullet, and returns itself and
 * its colliders to the pool. Init sets mCam, which SpawnCollider, AOE and the coordinate helpers
 * read. SpwanNet and ShootBreak end with the same steps: the OnDead callback, recycling the
 * bullet, and unhooking the listener from _collider. AOE adds a short-lived second collider that
 * gathers fish into sBullet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Crazy;
using System;
using Junfine.Debuger;

public class Game_Bullet : MonoBehaviour
{
    public enum AttackPart
    {
        NONE = 0,
        BODY = 1,
        BREAK = 2,
    }

    public Action OnDead;

    public int Type;

    public readonly float shootRadius = 2500f;
    /// <summary>
    /// Seconds the AOE collider stays before WaitRecycleCollider removes it.
    /// </summary>
    public readonly float stayTime = 0.1f;

    /// <summary>
    /// When Fixed is set, Init schedules recycling after mTime seconds whether or not anything is
    /// hit.
    /// </summary>
    public bool Fixed;
    public float mTime;
    public float mSpeed;
    public GameObject fishNet;
    public GameObject meshCollider;

    [HideInInspector]
    public GameObject _collider;                                    // SphereCollider
    [HideInInspector]
    public GameObject _specialCollider;                             // special bullet skill range collider

    [HideInInspector]
    public SphereCollider sphereCollider;
    [HideInInspector]
    public Camera mCam;

    public Server_Bullet sBullet;
    public BYMaster FishMaster;
    
    public AttackPart attackPart = AttackPart.BODY;

    GameObject crazyEffect;

    [HideInInspector]
    public string soundName;

    bool isHit;

    public int bulletID
    {
        get;
        set;
    }

    public Game_Fish Target
    {
        get;
        set;
    }

    public Game_Gun Gun
    {
        get;
        set;
    }

    protected void Awake()
    {
        // hide collider
        meshCollider = PoolDefine.getPrefab("CircleBulletCollider");
        // meshCollider is overwritten here with the pooled circle-collider prefab, replacing any
        // inspector value; the 3D sphere collider is switched off, and later code only reads its
        // center and radius.
        sphereCollider = GetComponent<SphereCollider>();
        if (sphereCollider != null)
        {
            sphereCollider.enabled = false;
        }
        crazyEffect = PoolDefine.getPrefab("kuangbaozha");
    }

    protected void Start()
    {

    }

    protected void OnDisable()
    {
    }

    protected void OnDestroy()
    {
    }

    public void Init()
    {
        // Resets per-shot state so a bullet reused from the pool starts with no target and no hit.
        Target = null;
        isHit = false;
        mCam = Camera.main;
        if (Fixed)
        {
            StartCoroutine(waitRecycle(mTime, gameObject));
        }
    }

    public IEnumerator waitRecycle(float time, GameObject go)
    {
        yield return new WaitForSeconds(time);

        OnRecycle();
    }

    public void OnRecycle()
    {
        if (OnDead != null)
        {
            OnDead();
        }
        gameObject.Recycle();
        // The activeSelf checks skip a collider that is already back in the pool; each listener is
        // detached and its field cleared, so a later reuse of that pooled object does not call
        // into this bullet.
        if (_collider != null && _collider.activeSelf)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
        if (_specialCollider != null && _specialCollider.activeSelf)
        {
            _specialCollider.Recycle();
            _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnSpecialTriggerEnter2DListener;
            _specialCollider = null;
        }
    }

    Vector3 WorldToUI(Vector3 _worldPoint)
    {
        // Projects a world point through the main camera to the screen, then back into the UI
        // camera's world space at depth 0.
        Vector3 point = mCam.WorldToScreenPoint(_worldPoint);
        point.z = 0;
        point = UICamera.mainCamera.ScreenToWorldPoint(point);
        return point;
    }

    public Vector3 WorldToPlane(Vector3 _worldPoint)
    {
        // Moves a point onto the main camera's near plane along its screen ray; AOE places its
        // collider at this projection.
        Vector3 point = mCam.WorldToScreenPoint(_worldPoint);
        point.z = mCam.nearClipPlane;
        point = mCam.ScreenToWorldPoint(point);
        return point;
    }

    public Vector3 SetPointzAsZero(Vector3 _worldPoint)
    {
        // Same projection, but at 10 units in front of the camera.
        Vector3 point = mCam.WorldToScreenPoint(_worldPoint);
        point.z = 10;
        point = mCam.ScreenToWorldPoint(point);
        return point;
    }

    // hide trigger & find nerby fishes
    void OnTriggerEnterListener(GameObject e, Collider other)
    {
        if (other.CompareTag("Fish"))
        {
            Game_Fish _fish = other.GetComponent<Game_Fish>();
            _fish.AniControl(false);
            sBullet.AddFish(_fish);
        }
    }

    public virtual void OnTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        // Only acts while Target is null.
        if (Target != null)
        {
            return;
        }
        if (other.CompareTag("Fish"))
        {
            Game_Fish _fish = other.GetComponent<Game_FishCollider>().gFish;
            if (_fish != null && _fish.gameObject.activeInHierarchy)
            {
                // A fish with fishId 54 whose isTriggerSkill is set never gets a net: a
                // bullet_normal_06 rebounds and shows its effect, and any other bullet ignores the
                // contact.
                if (_fish.fishId == 54 && _fish.isTriggerSkill)
                {
                    if (this is bullet_normal_06)
                    {
                        (this as bullet_normal_06).ReboundBullet(_fish);

                        (this as bullet_normal_06).ShowEffect(_fish);
                    }
                    
                    return;
                }

                // Type 9 goes to bullet_flash.HitedFish instead of a net.
                if (Type != 9)
                {
                    // if the fish is boss
                    if (_fish is Boss_dasheng)
                    {
                        var boss = _fish as Boss_dasheng;
                        // A Boss_dasheng only takes a break hit when its break state is OPEN and
                        // the collider touched is the one named BreakPoint; a hit anywhere else on
                        // it gets a normal net.
                        if (boss.BreakState == Boss_dasheng.SkillBreakState.OPEN && other.name == "BreakPoint")
                        {
                            OnShootBreak(boss);
                        }
                        else
                        {
                            SpwanNet(_fish);
                        }
                    }
                    else
                    {
                        SpwanNet(_fish);
                    }
                }
                else
                {
                    (this as bullet_flash).HitedFish(_fish);
                }
            }
        }
    }

    public void OnSpecialTriggerEnter2DListener(GameObject e, Collider2D other)
    {
        // Used by the AOE collider. For Type below 5, a cap from 1 to 3 is drawn anew on each
        // contact, so the number of fish added varies; from Type 5 up, every fish not yet listed
        // is added.
        if (other.CompareTag("Fish"))
        {
            Game_Fish _fish = other.GetComponent<Game_FishCollider>().gFish;

            // aoe tag || other tag
            if (Type < 5)
            {
                var shootCount = UnityEngine.Random.Range(1, 4);
                if (!sBullet.ShootedFishs.Contains(_fish.ID) && sBullet.ShootedFishs.Count < shootCount)
                {
                    _fish.AniControl(false);
                    sBullet.AddFish(_fish);
                }
            }
            else
            {
                if (!sBullet.ShootedFishs.Contains(_fish.ID))
                {
                    _fish.AniControl(false);
                    sBullet.AddFish(_fish);
                }
            }
        }
    }


    // clear aoe trigger
    public IEnumerator WaitRecycleCollider(GameObject go, float time)
    {

        // After the wait, counts a hit, fires OnDead, detaches and recycles the AOE collider, and
        // recycles the bullet itself only for Type below 5.
        yield return new WaitForSeconds(time);
        hit();
        if (OnDead != null)
        {
            OnDead();
        }
        go.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnSpecialTriggerEnter2DListener;
        go.Recycle();
        // Back in the pool, it may be another bullet's before this one recycles.
        _specialCollider = null;
        if (Type < 5)
        {
            gameObject.Recycle();//回收子弹
        }
    }

    public void OnShootBreak(Game_Fish fish)
    {
        Boss_dasheng boss = fish as Boss_dasheng;
        if (boss == null)
        {
            return;
        }

        // Sends the break request with the bullet's owner and id, and marks sBullet Deleted before
        // the local break effects run.
        boss.master.SendSkillBreak("is_break", sBullet.uid, sBullet.ID.ToString());

        sBullet.Deleted = true;

        ShootBreak(boss);
    }

    // show effect
    public void SpwanNet(Game_Fish gameFish)
    {
        // The net spawns at the sphere collider's center in world space, which differs from
        // transform.position when that center is offset.
        EffectMananger.SpwanEffect(fishNet, transform.TransformPoint(sphereCollider.center));

        // if boss tiger
        if (gameFish.fishId == 31)
        {
            (gameFish as Boss_dianman).HitEffect(transform.position);
        }

        if (sBullet.isCrazy)
        {
            EffectMananger.SpwanEffect(crazyEffect, transform.position);
        }

        HitSound();
        // hide fish
        if (gameFish.getAniActive())
        {
            gameFish.AniControl(false);

            // Type 10 and Types of 15 or more do not add the fish to sBullet or count a hit at
            // this point; they go on to their explode calls below.
            if (Type != 10 && Type < 15)
            {
                sBullet.AddFish(gameFish);

                hit();
            }
        }
        else
        {
            // A fish whose animation is already off is only logged, not added.
            Debuger.LogError(gameFish.gameObject.name + "=" + gameFish.ID);
        }

        // Type 10 goes to bullet_normal_05, Type 4 to bullet_normal_04, and Types 15 to 25 to
        // bullet_normal_06.
        if (Type == 10)
        {
            (this as bullet_normal_05).explode(gameFish);
        }
        else if (Type == 4)
        {
            (this as bullet_normal_04).explode(gameFish);
        }

        if(Type >= 15 && Type <=25)
        {
            (this as bullet_normal_06).explode(gameFish);
        }

        if (OnDead != null)
        {
            OnDead();
        }

        // Type 10 bullets are not recycled here, so they stay active after the hit.
        if (Type != 10)
        {
            gameObject.Recycle();//回收子弹
        }

        // Same collider cleanup as in OnRecycle.
        if (_collider != null && _collider.activeSelf)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }

    }

    /// <summary>
    /// Like SpwanNet, but it adds nothing to sBullet and runs no Type-specific explode; only Type
    /// 10 skips the hit count and the recycle.
    /// </summary>
    public void ShootBreak(Game_Fish gameFish)
    {
        EffectMananger.SpwanEffect(fishNet, transform.TransformPoint(sphereCollider.center));

        if (sBullet.isCrazy)
        {
            EffectMananger.SpwanEffect(crazyEffect, transform.position);
           
        }

        HitSound();

        if (gameFish.getAniActive())
        {
            gameFish.AniControl(false);
            if (Type != 10)
            {
                hit();
            }
        }
        else
        {
            Debuger.LogError(gameFish.gameObject.name + "=" + gameFish.ID);
        }

        if (OnDead != null)
        {
            OnDead();
        }

        if (Type != 10)
        {
            gameObject.Recycle();//回收子弹
        }

        if (_collider != null && _collider.activeSelf)
        {
            _collider.Recycle();
            _collider.GetComponent<Game_TriggerCollider>().TriggerEnter -= OnTriggerEnter2DListener;
            _collider = null;
        }
    }

    public void HitSound()
    {
        AudioHelper.getInstance().PlayEffectSound(soundName, false, 1);
    }

    public void SpawnCollider()
    {
        this._collider = ObjectPool.Spawn(meshCollider, mCam.transform);
        var cirCollider = _collider.GetComponent<CircleCollider2D>();
        // Scales the 3D sphere radius by the near-plane distance over the bullet's z distance from
        // the camera: radius 1, near plane 0.3 and a bullet 10 units ahead give 0.03.
        cirCollider.radius = sphereCollider.radius * (mCam.nearClipPlane / (transform.position.z - mCam.transform.position.z));
        // The collider starts parked at y 2000.
        _collider.transform.position = new Vector3(0, 2000, 0);
        _collider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnTriggerEnter2DListener;
    }

    public void hit()
    {
        // Only the local player's bullets and NPC bullets report a hit to the fishing master.
        if (ZentezaUser.Instance.uid.Equals(sBullet.uid) || sBullet.Npc)
        {
            sBullet.fishingMaster.Hit();
        }
    }

    public void AOE()
    {
        // createPoint
        var worldPoint = WorldToPlane(transform.TransformPoint(sphereCollider.center));

        // Spawns a radius-0.03 collider at the bullet's projected point on the near plane, named
        // with the bullet id and given the bullet's tag, then schedules its removal after
        // stayTime.
        _specialCollider = ObjectPool.Spawn(meshCollider, mCam.transform);
        _specialCollider.transform.position = worldPoint;
        _specialCollider.name = bulletID.ToString();
        _specialCollider.tag = this.tag;
        _specialCollider.GetComponent<CircleCollider2D>().radius = 0.03f;
        _specialCollider.GetComponent<Game_TriggerCollider>().TriggerEnter += OnSpecialTriggerEnter2DListener;

        StartCoroutine(WaitRecycleCollider(_specialCollider, stayTime));
    }

}
