/*
 * Runs one seat's cannon in the fishing scene. It builds gun instances from weapon definitions,
 * turns them toward the pointer, a locked fish or a point sent by the server, spawns bullets and
 * fire effects, and reports shots through mFishing. Update hands each frame to one of three paths:
 * the local player logic, a server-driven aim for remote seats, or the NPC logic. These paths end
 * in FireBullet whenever a shot is due. Frenzy mode is driven by gun.crazy_energy: once it reaches
 * 1 FireBullet asks the server for it, startCarzy starts the gun's crazy behaviour, and
 * waitCarzyEnd drains the energy and then puts the normal gun back. Init must run first, because
 * it creates Guns and caches the cameras and the frenzy cannon parts; SetInfo then chooses the
 * seat's gun.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;

public class Game_Gun : MonoBehaviour
{
    /// <summary>
    /// Scene controller used for the fish list, the bullet registry, prop counts, unit money and
    /// every fire, lock and frenzy message this cannon sends.
    /// </summary>
    public BYMaster mFishing;
    /// <summary>
    /// A non-null self marks the seat driven by local input. Without it, PlayerUpdate only follows
    /// server lock data, FiredBullets charges no coin, and nothing is sent by SendFire.
    /// </summary>
    public Self self;
    public Player player;
    /// <summary>
    /// Built guns keyed by gun index. ChangeGun reuses an entry so a prefab is instantiated once
    /// per index, and Reset destroys the instances and empties the map.
    /// </summary>
    public Dictionary<int, Gun> Guns;
    private Camera uiCamera;
    private Camera worldCamera;
    /// <summary>
    /// Its fillAmount mirrors gun.crazy_energy through SetCrazyEnergy, so the energy is kept as a
    /// fraction where 1 means full.
    /// </summary>
    public UISprite crazyAni;

    //疯狂残量效果
    public GameObject kCrazyEffect;
    /// <summary>
    /// While true, ChangeGun and changeCrazyEnergy do nothing, and shots use the crazy bullet, hit
    /// and blast prefabs. waitCarzyEnd clears it when the energy runs out.
    /// </summary>
    public bool isCrazy = false;
    /// <summary>
    /// Realtime of the last shot. FireBullet measures the interval from it, and AniNormal uses it
    /// to choose the animation phase of gun 8.
    /// </summary>
    float mTime;
    /// <summary>
    /// Particle system taken from the first fire effect spawned. Later replays reuse this cached
    /// reference.
    /// </summary>
    private ParticleSystem _effect;

    [Serializable]
    public class Gun
    {
        public string name;
        public int index;
        public GameObject instance;
        public GameObject bullet;
        public GameObject crazy_bullet;
        public GameObject fireEffect;
        public GameObject crazy_fireEffect;
        public GameObject hit;
        public GameObject crazy_hit;
        public Animation gunAnim;
        public Transform firePoint;
        public Transform fireEffectPoint;
        /// <summary>
        /// Fraction of the frenzy bar, from 0 to 1. A value of 1 or more makes FireBullet request
        /// frenzy, and waitCarzyEnd drains it back below 0.
        /// </summary>
        public float crazy_energy = 0;  //疯狂能量
        public float intervalTime;      //开火间隔
        /// <summary>
        /// Base interval. Acceleration, skill speed changes and the end of frenzy all derive
        /// intervalTime from this value again.
        /// </summary>
        public float originalIntervalTime;
        public float speed;
        public float originalSpeed;
        public string fireAudio;
        public string hitAudio;
        /// <summary>
        /// Crystal count that getGun reads from mFishing.propMap. Only indexes 5 to 9 read a
        /// non-zero entry.
        /// </summary>
        public int crytalNum;
        /// <summary>
        /// Chooses the frenzy behaviour. Mode 1 fires paired missiles at the base interval, mode 2
        /// launches six piranha bullets, and mode 3 sends a zhuanpan launcher to a point on screen.
        /// </summary>
        public int crazyMode;
    }
    /// <summary>
    /// Last bullet spawned. NormalBullets or CrazyBullets sets it, and the caller then fills in its
    /// id, target and speed. ModeControl steers it, so spawning must come before configuring.
    /// </summary>
    private Game_Bullet _bullet;
    /// <summary>
    /// Assist skill 0. While on, intervalTime is 0.75 times the original, so a 0.2 s gun fires
    /// every 0.15 s.
    /// </summary>
    private bool _bulletAcceleration = false;
    private float _lastSpeed;
    /// <summary>
    /// Continuous fire. When on, PlayerUpdate calls FireBullet every frame without input, and the
    /// interval check still limits the rate.
    /// </summary>
    private bool _dartle = false;
    /// <summary>
    /// The three tracking flags are kept exclusive by trackBigFish, trackFishKing and
    /// trackLockFish. Each of them turns the other two off when it is enabled.
    /// </summary>
    public bool _trackBigFish = false;
    public bool _trackFishKing = false;         // 追踪鱼王
    public bool _trackLockFish = false;         // 追踪指定鱼
    public int _trackLockID = 0;                // 当前追踪鱼ID
    /// <summary>
    /// Fish kind ids, compared with Game_Fish.fishId. PlayerUpdate tries them in order whenever the
    /// target is lost.
    /// </summary>
    public List<int> _trackLockIDs = null;      // 追踪鱼的ID
    /// <summary>
    /// Fish picked by an AutoLockFish variant. PlayerUpdate promotes it to currentFish on its next
    /// run and then clears it.
    /// </summary>
    private Game_Fish autoLockFish = null;
    /// <summary>
    /// Fish type used when big-fish or king tracking re-locks after a loss.
    /// </summary>
    private Game_Fish.FishType gFishType = Game_Fish.FishType.Normal;
    private UI_Match uiMatch;
    /// <summary>
    /// Current target. When it is null, aiming follows the pointer and shots are sent with fish id
    /// 0.
    /// </summary>
    private Game_Fish currentFish = null;
    private Animation crazyGunAni;
    private Animation crazyMissileAni1;
    private Animation crazyMissileAni2;
    private Transform crazyFirePoint;
    private Transform crazyBlastPoint;
    private Transform crazyMissilePoint1;
    private Transform crazyMissilePoint2;
    private bool isCutWave = false;
    private bool isPauseFire = false;

    private bool _Npc = false;
    /// <summary>
    /// True only when the seat is flagged as an NPC and mFishing.NpcControl allows it. An NPC seat
    /// without control takes the reduced branch in Update instead of NpcUpdate.
    /// </summary>
    public bool Npc
    {
        get { return _Npc && mFishing.NpcControl; }
        set { _Npc = value; }
    }
    public string Uid { get; set; }

    public GameObject coinEnd;
    [HideInInspector]
    public Gun gun;                          //当前选中枪
    private GameObject missileBulletPrefab;
    private GameObject missileHitPrefab;
    /// <summary>
    /// Copied into every Server_Bullet by sBullet, as are Crazyid and Uid.
    /// </summary>
    public string Multiple { get; set; }     //几倍场
    public string Crazyid { get; set; }

    /// <summary>
    /// Realtime of the last missile pair in crazyAttack, which spaces the pairs at least 0.25 s
    /// apart.
    /// </summary>
    private float crazyTime;
    /// <summary>
    /// Screen position of the cannon, measured through the UI camera. AutoAim, npcAutoAim and
    /// AutoAimFromServer refresh it before measuring an aim offset.
    /// </summary>
    public Vector3 ScreenPos { get; set; }   //枪台的屏幕位置
    private GameObject zhuanpan;
    private GameObject piranha;
    /// <summary>
    /// Number of frenzy requests sent since the last reset. FireBullet holds its shots for the
    /// first nine requests and fires normally from the tenth on.
    /// </summary>
    private int requestCrazyCount = 0;
    [HideInInspector]
    public List<Game_Fish> piranhaAttackList;//小飞机攻击列表
    //小飞机转圈的参数
    private int direction = 0;                  //翻转方向
    /// <summary>
    /// Makes the 50/50 choice between break point and body happen once per open break window of the
    /// boss, instead of every frame.
    /// </summary>
    private bool haveLockBreak = false;      //是否锁定到破绽点
    private Game_Bullet.AttackPart attackPart = Game_Bullet.AttackPart.NONE;
    private bool isSkill3Attack = false;
    /// <summary>
    /// Sweep accumulator for skill 3. AutoRotate grows it by rotateSpeed per second and folds it
    /// into the min..max range.
    /// </summary>
    private float Angle;
    private Game_Fish lockedFish = null;

    /// <summary>
    /// Gun indexes 5 to 9 are special. The flag is passed to hasEnoughCoin, skips the client-side
    /// coin charge in FiredBullets, and selects the crystal display.
    /// </summary>
    public bool isSpecial
    {
        get
        {
            if (gun.index > 4 && gun.index < 10)  //5,6,7,8,9
            {
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// Last angle written to the transform. Aim methods compare against it to skip writing an
    /// unchanged rotation.
    /// </summary>
    private float _cannonAngle = 0;

    /// <summary>
    /// Counted only for FKBY_Game. Up to the tenth failed shot a short message is shown, and after
    /// that an exit prompt.
    /// </summary>
    private int promptCount = 0;            //余额不足提示次数
    /// <summary>
    /// Fish instance ID sent by the server for a remote shot. Zero means no lock, and
    /// AutoAimFromServer resets it to zero once that fish can no longer be found.
    /// </summary>
    private int lockFishID = 0;            //当前锁定鱼的ID

    /// <summary>
    /// Set while a skill has overridden interval and speed through ChangeSpeed(float, float). While
    /// it is set, ChangeSpeed(bool) refuses to change anything.
    /// </summary>
    private bool isSkillTime = false;
#region Npc属性
    //上次机器人锁定鱼的鱼种
    private int lastIndex = 0;
    private Game_Fish.FishType lastLockType = Game_Fish.FishType.Normal;

    /// <summary>
    /// While true, Update hides the indicator and skips all aiming and firing for this seat.
    /// </summary>
    public bool IsCutWave
    {
        get
        {
            return isCutWave;
        }

        set
        {
            isCutWave = value;
        }
    }

    /// <summary>
    /// While true, Update clears the front-sight line and skips aiming and firing. The animation
    /// still updates.
    /// </summary>
    public bool IsPauseFire
    {
        get
        {
            return isPauseFire;
        }

        set
        {
            if (isPauseFire == value)
            {
                return;
            }

            isPauseFire = value;
        }
    }
#endregion
    /// <summary>
    /// Sweep defaults for skill 3, which Skill3Attack overwrites. waitTimeRange is the upper bound
    /// of the random pause an NPC takes between targets.
    /// </summary>
    private float rotateSpeed = 30f;
    private float maxRotation = 45f;
    private float minRotation = -45f;
    private float waitTimeRange = 5f;
    Boss_dasheng.SkillBreakState lastState = Boss_dasheng.SkillBreakState.OPEN;
    Boss_dasheng.SkillBreakState curState = Boss_dasheng.SkillBreakState.OPEN;
    // Use this for initialization
    void Awake()
    {
    }

    /// <summary>
    /// Seats shown upside down have a y scale of -1. Their bullets and fans are mirrored through
    /// direction.
    /// </summary>
    void Start()
    {
        if (player.transform.localScale.y == -1f)
        {
            direction = 1;
        }
    }

    /// <summary>
    /// Creates a new Guns map holding only the requested gun. If getGun finds no definition, Init
    /// returns before the cameras, screen position and frenzy parts are cached.
    /// </summary>
    public void Init(int id)
    {
        Guns = new Dictionary<int, Gun>();
        gun = getGun(id);
        if (gun == null)
        {
            return;
        }
        Guns.Add(id, gun);

        uiMatch = Singleton<UI_Match>.Instance;
        uiCamera = UICamera.mainCamera;
        worldCamera = Camera.main;

        //枪台的固定位置屏幕坐标
        ScreenPos = uiCamera.WorldToScreenPoint(transform.position);

        // The frenzy cannon's child Animations are taken by position: the gun first, then missile
        // 1, then missile 2. Changing the prefab's hierarchy order would break this. Inactive ones
        // count too, as a re-enter initialises the seats it has just hidden.
        Animation[] crazyAnims = transform.Find("kuan bao pao").GetComponentsInChildren<Animation>(true);
        crazyGunAni = crazyAnims[0];
        crazyMissileAni1 = crazyAnims[1];
        crazyMissileAni2 = crazyAnims[2];
        crazyFirePoint = transform.Find("kuan bao pao/FirePoint");
        crazyBlastPoint = transform.Find("kuan bao pao/FireEffectPoint");
        crazyMissilePoint1 = transform.Find("kuan bao pao/missilePoint1");
        crazyMissilePoint2 = transform.Find("kuan bao pao/missilePoint2");

        // Shared prefabs for frenzy missiles, their hits, the zhuanpan launcher and piranha
        // bullets, fetched once from the pool definitions.
        missileBulletPrefab = PoolDefine.getPrefab("missile_bullet");
        missileHitPrefab = PoolDefine.getPrefab("missile_hit");
        zhuanpan = PoolDefine.getPrefab("crazy_zhuanpan");

        crazyGunScale = crazyGunAni.transform.localScale;
        piranha = PoolDefine.getPrefab("piranha_bullet");
    }
    public void Reset()
    {
        if (Guns != null && Guns.Count > 0)
        {
            foreach (Gun item in Guns.Values)
            {
                if (item.instance == null)
                {
                    continue;
                }

                Destroy(item.instance);
            }

            Guns.Clear();
        }

        if (gun != null && gun.instance != null)
        {
            Destroy(gun.instance);
        }

        gun = null;
    }
    /// <summary>
    /// For DNTG_Game the incoming cannonType is bucketed before mapping. For example, 17 falls in
    /// 16..20, so gunTypeBig becomes 1, and Player.GetCannonTypeByMultiple turns (1, 17) into a gun
    /// index. A value above 25 keeps the previous gunTypeBig.
    /// </summary>
    public void SetInfo(bool npc, string uid, int cannonType)
    {
        Npc = npc;
        Uid = uid;
        requestCrazyCount = 0;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            if (cannonType < 11)
            {
                gunTypeBig = -1;
            }
            else if (cannonType >= 11 && cannonType <= 15)
            {
                gunTypeBig = 0;
            }
            else if (cannonType >= 16 && cannonType <= 20)
            {
                gunTypeBig = 1;
            }
            else if (cannonType >= 21 && cannonType <= 25)
            {
                gunTypeBig = 2;
            }
            cannonType = Player.GetCannonTypeByMultiple(gunTypeBig, cannonType);
        }
        // Zero means no gun change. SetNpcInfo runs after ChangeGun, so the NPC interval lands on
        // the gun that was just chosen.
        if (cannonType != 0)
        {
            ChangeGun(cannonType);
        }

        if (npc)
        {
            SetNpcInfo();
        }
    }

    //从转盘初始化枪
    private void crazyZhuanpan(Vector3 toPos)
    {
        launcher = zhuanpan.Spawn(transform.position);
        launcher.transform.DOMove(toPos, 1).SetSpeedBased().OnComplete(        
            () => {                
                launcher.GetComponent<crazy_launcher>().OnStart(this);                
            }
            );
    }

    /// <summary>
    /// Affects the local seat only. Mode 3 frenzy shows the zhuanpan cursor at its native size.
    /// Otherwise the default sight at 80x80 comes back, but only if the zhuanpan sprite is the one
    /// showing.
    /// </summary>
    private void changeSight(bool crazy = false)
    {
        if (self)
        {
            UISprite _sprite = uiMatch.mouseSight.GetComponent<UISprite>();
            if (crazy && gun.crazyMode == 3)
            {
                _sprite.spriteName = "ui_zhuanpan";
                _sprite.MakePixelPerfect();
            }
            else
            {
                if (_sprite.spriteName.Equals("ui_zhuanpan"))
                {
                    _sprite.spriteName = "mouseSight";
                    _sprite.width = 80;
                    _sprite.height = 80;
                }
            }
        }
    }

    /// <summary>
    /// The duration is handled by waitCarzyEnd, not here. Mode 1 drops any acceleration back to the
    /// base interval.
    /// </summary>
    private void StartCrazyMode(float duartion)
    {
        if (gun.crazyMode == 1)
        {
            gun.intervalTime = gun.originalIntervalTime;
        }
        else if (gun.crazyMode == 2)
        {
            piranhaAttackList = new List<Game_Fish>();
            StartCoroutine("_crazyMode2");
        }
        else if (gun.crazyMode == 3)
        {
            if (self)
            {
                // The local seat aims the launcher at the mouse. An NPC picks a random viewport
                // point within x 0.1..0.9 and y 0.2..0.9. Both send the viewport point, which
                // other clients rebuild in FiredBulletFromServer when the index is -1.
                changeSight(false);
                Vector2 moverPos = Input.mousePosition;
                Vector3 mover2DPos = uiCamera.ScreenToWorldPoint(moverPos);
                crazyZhuanpan(mover2DPos);
                mFishing.SendCrazyZhuanPan(uiCamera.ScreenToViewportPoint(moverPos), this);
            }
            else if (Npc)
            {
                Vector2 moverPos = new Vector2(UnityEngine.Random.Range(0.1f, 0.9f), UnityEngine.Random.Range(0.2f, 0.9f));
                Vector3 mover2DPos = uiCamera.ViewportToWorldPoint(moverPos);
                crazyZhuanpan(mover2DPos);
                mFishing.SendCrazyZhuanPan(moverPos, this);
            }
        }
    }

    private void crazyAttack(GameObject gBullet, GameObject gHit)
    {
        if (gun.crazyMode == 1)
        {
            if (Time.realtimeSinceStartup - crazyTime > 0.25f)
            {
                MissileBullets();
                crazyTime = Time.realtimeSinceStartup;
            } 
        }
    }

    /// <summary>
    /// Launches six piranha bullets 0.25 s apart in a half-circle fan. initAngle is reduced by 30
    /// before each use, so direction 0 yields 60, 30, 0, -30, -60 and -90 degrees. Each bullet
    /// starts at the cannon's screen point taken into world space at depth 1.
    /// </summary>
    IEnumerator _crazyMode2()
    {
        int count = 6;
        float delay = 0.25f;
        float initAngle = (direction == 0) ? 90 : -90;
        float angle = 180f / count;
        while (count > 0)
        {
            yield return new WaitForSeconds(delay);
            Vector3 euler = new Vector3(0, 0, initAngle -= angle);
            Vector3 pos = uiCamera.WorldToScreenPoint(transform.position);
            pos.z = 1;
            pos = worldCamera.ScreenToWorldPoint(pos);
            bullet_piranha bulletPiranha = piranha.Spawn(pos, Quaternion.Euler(euler)).GetComponent<bullet_piranha>();
            bulletPiranha.OnStart(0.5f, 8f, this);
            count--;
        }
    }

    private Vector3 screenVec;
    private int gunTypeBig;                 //用于捕获游戏的枪炮大小
    /// <summary>
    /// Static, so it is shared by every NPC seat. It sets how many shots an NPC puts into one
    /// target before dropping it.
    /// </summary>
    private static int capture;              //npc关卡
    private int minuteBulletCount;            //1分钟子弹数
    private int npcLockBulletCount = 0;       //针对当前鱼计数
    private float waitTime = 0;
    /// <summary>
    /// These timing bounds are static as well and are filled by SetNpcInfo for all seats.
    /// </summary>
    private static float changeFishTime1;
    private static float changeFishTime2;
    private static float changeGunTime1;
    private static float changeGunTime2;
    private float npcMultiple;
    /// <summary>
    /// Makes sure the NPC unlock message goes out once per pause, and tells NpcUpdate to announce
    /// the target again when the pause ends.
    /// </summary>
    private bool isSendMsg = false;
    private GameObject launcher;
    /// <summary>
    /// AniNormal runs even while paused, so the gun returns to its idle clip.
    /// </summary>
    void Update()
    {
        AniNormal(gun.gunAnim);
        if (IsPauseFire)
        {
            uiMatch.SetIndicator(false, uiMatch.frontSight, Vector3.zero, Vector3.zero);
            return;
        }

        if (IsCutWave)
        {
            uiMatch.ShowIndicator(false);
            return;
        }

        if (Npc == false)
        {
            // The seat is flagged as an NPC but NPC control is off here. It only turns and fires
            // at a currentFish that is still active and in view, and does no target selection of
            // its own.
            if (_Npc == true) //auto para and shoot
            {
                if (isSkill3Attack == true) //技能1
                {
                    currentFish = null;
                    AutoRotate();
                    FireBullet();
                }
                if ((currentFish != null) &&
                    (currentFish.gameObject.activeInHierarchy == true)
                    && currentFish.isViewInCam(1f, 1f))
                {
                    npcAutoAim();
                    FireBullet();
                }
            }
            else
            {
                PlayerUpdate();
            }
        }
        else
        {
            NpcUpdate();
        }
    }

    /// <summary>
    /// Local seat order: skill sweep, target upkeep, boss part choice, continuous fire, indicator,
    /// input fire, and a final aim so the cannon follows the pointer or target without input.
    /// </summary>
    void PlayerUpdate()
    {
        if (!self)
        {
            AutoAimFromServer();
            return;
        }

        if (isSkill3Attack == true)
        {
            currentFish = null;
            AutoRotate();
            if (_dartle)
            {
                FireBullet();
            }
            ShowIndicator(Vector3.zero);
            return;
        }
        // A pick made by a lock call takes over as the target here, before the null check below,
        // so a fresh pick replaces the old target.
        if (autoLockFish != null)
        {
            currentFish = autoLockFish;
            autoLockFish = null;
        }
        // With no target, the lock is renewed by priority: the id list first, then big fish or
        // king, then general auto-track. A lock found here becomes currentFish on the next frame.
        if (currentFish == null)
        {
            if (_trackLockFish)
            {
                for (int i = 0; _trackLockIDs != null && i < _trackLockIDs.Count; i++)
                {
                    if (AutoLockFish(_trackLockIDs[i], true))
                    {
                        break;
                    }
                }
            }
            else if (_trackBigFish || _trackFishKing)
            {
                AutoLockFish(gFishType, true);
            }
            else if (autoTrackFish)
            {
                AutoLockFish();
            }
        }
        else
        {
            if (!currentFish.gameObject.activeInHierarchy)
            {
                currentFish = null;
            }
        }
        if (currentFish != null)
        {
            // Against the boss, an open break window gives a single coin flip between break point
            // and body. A closed window forces body and re-arms the flip for the next opening.
            if (currentFish is Boss_dasheng)
            {
                Boss_dasheng boss = currentFish as Boss_dasheng;
                if (boss.BreakState == Boss_dasheng.SkillBreakState.OPEN 
                    && haveLockBreak == false)
                {
                    haveLockBreak = true;
                    if (UnityEngine.Random.Range(0, 100) < 50)
                    {
                        attackPart = Game_Bullet.AttackPart.BREAK;
                    }
                    else
                    {
                        attackPart = Game_Bullet.AttackPart.BODY;
                    }
                }
                else if (boss.BreakState != Boss_dasheng.SkillBreakState.OPEN)
                {
                    haveLockBreak = false;
                    attackPart = Game_Bullet.AttackPart.BODY;
                }
            }
        }

        if (_dartle)
        {
            FireBullet();
        }
        ShowIndicator(gun.firePoint.position);
        // Fires on a moved touch, a held mouse button or a held space key. A press over UI returns
        // at once, which also skips the final AutoAim.
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) ||
            Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (UICamera.GetTouch(0).isOverUI == true) return;
            }
            else
            {
                if (UICamera.isOverUI == true)  return;
            }

            self.ClickHideWeaponPanel();
            self.ClickHideSeekBar();

            checkOtherInfo();

            // With a target, the cannon aims at the fish. Without one, TouchFire turns toward the
            // pointer with a clamp.
            if (currentFish != null)
            {
                AutoAim();
                FireBullet();
            }
            else
            {
                TouchFire();
            }
        }
        AutoAim();
    }

    /// <summary>
    /// Plays the info tween of each player in reverse when its panel is not collapsed to zero
    /// scale.
    /// </summary>
    private void checkOtherInfo()
    {
        for (int i = 0; i < mFishing.mPlayers.Length; i++)
        {
            Player otherPlayer = mFishing.mPlayers[i].GetComponent<Player>();
            TweenScale infoTween = otherPlayer.kInfo;
            if (infoTween.transform.localScale != Vector3.zero)
            {
                infoTween.PlayReverse();
            }
        }
    }

    /// <summary>
    /// Drops a pick that is killed or off screen, then takes the fish under the touch from
    /// FishWithTouch. On the boss, a touch on its BreakPoint transform during an open window aims
    /// at the break, and any other touch aims at the body.
    /// </summary>
    private void TouchLockFish()
    {
        if (autoLockFish != null)
        {
            if (autoLockFish.IsKilled || !autoLockFish.isViewInCam(1,1))
            {
                autoLockFish = null;
            }
        }
        if (autoLockFish == null)
        {
            Transform breakTransform = null;
            currentFish = mFishing.FishWithTouch(out breakTransform, currentFish);
            if (currentFish != null)
            {
                if (currentFish is Boss_dasheng)
                {
                    Boss_dasheng boss = currentFish as Boss_dasheng;
                    if (breakTransform != null 
                        && breakTransform.name == "BreakPoint"
                        && boss.BreakState == Boss_dasheng.SkillBreakState.OPEN)
                    {
                        attackPart = Game_Bullet.AttackPart.BREAK;
                    }
                    else
                    {
                        attackPart = Game_Bullet.AttackPart.BODY;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts or stops the sweep. When starting, the sweep begins from the cannon's current z angle
    /// clamped into minRotation..maxRotation.
    /// </summary>
    public void Skill3Attack(bool isAttcke, float rotateSpeed = 30, float maxRotation = 45, float minRotation = -45)
    {
        isSkill3Attack = isAttcke;
        Angle = 0;
        this.rotateSpeed = rotateSpeed;
        this.maxRotation = maxRotation;
        this.minRotation = minRotation;
        if (isSkill3Attack)
        {
            Angle = transform.eulerAngles.z;
            Angle = Mathf.Clamp(Angle, minRotation, maxRotation);
        }
    }
    /// <summary>
    /// With the defaults (speed 30, range -45..45), the sweep length is 90. Angle 30 gives -15, and
    /// Angle 100 folds to PingPong(100, 90) = 80, giving 35.
    /// </summary>
    private void AutoRotate()
    {
        if (currentFish != null)
        {
            if (currentFish.IsKilled || !currentFish.isViewInCam(1,1))
            {
                currentFish = null;
            }
        }
        Angle += Time.deltaTime * rotateSpeed;
        float rotation = GetPingPongValue(Angle, minRotation, maxRotation);
        if (_cannonAngle != rotation)
        {
            _cannonAngle = rotation;
            transform.eulerAngles = new Vector3(0, 0, _cannonAngle);
        }
    }

    /// <summary>
    /// A target is measured in world-camera screen pixels and the cannon in UI-camera screen
    /// pixels, so both offsets share one space. Vector2.Angle is unsigned (0..180), so the result
    /// after -90 lies in -90..90. A target straight up gives 0, and one to the right gives -90. A
    /// target below mirrors one above.
    /// </summary>
    private void AutoAim()
    {
        if (currentFish != null)
        {
            if (currentFish.IsKilled || !currentFish.isViewInCam(1,1))
            {
                currentFish = null;
            }
        }
        Vector2 aimOffset = Vector2.zero;

        ScreenPos = uiCamera.WorldToScreenPoint(transform.position);
        if (currentFish != null)
        {
            Vector3 newFishPosition = currentFish.GetFishPos();

            if (attackPart == Game_Bullet.AttackPart.BREAK)
            {
                newFishPosition = currentFish.GetBreakPoint(); //鱼王攻击破绽改变角度
            }

            aimOffset = worldCamera.WorldToScreenPoint(newFishPosition) - ScreenPos;
        }
        else
        {
            aimOffset = Input.mousePosition - ScreenPos;
        }

        float angle = Vector2.Angle(aimOffset, Vector2.right);
        angle -= 90.0f;

        //钟表式
        if (_cannonAngle != angle)
        {
            _cannonAngle = angle;
            transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    /// <summary>
    /// Like AutoAim, but it never falls back to the pointer. A lost target stops tweens on the
    /// cannon and, for a controlled NPC, sends an unlock message.
    /// </summary>
    private void npcAutoAim()
    {
        if (currentFish != null)
        {
            if (currentFish.IsKilled || !currentFish.isViewInCam(1,1))
            {
                transform.DOKill(false);
                if (Npc)
                {
                    mFishing.SendNpcLockFish(Uid, "0", 0);
                }
                currentFish = null;
            }
        }
        Vector2 aimOffset = Vector2.zero;
        ScreenPos = uiCamera.WorldToScreenPoint(transform.position);
        if (currentFish != null)
        {
            Vector3 newFishPosition = currentFish.GetFishPos();

            if (attackPart == Game_Bullet.AttackPart.BREAK)
            {
                newFishPosition = currentFish.GetBreakPoint(); //鱼王攻击破绽改变角度
            }

            aimOffset = worldCamera.WorldToScreenPoint(newFishPosition) - ScreenPos;

            //炮台转向
            float angle = Vector2.Angle(aimOffset, Vector2.right);
            angle -= 90.0f;
            //钟表式
            if (_cannonAngle != angle)
            {
                _cannonAngle = angle;
                transform.eulerAngles = new Vector3(0, 0, angle);
            }
        }
    }
    /// <summary>
    /// Accepts min and max in either order. The result runs from the smaller to the larger and back
    /// again as value grows.
    /// </summary>
    float GetPingPongValue(float value, float min, float max)
    {
        float _max = Mathf.Max(min, max);
        float _min = Mathf.Min(min, max);
        float length = _max - _min;
        float ping = Mathf.PingPong(value, length);
        ping += _min;
        return ping;
    }

    /// <summary>
    /// Turns a UI-space position into a world point 10 units in front of the world camera. Bullets
    /// and effects are spawned there, so they sit under the UI cannon on screen.
    /// </summary>
    public Vector3 UIToWorld(Vector3 _UIpoint)
    {
        Vector3 _screenPoint = uiCamera.WorldToScreenPoint(_UIpoint);
        _screenPoint.z = 10;
        _screenPoint = worldCamera.ScreenToWorldPoint(_screenPoint);
        return _screenPoint;
    }

    /// <summary>
    /// Looks for the fish whose instance ID matches lockFishID and is alive, in view and active,
    /// then turns the cannon to it. If none matches, lockFishID is cleared so later frames stop
    /// searching.
    /// </summary>
    private void AutoAimFromServer()
    {
        lockedFish = null;
        if (lockFishID > 0)
        {
            List<Game_Fish> _fishList = mFishing.FishList;
            for (int i = 0; i < mFishing.FishList.Count; i++)
            {
                Game_Fish fish = _fishList[i];
                if (fish != null 
                    && fish.ID == lockFishID 
                    && fish.IsKilled==false 
                    && fish.isViewInCam(1,1)
                    && fish.gameObject.activeInHierarchy)
                {
                    lockedFish = fish;
                    break;
                }
            }
            if (lockedFish != null)
            {
                ScreenPos = uiCamera.WorldToScreenPoint(transform.position);
                Vector3 pos = worldCamera.WorldToScreenPoint(lockedFish.GetFishPos());
                Vector3 aimOffset = pos - ScreenPos;
                float _angle = Vector2.Angle(aimOffset, Vector2.right);
                _angle -= 90.0f;
                transform.eulerAngles = new Vector3(0, 0, _angle);
            }
            else
            {
                lockFishID = 0;
            }
        }
    }

    /// <summary>
    /// Shows the indicator at the target's screen position, or at the break point when the boss
    /// break is chosen, and hides it without a target.
    /// </summary>
    private void ShowIndicator()
    {
        if (currentFish != null)
        {
            uiMatch.ShowIndicator(true);
            Vector3 newFisPos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            if (currentFish is Boss_dasheng)
            {
                if (attackPart == Game_Bullet.AttackPart.BREAK)
                {
                    newFisPos = worldCamera.WorldToScreenPoint(currentFish.GetBreakPoint());
                }
            }
            uiMatch.SetIndicatorPos(new Vector3(newFisPos.x, newFisPos.y, 0));
        }
        else
        {
            uiMatch.ShowIndicator(false);
        }
    }

    /// <summary>
    /// Draws the front-sight line from startPos, through the UI camera, to the target, through the
    /// world camera. Both z values are zeroed so the line lies flat in screen space.
    /// </summary>
    private void ShowIndicator(Vector3 startPos)
    {
        if (currentFish != null)
        {
            Vector3 newFisPos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            if (currentFish is Boss_dasheng)
            {
                if (attackPart == Game_Bullet.AttackPart.BREAK)
                {
                    newFisPos = worldCamera.WorldToScreenPoint(currentFish.GetBreakPoint());
                }
            }

            Vector3 newStartPos = UICamera.mainCamera.WorldToScreenPoint(startPos);
            newFisPos.z = 0f;
            newStartPos.z = 0f;
            uiMatch.SetIndicator(true, uiMatch.frontSight, newStartPos, newFisPos);
        }
        else
        {
            uiMatch.SetIndicator(false, uiMatch.frontSight, Vector3.zero, Vector3.zero);
        }
    }

    private void TouchFire()
    {
        AujustAngle();
        FireBullet();
    }

    /// <summary>
    /// Only the written rotation is clamped to ±85. _cannonAngle keeps the raw value, so a pointer
    /// at -88 writes -85 but stores -88.
    /// </summary>
    private void AujustAngle()
    {
        Vector3 touchPos = Input.mousePosition;
        Vector3 aimOffset = touchPos - ScreenPos;
        float angle = Vector2.Angle(aimOffset, Vector2.right);
        angle -= 90.0f;
        //钟表式
        if (_cannonAngle != angle)
        {
            _cannonAngle = angle;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Clamp(_cannonAngle, -85f, 85f));
        }
    }

    private float autoAimTime = 0;
    private Quaternion autoAimAngale;
    /// <summary>
    /// Order of a shot: interval check, coin check, frenzy request, Server_Bullet record, fire
    /// message (local seat only), bullet spawn and registration. Returning early at any stage
    /// leaves mTime unchanged, so the next frame tries again.
    /// </summary>
    private void FireBullet()
    {
        //判断子弹是否能发射
        if (Time.realtimeSinceStartup - mTime >= gun.intervalTime)
        {
            //判断金币是否足够
            if (self != null && self.hasEnoughCoin(isSpecial) == false)
            {
                if (PlatformGameDefine.game.GameName == "DNTG_Game")
                {
                    mFishing.UpScoreTip();
                    if (_dartle)
                    {
                        self.SetDartle(false);
                        ShangeDartle(false);
                    }
                }
                else if (PlatformGameDefine.game.GameName == "FKBY_Game")
                {
                    promptCount++;
                    if (promptCount > 10)
                    {
                        mFishing.ExitTip("余额不足，确定退出游戏");
                    }
                    else
                    {
                        UIHelper.ShowMessage("余额不足", 1f);
                    }
                }
                return;
            }
            // With a full bar, each due shot sends another frenzy request. The first nine requests
            // hold the shot, and from the tenth on shots fire normally until startCarzy resets the
            // count.
            if (gun.crazy_energy >= 1 && isCrazy == false)
            {
                requestCrazyCount++;
                mFishing.SendCrazy(Uid, gun.index);
                if (requestCrazyCount < 10)
                {
                    return;
                }
            }

            // The id is the target's instance ID, or 0 for a free shot. Calling sBullet already
            // registers the Server_Bullet in mFishing.
            Server_Bullet serverBullet = sBullet();
            int id = currentFish != null ? currentFish.ID : 0;
            if (self)
            {
                mFishing.SendFire(Vector3.zero, id, serverBullet);
            }
            Game_Bullet firedBullet = FiredBullets("-1", currentFish);
            firedBullet.sBullet = serverBullet;
            mFishing.AddBullet(firedBullet);
            // NPC seats fill their own bar at 0.001 per shot, so 1000 shots take it from 0 to
            // full.
            if (_Npc == true && isCrazy == false)
            {
                changeCrazyEnergy(gun.crazy_energy + 0.001f);
            }

            // Only shots at a target count toward the capture limit that NpcUpdate checks.
            if (Npc && currentFish != null)
            {
                npcLockBulletCount++;
            }
        }
    }

    private void OnDrawGizmos()
    {
    }

    public Game_Bullet FiredBullets(string bulletId)
    {
        return FiredBullets(bulletId, null);
    }
    /// <summary>
    /// Coin handling: a client build charges only non-special shots from the local seat, other
    /// builds charge every shot from the local seat. The id "-999" also makes target the current
    /// fish. bulletId must parse as an integer, and FireBullet passes "-1".
    /// </summary>
    public Game_Bullet FiredBullets(string bulletId, Game_Fish target)
    {
        if (Global.IsClient)
        {
            if (!isSpecial && self)
            {
                self.ExpendCoin();
            }
        }
        else
        {
            if (self)
            {
                self.ExpendCoin();
            }
        }

        if (bulletId == "-999")
        {
            currentFish = target;
        }
        AniAttack(gun.gunAnim);
        GameObject _blast = gun.fireEffect;
        if (!isCrazy)
        {
            NormalBullets(gun);
        }
        else
        {
            CrazyBullets(gun);
            _blast = gun.crazy_fireEffect == null ? gun.fireEffect : gun.crazy_fireEffect;
        }

        _bullet.bulletID = Int32.Parse(bulletId);
        if (gun.speed != 0) _bullet.mSpeed = gun.speed;
        _bullet.Gun = this;
        _bullet.Target = target;
        _bullet.Type = gun.index;
        _bullet.soundName = gun.hitAudio;

        // A boss whose break window has closed is forced to body hits, and a shot without a target
        // carries no attack part.
        if (target != null && target is Boss_dasheng)
        {
            Boss_dasheng boss = target as Boss_dasheng;
            if (boss.BreakState != Boss_dasheng.SkillBreakState.OPEN)
            {
                attackPart = Game_Bullet.AttackPart.BODY;
            }
        }
        else if (target == null)
        {
            attackPart = Game_Bullet.AttackPart.NONE;
        }

        // A zero vector tells the mode helpers to use the mouse position as the point.
        ModeControl(Vector3.zero);

        if (_blast != null)
        {
            // The muzzle effect takes the cannon's local rotation at the converted fire-effect
            // point.
            GameObject blastEffect = EffectMananger.SpwanEffect(_blast, UIToWorld(gun.fireEffectPoint.position), Quaternion.Euler(transform.localEulerAngles));
            FireEffectReplay(blastEffect);
        }

        mTime = Time.realtimeSinceStartup;

        AudioHelper.getInstance().PlayEffectSound(gun.fireAudio, false, 1);

        return _bullet;
    }

    /// <summary>
    /// Message layout as read here: 0 bullet id, 1 multiple, 2 crazy flag, 3 cannon index, 4 and 5
    /// viewport x and y, 6 cannon type, 7 locked fish id. Index -1 from a remote non-NPC seat is a
    /// zhuanpan launch rather than a shot.
    /// </summary>
    public void FiredBulletFromServer(JSONObject bullet)
    {
        int index = (int)bullet[3].n;
        string viewX = bullet[4].ToString();
        string viewY = bullet[5].ToString();

        if (index == -1 && !self && !_Npc)
        {
            Vector3 pos = new Vector3(float.Parse(viewX, CultureInfo.InvariantCulture), float.Parse(viewY, CultureInfo.InvariantCulture), 0);
            Vector3 v3 = uiCamera.ViewportToWorldPoint(pos);            
            crazyZhuanpan(v3);            
            return;
        }

        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            index = Player.GetCannonTypeByMultiple(gunTypeBig, index);
        }

        if (index != gun.index)
        {
            ChangeGun(index);
        }
        // NPC seats only follow the gun change here. Their shots come from their own FireBullet
        // calls.
        if (_Npc)
        {
            return;
        }
        string id = bullet[0].ToString();
        string multiple = bullet[1].ToString();
        int crazyFlag = (int)bullet[2].n;
        int cannonType = (int)bullet[6].n;
        string _lockFishID = bullet[7].ToString();

        int fishid = 0;
        // A lock id above zero aims at that fish through AutoAimFromServer, which sets lockedFish.
        // When no lock is found, or the shot has none, the cannon turns toward the sent viewport
        // point instead.
        if (int.TryParse(_lockFishID, out fishid) && fishid > 0)
        {
            lockFishID = fishid;
            AutoAimFromServer();
        }
        else
        {
            lockFishID = 0;
            lockedFish = null;
        }

        // With no lock, the cannon turns toward the sent viewport point converted to screen
        // pixels. For example, (0.5, 0.5) on a 1280x720 screen gives (640, 360). The same point
        // steers the mode guns in ModeControl.
        Vector3 lockPos = Vector3.zero;
        if (lockedFish == null)
        {
            float _angle = 0f;
            Vector3 pos = new Vector3(float.Parse(viewX, CultureInfo.InvariantCulture), float.Parse(viewY, CultureInfo.InvariantCulture), 0);
            lockPos = worldCamera.ViewportToScreenPoint(pos);
            Vector3 aimOffset = lockPos - ScreenPos;
            _angle = Vector2.Angle(aimOffset, Vector2.right);
            _angle -= 90.0f;
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, _angle));
        }

        AniAttack(gun.gunAnim);
        GameObject _blast = gun.fireEffect;
        if (!isCrazy)
        {
            NormalBullets(gun);
        }
        else
        {
            CrazyBullets(gun);
            _blast = gun.crazy_fireEffect == null ? gun.fireEffect : gun.crazy_fireEffect;
        }
        if (gun.speed != 0) _bullet.mSpeed = gun.speed;
        _bullet.bulletID  = Int32.Parse(id);
        _bullet.sBullet = sBullet();
        _bullet.Gun = this;
        _bullet.Type = gun.index;
        _bullet.soundName = gun.hitAudio;
        if (lockedFish != null)
        {
            _bullet.Target = lockedFish;
            currentFish = lockedFish;
        }

        ModeControl(lockPos);

        if (_blast != null)
        {
            GameObject blastEffect = EffectMananger.SpwanEffect(_blast, UIToWorld(gun.fireEffectPoint.position), Quaternion.Euler(transform.localEulerAngles));
            FireEffectReplay(blastEffect);
        }

        mTime = Time.realtimeSinceStartup;

        AudioHelper.getInstance().PlayEffectSound(gun.fireAudio, false, 1);
    }

    /// <summary>
    /// Message layout: uid, x and y on a 1280x738 reference screen, angle in radians, crazy flag.
    /// On 1920x1080, x 640 scales to 960. An angle of 0.5 rad (about 28.6 degrees) spawns at -28.6,
    /// and 2.0 rad (about 114.6 degrees) spawns at 114.6 plus a 180 degree turn.
    /// </summary>
    public void FiredBulletsExist(string bulletId, JSONObject info, bool energy, int playerIndex)
    {
        string uid = info[0].ToString();
        int viewX = (int)info[1].n;
        int viewY = (int)info[2].n;
        float angle = (float)info[3].n;
        int isCrazy = (int)info[4].n;


        float widthRatio = Screen.width / 1280.0f;
        float heightRatio = Screen.height / 738.0f;
        Vector3 spawnPos = worldCamera.ScreenToWorldPoint(new Vector3(viewX * widthRatio, viewY * heightRatio, 10));

        //炮angle
        float _angle = angle * Mathf.Rad2Deg;
        float abs = Mathf.Abs(_angle);
        Quaternion _quaternion = Quaternion.identity;
        if (abs > 90f)
        {
            _quaternion = Quaternion.Euler(new Vector3(0f, 0f, _angle)) * Quaternion.Euler(new Vector3(0f, 0f, 180f));
        }
        else
        {
            _quaternion = Quaternion.Euler(new Vector3(0f, 0f, -_angle));
        }
        Game_Bullet _Bullets = (gun.bullet.Spawn(spawnPos, _quaternion)).GetComponent<Game_Bullet>();
    }

    /// <summary>
    /// Dispatches on the current gun's index. Indexes 0, 5, 8 and 9 reach empty handlers, and
    /// indexes not listed do nothing. The mode helpers act on _bullet, so they run after the spawn.
    /// </summary>
    private void ModeControl(Vector3 touch)
    {
        switch (gun.index)
        {
            case 0:
                NormalMode();
                break;
            case 10:
                Normal06Mode(touch);
                break;
            case 7:
                GasMode(touch);
                break;
            case 5:
                FireMode();
                break;
            case 6:
                MagicMode(touch);
                break;
            case 8:
                LaserMode();
                break;
            case 9:
                FlashMode();
                break;
        }
    }

    private void NormalMode()
    {
    }

    /// <summary>
    /// The bullet of gun 10 must carry bullet_normal_05, otherwise the as-cast gives null and the
    /// assignment throws. A touch point of exactly zero counts as no point and falls back to the
    /// mouse.
    /// </summary>
    private void Normal06Mode(Vector3 touch)
    {
        Vector3 clickPos = Vector3.zero;
        if (touch != Vector3.zero)
        {
            clickPos = touch;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
        clickPos.z = 10;
        Vector3 _pos = worldCamera.ScreenToWorldPoint(clickPos);
        (_bullet as bullet_normal_05).targetPos = _pos;
    }

    /// <summary>
    /// The bullet tweens at gun.speed units per second to the pointer at depth 10, or to the target
    /// brought to the same depth, and then calls bullet_gas.CircleMode.
    /// </summary>
    private void GasMode(Vector3 touch)
    {
        Vector3 clickPos = Vector3.zero;
        if (touch != Vector3.zero)
        {
            clickPos = touch;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
        clickPos.z = 10;
        Vector3 _pos = worldCamera.ScreenToWorldPoint(clickPos);
        if (currentFish != null)
        {
            _pos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            _pos.z = 10;
            _pos = worldCamera.ScreenToWorldPoint(_pos);
        }
        _bullet.transform.DOMove(_pos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(_bullet.GetComponent<bullet_gas>().CircleMode);
    }

    private void FireMode()
    {
    }

    /// <summary>
    /// Same path as GasMode, but the bullet ends in bullet_magic.CircleMode.
    /// </summary>
    private void MagicMode(Vector3 touch)
    {
        Vector3 clickPos = Vector3.zero;
        if (touch != Vector3.zero)
        {
            clickPos = touch;
        }
        else
        {
            clickPos = Input.mousePosition;
        }
        clickPos.z = 10;
        Vector3 _pos = worldCamera.ScreenToWorldPoint(clickPos);
        if (currentFish != null)
        {
            _pos = worldCamera.WorldToScreenPoint(currentFish.GetFishPos());
            _pos.z = 10;
            _pos = worldCamera.ScreenToWorldPoint(_pos);
        }
        _bullet.transform.DOMove(_pos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(_bullet.GetComponent<bullet_magic>().CircleMode);
    }

    private void LaserMode()
    {
    }

    private void FlashMode()
    {
    }

    /// <summary>
    /// Stopping first restarts the attack clip from its beginning even if it is already playing, so
    /// fast fire retriggers it.
    /// </summary>
    private void AniAttack(Animation _ani)
    {
        if (_ani.isPlaying)
        {
            _ani.Stop();
        }
        _ani.Play("attack");
    }

    /// <summary>
    /// Acts only when no clip is playing. Gun 8 outside frenzy shows phases from the last shot:
    /// with a 1.0 s interval and a 0.3 s attackEnd clip, it loops before 0.7 s, plays attackEnd
    /// until 1.0 s, then returns to normal.
    /// </summary>
    private void AniNormal(Animation _ani)
    {
        if (!_ani.isPlaying)
        {
            //挖蛋枪
            if (gun.index == 8 &&
                gun.gunAnim != crazyGunAni)
            {
                if (Time.realtimeSinceStartup - mTime < gun.intervalTime - gun.gunAnim["attackEnd"].length)
                {
                    _ani.Play("attackLoop");
                }
                else
                {
                    if (Time.realtimeSinceStartup - mTime < gun.intervalTime)
                    {
                        _ani.Play("attackEnd");
                    }
                    else
                    {
                        _ani.Play("normal");
                    }
                }

                return;
            }
            _ani.Play("normal");
        }
    }

    /// <summary>
    /// Restarts the cached particle system only if it is playing. Stop and Clear first make the
    /// burst begin again instead of overlapping.
    /// </summary>
    private void FireEffectReplay(GameObject _fireEffect)
    {
        if (_effect == null)
        {
            _effect = _fireEffect.GetComponentInChildren<ParticleSystem>();
        }
        if (_effect.isPlaying == true)
        {
            _effect.Stop();
            _effect.Clear();
            _effect.Play();
        }
    }

    /// <summary>
    /// Does nothing during frenzy, for the current index, or when the weapon definition is missing.
    /// A new index is built once and kept in Guns.
    /// </summary>
    public void ChangeGun(int index)
    {
        if (isCrazy)
        {
            return;
        }
        if (gun != null && gun.index == index)
        {
            return;
        }

        Gun newGun;
        if (!Guns.TryGetValue(index, out newGun))
        {
            newGun = getGun(index);
            if (newGun == null)
            {
                return;
            }
            Guns.Add(index, newGun);
        }

        if (self)
        {
            // A special gun turns off the assist skills, and a normal gun turns them back on. The
            // new gun is not current yet, so its index is checked as isSpecial does.
            if (index > 4 && index < 10)
            {
                //切换到特殊枪时，关闭所有技能
                if (self.current_skill_)
                {
                    CloseSkill();
                }
            }
            else
            {
                if (!self.current_skill_)
                {
                    self.SkillState(true);
                }
            }
        }
        // Acceleration moves with the gun. The old gun goes back to its base interval and the new
        // one gets 0.75 times its own, so 0.4 s becomes 0.3 s.
        if (_bulletAcceleration == true)
        {
            if (gun != null)
            {
                gun.intervalTime = gun.originalIntervalTime;
            }
            Guns[index].intervalTime = Guns[index].originalIntervalTime * 0.75f;
        }
        if (gun != null)
        {
            gun.gunAnim.gameObject.SetActive(false);
        }
        Guns[index].gunAnim.gameObject.SetActive(true);
        gun = Guns[index];
        // The frenzy bar is redrawn from the new gun's own energy, because each Gun keeps a
        // separate crazy_energy.
        currentAniScale = gun.gunAnim.transform.localScale;
        SetCrazyEnergy();

        if (_Npc)
        {
            npcChangegun();
        }
        string unitMoney = mFishing.mUnitMoney.ToString();

        // The crystal display is updated only when the unit money prints as 1 or 10.
        if (!unitMoney.Equals("1") && !unitMoney.Equals("10")) return;
        if (isSpecial)
        {
            player.SetCrystalActive(true, gun);
        }
        else
        {
            player.SetCrystalActive(false, gun);
        }
    }

    private Animation currentAni;
    private Transform currentFirePoint;
    private Transform currentBlastPoint;
    private Vector3 currentAniScale;
    private Vector3 crazyGunScale;
    /// <summary>
    /// Showing is guarded by activeSelf so the swap happens once. Hiding is skipped while isCrazy
    /// is still set. waitCarzyEnd clears the flag before calling this, which lets the normal gun
    /// return.
    /// </summary>
    public void ShowCrazyGun(bool isShow)
    {
        if (isShow)
        {
            kCrazyEffect.SetActive(true);
            changeSight(true);
            if (!crazyGunAni.gameObject.activeSelf)
            {
                ShowCrazyGun();
            }
            
        }
        else
        {
            if (!isCrazy)
            {
                kCrazyEffect.SetActive(false);
                changeSight(false);
                if (crazyGunAni.gameObject.activeSelf)
                {
                    HideCrazyGun();
                }
            }
        }
    }

    /// <summary>
    /// Points the current Gun at the frenzy cannon's animation and fire points, and saves the
    /// originals. HideCrazyGun must follow to restore them before another swap.
    /// </summary>
    private void ShowCrazyGun()
    {
        currentAni = gun.gunAnim;
        currentFirePoint = gun.firePoint;
        currentBlastPoint = gun.fireEffectPoint;
        crazyGunAni.gameObject.SetActive(true);
        currentAni.gameObject.SetActive(false);
        gun.gunAnim = crazyGunAni;
        gun.firePoint = crazyFirePoint;
        gun.fireEffectPoint = crazyBlastPoint;
    }

    private void HideCrazyGun()
    {
        currentAni.gameObject.SetActive(true);
        crazyGunAni.gameObject.SetActive(false);
        gun.gunAnim = currentAni;
        gun.firePoint = currentFirePoint;
        gun.fireEffectPoint = currentBlastPoint;
    }

    public void SetCrazyEnergy()
    {
        crazyAni.fillAmount = gun.crazy_energy;
    }

    /// <summary>
    /// Ignored during frenzy, so incoming energy updates cannot refill the bar while it drains.
    /// </summary>
    public void changeCrazyEnergy(float ratio)
    {
        if (isCrazy)
        {
            return;
        }

        gun.crazy_energy = ratio;
        SetCrazyEnergy();
    }

    /// <summary>
    /// NPC seats are topped up to a full bar so the drain lasts the whole duration. Clearing
    /// requestCrazyCount lets the next full bar hold shots again.
    /// </summary>
    public void startCarzy(float duartion)
    {
        if (_Npc && gun.crazy_energy < 1)
        {
            gun.crazy_energy = 1;
            SetCrazyEnergy();
        }
        requestCrazyCount = 0;
        StartCrazyMode(duartion);
        StartCoroutine(waitCarzyEnd(duartion));
    }

    /// <summary>
    /// Each frame the bar drops by deltaTime/time, so a full bar lasts about `time` seconds. With
    /// time 10, it falls 0.1 per second. Mode 1 launches a missile pair about every 0.34 s. When
    /// the bar empties, the seat's UI, the normal gun and the interval are restored, with
    /// acceleration applied again if it is on.
    /// </summary>
    IEnumerator waitCarzyEnd(float time)
    {
        if (self)
        {
            self.button_gun.GetComponent<BoxCollider>().enabled = false;
            mFishing.SetCrazyEffectActive(true);
        }
        float lastEnergy = gun.crazy_energy;
        float totalTime = 0;
        float delta = (1f / time) * 0.25f;
        bool showCrazyGun = false;
        while (true)
        {
            yield return new WaitForEndOfFrame();
            gun.crazy_energy = gun.crazy_energy - (Time.deltaTime / time);
            if (gun.crazy_energy > 0)
            {
                SetCrazyEnergy();
                if (showCrazyGun == false)
                {
                    ShowCrazyGun(true);
                    showCrazyGun = true;
                }
                totalTime += Time.deltaTime;
                if (totalTime > 0.34f && gun.crazyMode == 1)
                {
                    totalTime = 0;
                    lastEnergy = gun.crazy_energy;
                    MissileBullets();
                }
            }
            else
            {
                isCrazy = false;
                Crazyid = "0";
                if (self)
                {
                    self.button_gun.GetComponent<BoxCollider>().enabled = true;
                    mFishing.SetCrazyEffectActive(false);
                    mFishing.SceneLighting(false);
                }
                ShowCrazyGun(false);
                launcher = null;
                if (gun.crazyMode == 1)
                {
                    gun.intervalTime = gun.originalIntervalTime;
                    if (_bulletAcceleration == true)
                    {
                        gun.intervalTime = gun.originalIntervalTime * 0.75f;
                    }
                }
                yield break;
            }
        }
    }

    /// <summary>
    /// Refused while a skill overrides speed. Assist skill 0 is started with 30 on enable, and the
    /// same call reports the off state. Needs self.
    /// </summary>
    public void ChangeSpeed(bool acc)
    {
        if (isSkillTime)
        {
            Debug.LogError("Skill Time");
            return;
        }
        _bulletAcceleration = acc;
        if (_bulletAcceleration == true)
        {
            gun.intervalTime = gun.originalIntervalTime * 0.75f;
        }
        else
        {
            gun.intervalTime = gun.originalIntervalTime;
        }
        self.assistSkills[0].StartSkill(30f, _bulletAcceleration);
    }

    /// <summary>
    /// Skill override for interval and speed. SpeedRecover ends it and restores the base speed,
    /// with the interval chosen by acceleration.
    /// </summary>
    public void ChangeSpeed(float intervalTime, float speed)
    {
        isSkillTime = true;
        gun.intervalTime = intervalTime;
        gun.speed = speed;
    }

    public void SpeedRecover()
    {
        isSkillTime = false;
        if (_bulletAcceleration == true)
        {
            gun.intervalTime = gun.originalIntervalTime * 0.75f;
        }
        else
        {
            gun.intervalTime = gun.originalIntervalTime;
        }
        gun.speed = gun.originalSpeed;
    }

    /// <summary>
    /// Sets continuous fire and reports it to assist skill 1 with 30. Needs self.
    /// </summary>
    public void ShangeDartle(bool dar)
    {
        _dartle = dar;
        self.assistSkills[1].StartSkill(30f, _dartle);
    }

#region 技能
    /// <summary>
    /// Turns off every assist skill and marks the skill state off. ChangeGun calls it when a
    /// special gun is chosen.
    /// </summary>
    void CloseSkill()
    {
        if (_bulletAcceleration)
        {
            ChangeSpeed(false);
        }

        ShangeDartle(false);
        trackBigFish(false);
        trackFishKing(false);
        self.SkillState(false);
    }

    /// <summary>
    /// Collects visible fish of the type. None: shows a message unless noMessage is set and returns
    /// false. One: locks it, with a message when the same type was also asked for last time.
    /// Several: draws random indexes up to five times to avoid lastIndex, and a sixth draw is used
    /// unchecked.
    /// </summary>
    public bool AutoLockFish(Game_Fish.FishType type, bool noMessage = false)
    {
		// The type from the previous call is kept before overwriting, so a repeated request for a
		// lone fish can be told apart.
		lastLockType = gFishType;
        gFishType = type;
        List<Game_Fish> _fishList = mFishing.FishList;
        List<Game_Fish> bigFishList = new List<Game_Fish>();
        for (int i = 0, len = _fishList.Count; i < len; i++)
        {
            Game_Fish fish = _fishList[i];
            if (fish != null && fish.isViewInCam(1, 1) && fish.fishType == type)
            {
                bigFishList.Add(fish);
            }
        }
        if (bigFishList.Count == 0)
        {
            if (!noMessage)
            {
                switch (type)
                {
                    case Game_Fish.FishType.Big:
                        UIHelper.ShowMessage("没有大鱼出现！", 1f);
                        break;
                    case Game_Fish.FishType.King:
                        UIHelper.ShowMessage("没有鱼王出现！", 1f);
                        break;
                    default:
                        break;
                }
            }
            return false;
        }
        else if (bigFishList.Count == 1)
        {
            autoLockFish = bigFishList[0];
            if (!noMessage && lastLockType == type)
            {
                switch (type)
                {
                    case Game_Fish.FishType.Big:
                        UIHelper.ShowMessage("没有其他大鱼！", 1f);
                        break;
                    case Game_Fish.FishType.King:
                        UIHelper.ShowMessage("没有其他鱼王！", 1f);
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            int index = 0;
            int times = 0;
            //随机切换不同的目标
            while (true)
            {
                index = UnityEngine.Random.Range(0, bigFishList.Count);
                times++;
                if (times > 5)
                {   //防死循环
                    break;
                }
                if (index != lastIndex)
                {
                    lastIndex = index;
                    break;
                }
            }
            autoLockFish = bigFishList[index];
        }
        return true;
    }

    /// <summary>
    /// Enabling picks a big fish and turns off king and id tracking. Disabling drops the target.
    /// The nested calls pass false, which cannot enable anything in turn, so the recursion stops
    /// after one level.
    /// </summary>
    public void trackBigFish(bool big)
    {
        if (big)
        {
            AutoLockFish(Game_Fish.FishType.Big);
        }
        else
        {
            currentFish = null;
        }
        _trackBigFish = big;
        if (_trackBigFish)
        {
            if (_trackFishKing)
            {
                trackFishKing(false);
            }
            if (_trackLockFish)
            {
                trackLockFish(false, new List<int>());
            }
        }
        self.assistSkills[2].StartSkill(_trackBigFish ? 15 : 0, _trackBigFish);
    }

    public void trackFishKing(bool king)
    {
        if (king)
        {
            AutoLockFish(Game_Fish.FishType.King);
        }
        else
        {
            currentFish = null;
        }
        _trackFishKing = king;
        if (_trackFishKing)
        {
            if (_trackBigFish)
            {
                trackBigFish(false);
            }
            if (_trackLockFish)
            {
                trackLockFish(false, new List<int>());
            }
        }
        self.assistSkills[3].StartSkill(_trackFishKing ? 15 : 0, _trackFishKing);
    }

    /// <summary>
    /// The first id with a visible fish supplies the lock. The whole list is kept, so PlayerUpdate
    /// can re-lock from it after each target loss.
    /// </summary>
    public void trackLockFish(bool isLock, List<int> fishIDs)
    {
        if (isLock)
        {
            for (int i = 0; fishIDs != null && i < fishIDs.Count; i++)
            {
                if (AutoLockFish(fishIDs[i]))
                {
                    break;
                }
            }
            _trackLockIDs = fishIDs;
        }
        else
        {
            currentFish = null;
        }
        _trackLockFish = isLock;
        if (_trackLockFish)
        {
            if (_trackFishKing)
            {
                trackFishKing(false);
            }
            if (_trackBigFish)
            {
                trackBigFish(false);
            }
        }
        self.assistSkills[4].StartSkill(_trackLockFish ? 25 : 0, _trackLockFish);
    }

    /// <summary>
    /// Matches fishId, the fish kind, not the instance ID, so several live fish can match. One of
    /// them is then chosen at random.
    /// </summary>
    private bool AutoLockFish(int fishID, bool noMessage = false)
    {
        _trackLockID = fishID;
        List<Game_Fish> _fishList = mFishing.FishList;
        List<Game_Fish> specialFishList = new List<Game_Fish>();
        for (int i = 0, len = _fishList.Count; i < len; i++)
        {
            Game_Fish fish = _fishList[i];
            if (fish != null && fish.isViewInCam(1,1) && fish.fishId == fishID)
            {
                specialFishList.Add(fish);
            }
        }
        if (specialFishList.Count == 0)
        {
            if (!noMessage)
            {
                UIHelper.ShowMessage("没有ID为" + fishID + "的鱼出现！", 1f);
            }
            return false;
        }
        else if (specialFishList.Count == 1)
        {
            autoLockFish = specialFishList[0];
        }
        else
        {
            int index = UnityEngine.Random.Range(0, specialFishList.Count);
            autoLockFish = specialFishList[index];
        }
        return true;
    }
#endregion

#region normal model
    /// <summary>
    /// Spawns the normal bullet at the converted fire point with the seat-mirrored rotation, and
    /// copies the chosen boss attack part.
    /// </summary>
    private void NormalBullets(Gun gun)
    {
        _bullet = gun.bullet.Spawn(UIToWorld(gun.firePoint.position), bulletRotation()).GetComponent<Game_Bullet>();
        _bullet.enabled = true;
        _bullet.fishNet = gun.hit;
        _bullet.attackPart = attackPart;
    }

    /// <summary>
    /// Each crazy prefab falls back to the normal one when it is missing.
    /// </summary>
    private void CrazyBullets(Gun gun)
    {
        GameObject bullet = gun.crazy_bullet == null ? gun.bullet : gun.crazy_bullet;
        GameObject hit = gun.crazy_hit == null ? gun.hit : gun.crazy_hit;
        _bullet = bullet.Spawn(UIToWorld(gun.firePoint.position), bulletRotation()).GetComponent<Game_Bullet>();
        _bullet.enabled = true;
        _bullet.fishNet = hit;
    }

    /// <summary>
    /// Both missiles go to currentFish when there is one. Otherwise each picks a random visible
    /// fish, possibly the same one. With nothing visible, no missiles are launched. Each missile
    /// gets its own Server_Bullet and plays its own pod animation.
    /// </summary>
    private void MissileBullets()
    {
        int count = 2;
        Game_Fish[] fish = new Game_Fish[count];
        fish[0] = currentFish;
        fish[1] = currentFish;
        List<Game_Fish> _fishList = new List<Game_Fish>();
        if (fish[0] == null)
        {
            List<Game_Fish> _fishs = mFishing.FishList;
            for (int i = 0, len = _fishs.Count; i < len; i++)
            {
                Game_Fish fi = _fishs[i];
                if (fi != null && fi.isViewInCam(1,1))
                {
                    _fishList.Add(fi);
                }
            }
            if (_fishList.Count != 0)
            {
                fish[0] = _fishList[UnityEngine.Random.Range(0, _fishList.Count)];
                fish[1] = _fishList[UnityEngine.Random.Range(0, _fishList.Count)];
            }
            else
            {
                return;
            }
        }
        for (int i = 0; i < count; i++)
        {
            Transform missilePoint = i == 0 ? crazyMissilePoint1 : crazyMissilePoint2;
            Animation anim = i == 0 ? crazyMissileAni1 : crazyMissileAni2;
            Game_Bullet missile = missileBulletPrefab.Spawn(UIToWorld(missilePoint.position), bulletRotation()).GetComponent<Game_Bullet>();
            missile.enabled = true;
            missile.fishNet = missileHitPrefab;
            missile.Target = fish[i];
            missile.GetComponent<bullet_missile>().OnStart();
            missile.soundName = "sound_missileHit";
            missile.sBullet = sBullet();
            AniAttack(anim);
        }
        AudioHelper.getInstance().PlayEffectSound("sound_missileAttack", true, 1);
    }
    /// <summary>
    /// Takes a snapshot of the gun and frenzy state at the moment of the call and registers it in
    /// mFishing. Each call therefore adds one record.
    /// </summary>
    public Server_Bullet sBullet()
    {
        Server_Bullet sBullet = new Server_Bullet();
        sBullet.Type = gun.index;
        sBullet.isCrazy = isCrazy;
        sBullet.Crazyid = Crazyid;
        sBullet.uid = Uid;
        sBullet.Multiple = Multiple;
        sBullet.Npc = Npc;
        sBullet.Deleted = false;
        mFishing.AddBullet(sBullet);
        return sBullet;
    }

    /// <summary>
    /// Rotates the pointer target around the fire point by angle, so an angle of 15 sends the
    /// bullet 15 degrees off the direct line. It then applies the same steering as the mode helpers
    /// for guns 6, 7 and 10.
    /// </summary>
    private void CrazyMode(Gun gun, Game_Bullet bullet, float angle)
    {
        Vector3 clickPos = Input.mousePosition;
        clickPos.z = 10;
        Vector3 _pos = worldCamera.ScreenToWorldPoint(clickPos);
        Vector3 pos = Quaternion.Euler(0, 0, angle) * (_pos - UIToWorld(gun.firePoint.position)) + UIToWorld(gun.firePoint.position);
        if (gun.index == 6)
        {
            bullet.transform.DOMove(pos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(bullet.GetComponent<bullet_magic>().CircleMode);
        }
        else if (gun.index == 7)
        {
            bullet.transform.DOMove(pos, gun.speed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(bullet.GetComponent<bullet_gas>().CircleMode);
        }
        else if (gun.index == 10)
        {
            bullet.GetComponent<bullet_normal_05>().targetPos = pos;
        }
    }
#endregion

#region autoModel
    /// <summary>
    /// Picks any visible fish at random as the next target. With none visible, the previous pick is
    /// left unchanged.
    /// </summary>
    public void AutoLockFish()
    {
        List<Game_Fish> _fishList = mFishing.FishList;
        List<Game_Fish> fishList = new List<Game_Fish>();
        for (int i = 0, len = _fishList.Count; i < len; i++)
        {
            Game_Fish fish = _fishList[i];
            if (fish != null && fish.isViewInCam(1,1))
            {
                fishList.Add(fish);
            }
        }
        if (fishList.Count != 0)
        {
            int index = new System.Random().Next(fishList.Count);
            autoLockFish = fishList[index];
        }
    }

    /// <summary>
    /// Enables general auto-track. PlayerUpdate then re-locks a random fish each time the target is
    /// lost.
    /// </summary>
    public void LockFish()
    {
        autoTrackFish = true;
        AutoLockFish();
    }

    public void CanelLockFish()
    {
        autoLockFish = null;
        currentFish = null;
        autoTrackFish = false;
    }
#endregion

#region 枪的信息获取
    bool autoTrackFish = false;             //是否锁定鱼
    /// <summary>
    /// Flipped seats mirror the angle across the vertical axis. For example, 30 becomes 150 and 330
    /// becomes -150.
    /// </summary>
    private Quaternion bulletRotation()
    {
        Vector3 ea = transform.eulerAngles;
        if (direction == 1)
        {
            if (ea.z < 0)
            {
                ea.z = -(180 + ea.z);
            }
            else
            {
                ea.z = 180 - ea.z;
            }
        }
        return Quaternion.Euler(ea);
    }

    /// <summary>
    /// The instance is parented and its local transform copied from the prefab, so it sits as
    /// designed under this cannon. Pool prefab names are the index followed by a suffix, for
    /// example 5 gives "5bullet".
    /// </summary>
    private Gun getGun(int index)
    {
        WeaponInfo info = WeaponDefine.getWeaponInfo(index);
        if (info == null)
        {
            return null;
        }
        GameObject prefab = info.gunObj;
        GameObject instance = Instantiate(prefab);
        instance.transform.parent = transform;
        instance.transform.localPosition = prefab.transform.localPosition;
        instance.transform.localEulerAngles = prefab.transform.localEulerAngles;
        instance.transform.localScale = prefab.transform.localScale;
        Gun g = new Gun();
        g.index = index;
        g.instance = instance;
        g.bullet = PoolDefine.getPrefab(index + "bullet");          //子弹
        g.crazy_bullet = PoolDefine.getPrefab(index + "bullet_crazy");          //疯狂的子弹
        g.fireEffect = PoolDefine.getPrefab(index + "blast");           //开火特效
        g.crazy_fireEffect = PoolDefine.getPrefab(index + "blast_crazy");           //疯狂开火特效
        g.hit = PoolDefine.getPrefab(index + "hit");                //击中特效
        g.crazy_hit = PoolDefine.getPrefab(index + "hit_crazy");                //疯狂击中特效
        g.gunAnim = instance.GetComponent<Animation>();                          //炮Anim
        g.firePoint = instance.transform.FindChild("FirePoint");                //子弹出生点
        g.fireEffectPoint = instance.transform.FindChild("FireEffectPoint");    //开火特效点
        g.intervalTime = info.interval;                                             //开火间隔
        g.originalIntervalTime = info.interval;
        g.speed = info.speed;
        g.originalSpeed = info.speed;
        g.fireAudio = info.fireAudio;
        g.hitAudio = info.hitAudio;
        g.crazyMode = info.crazyMode;
        // Each special index 5 to 9 reads its own propMap entry, and a missing entry means zero
        // crystals.
        Dictionary<int, int> propMap = mFishing.propMap;
        if (g.index == 5)
        {
            if (propMap.ContainsKey(2083))
            {
                g.crytalNum = propMap[2083];
            }
            else
            {
                g.crytalNum = 0;
            }
        }
        else if (g.index == 6)
        {
            if (propMap.ContainsKey(2084))
            {
                g.crytalNum = propMap[2084];
            }
            else
            {
                g.crytalNum = 0;
            }
        }
        else if (g.index == 7)
        {
            if (propMap.ContainsKey(2085))
            {
                g.crytalNum = propMap[2085];
            }
            else
            {
                g.crytalNum = 0;
            }
        }
        else if (g.index == 8)
        {
            if (propMap.ContainsKey(2086))
            {
                g.crytalNum = propMap[2086];
            }
            else
            {
                g.crytalNum = 0;
            }
        }
        else if (g.index == 9)
        {
            if (propMap.ContainsKey(2087))
            {
                g.crytalNum = propMap[2087];
            }
            else
            {
                g.crytalNum = 0;
            }
        }
        else
        {
            g.crytalNum = 0;
        }
        return g;
    }

    public int GetGunType()
    {
        return gun.index;
    }
    public int GunTypeBig
    {
        get
        {
            return gunTypeBig;
        }

        // Negative values and unchanged values are ignored, so the -1 bucket can only come from
        // SetInfo.
        set
        {
            if (gunTypeBig == value || value < 0)
            {
                return;
            }
            gunTypeBig = value;
        }
    }

    /// <summary>
    /// A pause runs first, counting down outside frenzy and sending one unlock message. After the
    /// pause the target is announced again. Then the NPC aims, locks and fires. Once it has fired
    /// more than capture shots at one target, for example a 21st shot with capture 20, it drops the
    /// target and pauses for 0 to waitTimeRange seconds.
    /// </summary>
    private void NpcUpdate()
    {
        if (isSkill3Attack == true)
        {
            currentFish = null;
            AutoRotate();
        }
        if (waitTime > 0 && !isCrazy)
        {
            waitTime -= Time.deltaTime;
            if (isSendMsg == false)
            {
                mFishing.SendNpcLockFish(Uid, "0", 0);
                isSendMsg = true;
            }
            return;
        }
        if (isSendMsg == true && currentFish != null)
        {
            mFishing.SendNpcLockFish(Uid, currentFish.name, 1);
            isSendMsg = false;
        }
        if (isSkill3Attack == true)
        {
            FireBullet();
            if (npcLockBulletCount > capture)
            {
                currentFish = null;
                mFishing.SendNpcLockFish(Uid, "0", 0);
                //随机防守
                waitTime = UnityEngine.Random.Range(0f, waitTimeRange);
                npcLockBulletCount = 0;
            }
        }
        else
        {
            npcAutoAim();
            if (currentFish == null)
            {
                currentFish = npcLockFish();
                if (currentFish != null)
                {
                    mFishing.SendNpcLockFish(Uid, currentFish.name, 1);
                }
            }
            else
            {
                if (currentFish.IsKilled)
                {
                    currentFish = null;
                    mFishing.SendNpcLockFish(Uid, "0", 0);
                    //随机防守
                    waitTime = UnityEngine.Random.Range(0f, waitTimeRange);
                    npcLockBulletCount = 0;
                }
                FireBullet();
                if (npcLockBulletCount > capture)
                {
                    currentFish = null;
                    mFishing.SendNpcLockFish(Uid, "0", 0);
                    //随机防守
                    waitTime = UnityEngine.Random.Range(0f, waitTimeRange);
                    npcLockBulletCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Weighted draw over 0..99: 7, 8, 10, 10, 20, 15, 15 and 15 percent for the kinds in order.
    /// </summary>
    private FishDetailedKind RandomKind()
    {
        FishDetailedKind kind = FishDetailedKind.NORMAL;
        int index = UnityEngine.Random.Range(0, 100);
        if (index < 7)
        {
            kind = FishDetailedKind.WeiXingYuQun;
        }
        else if (index < 15)
        {
            kind = FishDetailedKind.WeiXingYu;
        }
        else if (index < 25)
        {
            kind = FishDetailedKind.XiaoXingYu;
        }
        else if (index < 35)
        {
            kind = FishDetailedKind.ZhongXingYu;
        }
        else if (index < 55)
        {
            kind = FishDetailedKind.DaXingYu;
        }
        else if (index < 70)
        {
            kind = FishDetailedKind.HuangJinYu;
        }
        else if (index < 85)
        {
            kind = FishDetailedKind.YuWang;
        }
        else
        {
            kind = FishDetailedKind.ZhaDan;
        }
        return kind;
    }
    /// <summary>
    /// Returns the first visible boss in list order, or null.
    /// </summary>
    private Game_Fish GetSuperBoss()
    {
        List<Game_Fish> _fishList = mFishing.FishList;
        for (int i = 0, len = _fishList.Count; i < len; i++)
        {
            Game_Fish fish = _fishList[i];
            if (fish != null && fish.isViewInCam(1,1) && fish is Boss_dasheng)
            {
                return fish;
            }
        }
        return null;
    }
    /// <summary>
    /// With the boss on screen and its break open: 50% break, 30% body, 20% a random kind. With the
    /// break closed: 70% body, 30% a random kind. Without a boss, always a random kind. If no
    /// visible fish has the drawn kind, it returns null and NpcUpdate tries again next frame.
    /// </summary>
    private Game_Fish npcLockFish()
    {
        List<Game_Fish> _fishList = mFishing.FishList;
        List<Game_Fish> fishList = new List<Game_Fish>();
        Game_Fish fishBoss = GetSuperBoss();
        if (fishBoss != null)
        {
            int index = UnityEngine.Random.Range(0, 100);
            Boss_dasheng boss = fishBoss as Boss_dasheng;
            if (boss.BreakState == Boss_dasheng.SkillBreakState.OPEN)
            {
                if (index < 50)
                {
                    attackPart = Game_Bullet.AttackPart.BREAK;
                    fishList.Add(boss);
                }
                else if (index < 80)
                {
                    attackPart = Game_Bullet.AttackPart.BODY;
                    fishList.Add(boss);
                }
                else
                {
                    FishDetailedKind tempKind = RandomKind();
                    for (int i = 0, len = _fishList.Count; i < len; i++)
                    {
                        Game_Fish fish = _fishList[i];
                        if (fish != null && fish.isViewInCam(1,1))
                        {
                            FishInfo finfo = FishDefine.getFishInfo(fish.fishId);
                            if (finfo.detailedKind == tempKind)
                            {
                                fishList.Add(fish);
                            }
                        }
                    }
                }
            }
            else
            {
                if (index < 70)
                {
                    attackPart = Game_Bullet.AttackPart.BODY;
                    fishList.Add(fishBoss);
                }
                else
                {
                    FishDetailedKind tempKind = RandomKind();
                    for (int i = 0, len = _fishList.Count; i < len; i++)
                    {
                        Game_Fish fish = _fishList[i];
                        if (fish != null && fish.isViewInCam(1,1))
                        {
                            FishInfo finfo = FishDefine.getFishInfo(fish.fishId);
                            if (finfo.detailedKind == tempKind)
                            {
                                fishList.Add(fish);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            FishDetailedKind tempKind = RandomKind();
            for (int i = 0, len = _fishList.Count; i < len; i++)
            {
                Game_Fish fish = _fishList[i];
                if (fish != null && fish.isViewInCam(1,1))
                {
                    FishInfo finfo = FishDefine.getFishInfo(fish.fishId);
                    if (finfo.detailedKind == tempKind)
                    {
                        fishList.Add(fish);
                    }
                }
            }
        }

        if (fishList.Count == 0)
        {
            return null;
        }
        int index2 = UnityEngine.Random.Range(0, fishList.Count);
        autoLockFish = fishList[index2];
        return autoLockFish;
    }

    /// <summary>
    /// A new target starts with a random pause of up to waitTimeRange and a fresh shot count.
    /// </summary>
    public void SetCurrentFish(Game_Fish fish)
    {
        currentFish = fish;
        if (currentFish != null)
        {
            waitTime = UnityEngine.Random.Range(0, waitTimeRange);
            npcLockBulletCount = 0;
        }
    }
    /// <summary>
    /// Shots per minute from the interval, for example 60 / 0.25 = 240, plus a random pause after a
    /// gun change.
    /// </summary>
    private void npcChangegun()
    {
        minuteBulletCount = (int)(60 / gun.intervalTime);
        waitTime = UnityEngine.Random.Range(changeGunTime1, changeGunTime2);
    }

    /// <summary>
    /// Loads NPC tuning into the static fields shared by all seats, and replaces the current gun's
    /// interval with the NPC interval.
    /// </summary>
    public void SetNpcInfo()
    {
        NpcInfo info = FishDefine.LoadNpcInfo();
        capture = info.capture;
        npcMultiple = info.multiple;
        changeFishTime1 = info.changeFishTime1;
        changeFishTime2 = info.changeFishTime2;
        changeGunTime1 = info.changeGunTime1;
        changeGunTime2 = info.changeGunTime2;

        gun.intervalTime = info.intervalTime;
        minuteBulletCount = (int)(60 / gun.intervalTime);
    }
#endregion
}
