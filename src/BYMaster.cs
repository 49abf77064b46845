/*
 * Runs one table of a fish-shooting game on the client. It picks a transport for the platform (a
 * PC window process, an in-process offline server or the shared socket) and sends JSON text
 * packages through DoSendPackage. It parses each incoming message and passes it, by its "tag",
 * through ProcesserMap to a Process* handler. The handlers update the shared seat objects in
 * mPlayers (renamed to player uids so PlayerWithId can find them), the fish in FishList, the path
 * objects in mFishes and the pending shots in bulletList, and they start the coin, reward, boss
 * and notice animations. Start must run before any message arrives, because it builds ProcesserMap
 * and DoSendPackage. Update flushes batched shot and hit messages, runs the camera shake and
 * drives the idle and network watchdogs, and a background thread started by the State setter
 * disconnects after a long pause.
 */
using UnityEngine;
using Altelix.Debuger;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Threading;
using DG.Tweening;
using System.IO;
using System.Text;

using Random = UnityEngine.Random;
using System.Linq;

/// <summary>
/// Derives from Game and overrides its socket callbacks (SocketReady, SocketReceiveMessage,
/// SocketDisconnect) and OnClickBack, so the same object is both the message sink and the exit
/// handler for the scene.
/// </summary>
public class BYMaster : Game {

    /// <summary>
    /// None is the start value, Play and Stop follow the parity of OnApplicationPause calls, and
    /// TimeOut is written only by the monitor thread once its countdown has run out.
    /// </summary>
    public enum GameState
    {
        None = 0,
        Play = 1,
        Stop = 2,
        TimeOut = 3
    }
    /// <summary>
    /// Seconds the pause monitor thread counts down before it disconnects; ShowTimeAlert also uses
    /// it as the number of seconds it shows before leaving.
    /// </summary>
    const int LeaveTimeOut = 30;
    /// <summary>
    /// Age limit in seconds, measured on the lClientTime clock, after which Hit drops a
    /// Server_Bullet from bulletList whether or not it was reported.
    /// </summary>
    const float BulletTimeOut = 10;
    /// <summary>
    /// Setting a state has side effects before the value is stored: Stop starts a new background
    /// countdown thread, Play aborts a running one, and None or TimeOut only store the value.
    /// </summary>
    public GameState State
    {
        get
        {
            return _state;
        }
        set
        {
            if(value == GameState.Stop)
            {
                // countDown is reset before the thread starts, because MonitorState reads and
                // decrements it from the worker thread.
                countDown = LeaveTimeOut;
                monitorThread = new Thread(MonitorState);
                // A background thread does not keep the process alive, so quitting while paused is
                // not held up by the sleeping countdown.
                monitorThread.IsBackground = true;
                monitorThread.Start();
                Debuger.Log("Stop");
            }
            else if (value == GameState.Play)
            {
                // Resuming before the countdown reaches zero kills the thread, so neither TimeOut
                // nor the disconnect happens.
                if(monitorThread != null && monitorThread.IsAlive)
                {
                    monitorThread.Abort();
                    monitorThread = null;
                }
                Debuger.Log("Play");
            }

            // The monitor thread writes _state directly, bypassing this setter and its thread
            // handling.
            _state = value;
        }
    }
    private GameState _state = GameState.None;
    private Thread monitorThread;
    /// <summary>
    /// Shared between the main thread (set in the State setter) and the monitor thread (counted
    /// down once per second).
    /// </summary>
    private int countDown;

    /// <summary>
    /// Shots this client fired that are waiting for a server ID and a hit report; Hit reports them
    /// and prunes them.
    /// </summary>
    public List<Server_Bullet> bulletList;
    public Self self;
    private Camera mCamera;
    private Camera uCamera;
    /// <summary>
    /// Set to 1 in Start; every OnApplicationPause adds one, an odd count means Play and an even
    /// one means Stop.
    /// </summary>
    private int pauseCount;
    public GameObject[] mPlayers;
    private Vector3 mWorldPosition;
    public Transform vCoin;
    private GameObject kCoinPrefab;
    public GameObject kAlertEnter;
    public GameObject kAlertTime;
    public GameObject kAlertMoney;
    /// <summary>
    /// lClientTime adds up Time.deltaTime each frame and is the clock for bullet ages in AddBullet
    /// and Hit.
    /// </summary>
    private float LClientAtomicTime;
    private float lClientTime;
    /// <summary>
    /// Seconds since the server last confirmed one of the local player's shots; after 60 seconds in
    /// FOOTBALL mode the idle alert starts.
    /// </summary>
    private float lFireSuccessInterval;
    /// <summary>
    /// Seconds since the last incoming message; SocketReceiveMessage resets it, and after 60
    /// seconds Update shows the network exit tip.
    /// </summary>
    private float lDontReceiveTime;
    [HideInInspector]
    public int exchange_count;
    [HideInInspector]
    public UILabel ShowUpOrDown;
    private GameObject panel_Ice;
    public GameObject effectIce;
    public Transform vCup;
    private GameObject mDieExplode;
    private GameObject scorePrefab;
    private GameObject boomEffPrefab;
    private UIFont font1;
    private UIFont font2;
    private UIFont font3;
    public CutWave cutWave;
    private GameObject shoalTip;
    private GameObject crazyCountDown;
    public GameObject effect_crazyBg;
    private GameObject _currentScene;
    private GameObject _nextScene;
    private int sceneNo;
    public GameObject notice;
    public UILabel noticeLabel;
    public TweenPosition noticeTweenP;
    public static float FishPauseDuration;
    [HideInInspector]
    public float mUnitMoney;
    /// <summary>
    /// Fish path objects returned by FishPathManager; destroyed entries stay until AddPathToList
    /// prunes them, so every loop over it checks for null.
    /// </summary>
    private List<GameObject> mFishes = new List<GameObject>();
    /// <summary>
    /// Maps a player uid to the server seat position; filled on enter and come, and the uid is
    /// removed on leave.
    /// </summary>
    public Dictionary<string, int> playerSeatIndex;
    public List<Game_Fish> FishList;
    public List<Game_Bullet> BulletList;
    private float _taskFinishTime;
    private int _crazyCount;
    private float _crazyDuration;
    private UI_Match uiMatch;
    private GameObject dropPrefab;
    public GameObject dropParent;
    private GameObject fishSound;
    public bool NpcControl = true;
    /// <summary>
    /// Message tag to handler; SocketReceiveMessage looks up the tag here, and the enter-time
    /// DNTGManager may add more entries.
    /// </summary>
    public Dictionary<string, Action<JSONObject>> ProcesserMap;
    /// <summary>
    /// Chosen once in Start to fit the platform; every Send* method goes through it.
    /// </summary>
    private Action<string> DoSendPackage;
    private BYServer byServer;
    private WindowsProcess windowProcess;
    private int themeIndex;
    private Transform SoundNode;
    public GameObject coinPos;
    public GameObject panel_error;
    public UILabel labelError;
    public GameObject panel_UpScoreTip;
    public UIGrid bossGrid;
    private GameObject bosstimePrefab;
    private GameObject rewardPrefab;
    private GameObject dsRewardPrefab;
    [HideInInspector]
    public Dictionary<int, int> propMap;
    private GameObject lobbyMSGReceive;
    private int enterTimes;
    /// <summary>
    /// changeIndex and originalIndex are -1 when no seat swap is active; VisualPosition sets them
    /// and the next ProcessEnter swaps the seats back.
    /// </summary>
    private int changeIndex = -1;
    private int originalIndex = -1;
    private UILabel gameDebugLb;
    private UIInput inputFishRate;
    private GameObject debugPanel;
    private UILabel resultLb1;
    private long lastScore;
    private long curScore;
    private List<Color> Colors;
    /// <summary>
    /// Shoot bodies from shoot_x messages, handled one at a time from the front by the
    /// AsyncDisposeShoot timer.
    /// </summary>
    private List<JSONObject> bulletCache = new List<JSONObject>();
    /// <summary>
    /// Maps the server's path type to the suffix of the "Solo" path group name; several types share
    /// the suffix "6", and a type not listed here is logged as an error.
    /// </summary>
    private Dictionary<int, string> pathTypeMap = new Dictionary<int, string>()
    {
        { 13, "6" },
        { 15, "1" },
        { 16, "2" },
        { 17, "3" },
        { 18, "4" },
        { 19, "5" },
        { 20, "8" },
        { 6, "6" },
        { 7, "6" },
        { 0, "0" }
    };
    private int bgMusicIndex;
    /// <summary>
    /// Background tracks cycled by GetNextBGMusic for DNTG_Game.
    /// </summary>
    private string[] bgm = new string[] { "theme20", "theme21" };
    [HideInInspector]
    public MatchManager match;
    private int receiveBulletNumber;
    /// <summary>
    /// cacheTime is the flush interval in seconds for the batched hit and shot caches, and
    /// totalTime is the Time.time at which Refresh flushes next.
    /// </summary>
    private float cacheTime = 1f;
    private float totalTime;
    private List<hitMsg> hitMessageCache = new List<hitMsg>();
    private List<shootMsg> shootMessageCache = new List<shootMsg>();
    /// <summary>
    /// Only read, in boomEffect, where it enables writing each fish-king sweep to a text file; it
    /// starts false.
    /// </summary>
    private bool outKingFishData;
    private Rect changeRect = new Rect(0, 0, 1, 1);
    /// <summary>
    /// addScore is the amount the up-score panel currently offers, and addStep is both the +/- step
    /// and the value it is reset to after OK or cancel.
    /// </summary>
    private long addScore = 200000;
    private int addStep = 200000;
    private GameObject btn_add;
    private GameObject btn_sub;
    private UILabel lab_score;
    /// <summary>
    /// Set by SocketDisconnect or CheckEnterMessage; OnClickBack in FOOTBALL mode uses it to pick
    /// between the desk list and the select scene.
    /// </summary>
    private bool isDisconnect;
    /// <summary>
    /// Static, so ClientIDs keep rising across tables in one run; starting at 1 keeps every
    /// ClientID positive.
    /// </summary>
    private static int fireBulletNumber = 1;
	
    #region Unity Methods

    protected void Awake()
    {
    }

	protected void OnEnable ()
    {

	}

	protected void OnDisable ()
    {
	}

    /// <summary>
    /// Re-enables the lobby receiver that Start switched off, so lobby messages resume after
    /// leaving the table.
    /// </summary>
    protected void OnDestroy()
    {
        if(lobbyMSGReceive != null)
        {
            lobbyMSGReceive.SetActive(true);
        }
    }
	
    /// <summary>
    /// Handlers are registered before any transport is set up, because the PC and offline
    /// transports send "ready" at once and their replies go through ProcesserMap.
    /// </summary>
    private void Start ()
    {
        lobbyMSGReceive = GameObject.Find("LobbyMsgReceiver");
        if(lobbyMSGReceive != null)
        {
            lobbyMSGReceive.SetActive(false);
        }
        mCamera = Camera.main;
        uCamera = UICamera.mainCamera;

        uiMatch = FKBY_Singleton<UI_Match>.Instance;

        // With a start of 1, the first OnApplicationPause makes the count 2 (Stop), the next makes
        // it 3 (Play), and so on.
        pauseCount = 1;

        playerSeatIndex = new Dictionary<string, int>();

        FishList = new List<Game_Fish>();

        FishPathManager.byMaster = this;

        bulletList = new List<Server_Bullet>();

        ProcesserRegister();

        // On PC, messages come in by the window process listener straight into
        // SocketReceiveMessage, and the back button is hidden because leaving quits the
        // application.
        if(Global.platform == Global.PlatformType.PlatformPC)
        {
            windowProcess = gameObject.AddComponent<WindowsProcess>();
            windowProcess.init();
            windowProcess.messageListener = SocketReceiveMessage;

            uiMatch.button_back.SetActive(false);

            DoSendPackage = windowProcess.SendPackage;

            DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        }
        else if(Global.platform == Global.PlatformType.PlatformOffline)
        {
            // Offline, an in-process BYServer plays the server role and calls back into this
            // object as its socket listener.
            byServer = gameObject.AddComponent<BYServer>();
            byServer.socketListener = this;

            DoSendPackage = byServer.SendMessage;

            DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        }
        else
        {
            // Any other platform uses the shared socket; in MATCH mode the enter message is
            // already stored in Match_Global.messageObj, so it is handled now instead of being
            // awaited.
            DoSendPackage = SendPackage;

            StartGameSocket();

            if(Global.gameMode == Global.GameMode.MATCH)
            {
                ProcessEnter(Match_Global.messageObj);
            }
        }
        kCoinPrefab = PoolDefine.getPrefab("coin");
        scorePrefab = PoolDefine.getPrefab("addScore");
        mDieExplode = PoolDefine.getPrefab("dieEffect");
        fishSound = PoolDefine.getPrefab("fishSound");

        boomEffPrefab = PoolDefine.getPrefab("boomEffect");

        // The "BossReward" asset is loaded twice with different last arguments: rewardPrefab is
        // used by BossReward and dsRewardPrefab by DSReward.
        bosstimePrefab = BYResourceManager.LoadAsset("Pool", "Boss_Time", false) as GameObject;
        rewardPrefab = BYResourceManager.LoadAsset("Pool", "BossReward", true) as GameObject;
        dsRewardPrefab = BYResourceManager.LoadAsset("Pool", "BossReward", false) as GameObject;

        // The three score fonts are chosen per catch by SpawnCoin: font1 or font2 for the local
        // player and font3 for other seats.
        font1 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore", true) as GameObject).GetComponent<UIFont>();
        font2 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore2", true) as GameObject).GetComponent<UIFont>();
        font3 = (BYResourceManager.LoadAsset("Atlas_Module_Font", "Number_fishScore3", true) as GameObject).GetComponent<UIFont>();

        GameObject soundNode = new GameObject("soundNode");
        soundNode.transform.parent = transform;
        SoundNode = soundNode.transform;
    }

    /// <summary>
    /// A fresh dictionary is built, so calling this again does not hit Dictionary.Add's
    /// duplicate-key exception. The keys are the "tag" values of incoming messages.
    /// </summary>
    public void ProcesserRegister()
    {
        ProcesserMap = new Dictionary<string, Action<JSONObject>>();
        ProcesserMap.Add("enter", ProcessEnter);
        ProcesserMap.Add("come", ProcessCome);
        ProcesserMap.Add("leave", ProcessLeave);
        ProcesserMap.Add("newfish", ProcessNewFish);
        ProcesserMap.Add("levelbegin", ProcessLevelBegin);
        ProcesserMap.Add("shoot", ProcessShoot);
        ProcesserMap.Add("shoot_x", ProcessShoot_X);
        ProcesserMap.Add("switch_cannon", ProcessSwitchCannon);        
        ProcesserMap.Add("hit", ProcessHit);
        ProcesserMap.Add("catchsweep", ProcessCatchsweep);
        ProcesserMap.Add("catchsweepresult", ProcessCatchsweepresult);
        ProcesserMap.Add("locktimeout", ProcessLocktimeout);
        ProcesserMap.Add("explode", ProcessExplode);
        ProcesserMap.Add("newtask", ProcessNewTask);
        ProcesserMap.Add("taskupdate", ProcessTaskUpdate);
        ProcesserMap.Add("taskfinish", ProcessTaskFinish);
        ProcesserMap.Add("taskfail", ProcessTaskFail);
        
        ProcesserMap.Add("effects", ProcessAuxiliaryEffects);
        ProcesserMap.Add("crazy", ProcessCrazy);
        ProcesserMap.Add("energy", ProcessEnergy);
        ProcesserMap.Add("mypool", ProcessMyHandselPool);
        ProcesserMap.Add("pool", ProcessHandselTotal);
        ProcesserMap.Add("unitgrow_start", ProcessUnitgrowStart);
        ProcesserMap.Add("unitgrowtip", ProcessUnitgrowTip);

        ProcesserMap.Add("newranks", ProcessNewRanks);
        ProcesserMap.Add("sendaward", ProcessSendAward);
        ProcesserMap.Add("waitingstep2", ProcessWaitingStep2);
        ProcesserMap.Add("control_info", ProcessGameDebug);
        ProcesserMap.Add("debugresult", ProcessDebugResult);

        ProcesserMap.Add("itemdrop", ProcessItemDrop);
        ProcesserMap.Add("npc_control", ProcessNpcControl);

        ProcesserMap.Add("fish_group", ProcessFishGroup);
        ProcesserMap.Add("lockon", ProcessLockon);
        ProcesserMap.Add("boss_coming", ProcessBossComing);
        ProcesserMap.Add("boss", ProcessBoss);
        ProcesserMap.Add("boss_shoot", ProcessBossShoot);
        ProcesserMap.Add("boss_reward", ProcessBossReward);
        ProcesserMap.Add("boss_leave", ProcessBossLeave);
        ProcesserMap.Add("bulletin", ProcessBulletin);

        ProcesserMap.Add("buy", ProcessBuyScore);
        ProcesserMap.Add("sell", ProcessSellScore);
        
        // The optional DNTGManager is given the filled map and this controller last, so it sees
        // every handler registered above.
        DNTGManager manager = GetComponent<DNTGManager>();
        if(manager != null)
        {
            manager.init(ProcesserMap, this);
        }
        
    }

    /// <summary>
    /// Flushing the batched messages runs every frame on all platforms; the timers below are
    /// skipped when Global.IsClient is set.
    /// </summary>
    private void Update()
    {
        Refresh();
        ShakeCameras();

        lClientTime += Time.deltaTime;
        if(!Global.IsClient)
        {
            lFireSuccessInterval += Time.deltaTime;
            // The activeSelf check keeps the alert from restarting while it is shown; it is
            // started by name so ProcessShoot can stop it by name.
            if(!kAlertTime.activeSelf && lFireSuccessInterval > 60 && Global.gameMode == Global.GameMode.FOOTBALL)
            {
                StartCoroutine("ShowTimeAlert");
            }

            if (_taskFinishTime > 0)
            {
                _taskFinishTime -= Time.deltaTime;
                // The remaining time is truncated for display, so 12.7 seconds shows as 12.
                uiMatch.UpdateTaskTime((int)_taskFinishTime);
            }

            lDontReceiveTime += Time.deltaTime;
            // Every incoming message resets lDontReceiveTime, so this fires only after 60 silent
            // seconds; it is reset here so the tip is not requested every frame.
            if(lDontReceiveTime > 60)
            {
                ExitTip("主人，您的网络出现问题了哦！");
                lDontReceiveTime = 0;
            }
        }
    }
        
    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Each call flips the state by parity. If the monitor thread has already timed out, the state
    /// is cleared and the table is left before the parity step runs.
    /// </summary>
    void OnApplicationPause()
    {
        pauseCount++;

        if(State == GameState.TimeOut)
        {
            State = GameState.None;

            OnClickBack();
        }
        if (pauseCount % 2 == 1)
        {
            State = GameState.Play;
        }
        else
        {
            State = GameState.Stop;
        }
    }

    /// <summary>
    /// Runs on the worker thread: one-second sleeps count countDown down, so from LeaveTimeOut (30)
    /// it finishes after about 30 seconds unless the thread is aborted on resume.
    /// </summary>
    private void MonitorState()
    {
        while(countDown > 0)
        {
            Thread.Sleep(1000);
            countDown--;
        }

        // Writing the field directly marks the timeout for the next OnApplicationPause, which then
        // leaves the table through OnClickBack.
        _state = GameState.TimeOut;
        SocketManager.Instance.Disconnect("Connect time out");
    }

    /// <summary>
    /// On PC the window process owns the connection, so only other platforms disconnect the socket
    /// here.
    /// </summary>
    void OnApplicationQuit()
    {
        if(Global.platform != Global.PlatformType.PlatformPC)
        {
            ExitGame();
        }
    }

    public void ExitGame()
    {
        // The listener is cleared before disconnecting, so this object is no longer registered to
        // receive the disconnect notification.
        SocketManager.Instance.socketListener = null;

        SocketManager.Instance.Disconnect("Exit from the game.");
    }

    #endregion

    #region SocketListener Methods

    /// <summary>
    /// Sends the same "ready" handshake that Start sends for the PC and offline transports, once
    /// the socket reports it is ready.
    /// </summary>
    public override void SocketReady()
    {
        base.SocketReady();

        DoSendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
    }

    /// <summary>
    /// Every message resets the network watchdog. The base class sees the message on all platforms
    /// except PC, and dispatch uses only the "tag"; "type" only appears in the log line for an
    /// unknown tag.
    /// </summary>
    public override void SocketReceiveMessage(string message)
    {
        lDontReceiveTime = 0;

        if (Global.platform != Global.PlatformType.PlatformPC)
        {
            base.SocketReceiveMessage(message);
        }      

        JSONObject messageObj = new JSONObject(message);
        string type = messageObj["type"].str;
        string tag = messageObj["tag"].str;

        Action<JSONObject> Handler = null;
        if (ProcesserMap.TryGetValue(tag, out Handler))
        {
            Handler(messageObj);
        }
        else
        {
            Debuger.Log("SocketReceiveMessage:Can't find type=" + type + ", tag=" + tag);
        }
    }


    /// <summary>
    /// Can run more than once per table; enterTimes tells the first entry (scene and music are set
    /// up) from later ones (seats are reset first).
    /// </summary>
    private void ProcessEnter(JSONObject messageObj)
    {
        enterTimes++;
        if (enterTimes > 1)
        {
            // Undoes the seat swap that VisualPosition made on the last entry, so server seat
            // numbers index mPlayers in their original order again.
            if (changeIndex != -1)
            {
                GameObject temp = mPlayers[changeIndex];
                mPlayers[changeIndex] = mPlayers[originalIndex];
                mPlayers[originalIndex] = temp;

                changeIndex = originalIndex = -1;
            }

            for (int i = 0, iMax = mPlayers.Length; i < iMax; i++)
            {
                GameObject seat = mPlayers[i];
                // Seats still named "player" were never renamed to a uid and are left as they are.
                if (seat.name == "player")
                    continue;

                Player player = seat.GetComponent<Player>();
                if (player == null)
                    continue;

                player.OnSetActive(false);
                player.ReSet();

                // A seat leaving while in crazy mode takes its share out of _crazyCount, which
                // ProcessCrazy raised when the mode started.
                if (player.kCannon.isCrazy)
                {
                    _crazyCount--;
                }

                player.kCannon.Reset();
            }
        }

        #region Test 临时修改 修改房间对应枪 
        if (Global.platform != Global.PlatformType.PlatformMoble)
        {
            Global.SetSpecialGunId(int.Parse(SocketConnectInfo.Instance.roomType));
        }
        #endregion
        int gunIndex = 0;
        //游戏ID 
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            gunIndex = 4;
        }
        // Global.gunArray is a colon-separated list; DNTG_Game reads entry 4 and others entry 0,
        // so DNTG_Game needs at least five entries. The gun is applied to every seat, occupied or
        // not.
        int gunId = int.Parse(Global.gunArray.Split(':')[gunIndex]);
        for (int i = 0, iMax = mPlayers.Length; i < iMax; i++)
        {
            GameObject perPlayer = mPlayers[i];
            perPlayer.GetComponent<Player>().kCannon.Init(gunId);
        }

        JSONObject body = messageObj["body"];
        JSONObject deskinfo = body["deskinfo"];

        exchange_count = (int)deskinfo["exchange_count"].n;
        mUnitMoney = deskinfo["unit_money"].f;
        // A negative unit_money stands for a fraction: -4 becomes 1/4 = 0.25 score per coin.
        if (mUnitMoney < 0)
        {
            mUnitMoney = 1 / Mathf.Abs(mUnitMoney);
        }
        
        List<JSONObject> members = body["memberinfos"].list;


        // Must run before the loop, since it may swap mPlayers entries and each member's position
        // is then used as an index into the swapped array.
        VisualPosition(members);

        for (int i = 0, iMax = members.Count; i < iMax; i++)
        {
            JSONObject member = members[i];
            //设置角色的信息
            int position = (int)member["position"].n;
            GameObject mPlayer = mPlayers[position];
            Player player = mPlayer.GetComponent<Player>();
            player.LoadPlayerInfo(member);
            // The seat object takes the uid as its name; PlayerWithId and the enter-reset loop
            // above depend on this.
            mPlayer.name = player.uid;

            // Only the local player's seat links its cannon to the Self controller and sets
            // mWorldPosition and curScore.
            if (ZentezaUser.Instance.uid.Equals(player.uid))
            {

                mWorldPosition = mPlayer.transform.position;
                // self player
                player.kCannon.coinEnd = mPlayer;
                player.kCannon.self = self;
                self.LoadInfo(player, member);
                self.SetSelfOnClick(player.kCannonLevel, player.gameObject);

                curScore = self.GetCurrentScore();
                if(Global.platform == Global.PlatformType.PlatformPC)
                {
                    ZentezaUser user = ZentezaUser.Instance;
                    // On PC the profile is copied from the member entry; the nickname's JSON
                    // quotes are stripped, while the money fields keep the text form of the JSON
                    // value.
                    user.bagMoney = member["score"].ToString();
                    user.avatarNo = (int)member["avatar_no"].n;
                    user.nickname = member["nickname"].ToString().Replace("\"", string.Empty);
                    Debuger.Log(user.nickname);
                    user.bankMoney = member["money"].ToString();
                    user.level = (int)member["level"].n;
                }

                uiMatch.UpdateInfo();
            }
            else
            {
                player.kCannon.coinEnd = mPlayer;
                player.SetOtherInfo(member);
            }
            playerSeatIndex[player.uid] = position;
            player.OnSetActive(true);
        }
        self.max_bullet_multiple_ = (int)deskinfo["max_bullet_multiple"].n;
        self.min_bullet_multiple_ = (int)deskinfo["min_bullet_multiple"].n;

        // The current multiple starts at the table minimum before SetMultiple shows it.
        self.current_bullet_mulriple_ = (int)deskinfo["min_bullet_multiple"].n;
        self.SetDifference();
        self.SetMultiple();
        self.gameObject.SetActive(true);

        // propMap is rebuilt only when the message carries myprops; each entry is [propId, count],
        // null entries are skipped, and a repeated propId would make Dictionary.Add throw.
        if (body.HasField("myprops"))
        {
             
            propMap = new Dictionary<int, int>();
            List<JSONObject> props = body["myprops"].list;
            if (props != null)
            {
                for (int i = 0, iMax = props.Count; i < iMax; i++)
                {
                    JSONObject prop = props[i];
                    if (prop.IsNull)
                        continue;
                    propMap.Add((int)prop[0].n, (int)prop[1].n);
                }
            }
        }
        
        int level_type = (int)deskinfo["level_type"].n;
        sceneNo = Global.sceneIndex;
        themeIndex = Global.themeIndex;

        // Test builds always use scene 1 and a random theme out of 18, 20 and 21.
        if(Global.gameTest)
        {
            sceneNo = 1;
            int[] themes = new int[] { 18, 20, 21 };
            themeIndex = themes[UnityEngine.Random.Range(0, themes.Length)];
        }

        // DNTG_Game picks scene 20 or 21 at random, only on the first entry, so later entries keep
        // the same map.
        if(PlatformGameDefine.game.GameName == "DNTG_Game" && enterTimes <= 1)
        {
            int[] scenes = new int[] { 20, 21 };
            sceneNo = scenes[UnityEngine.Random.Range(0, scenes.Length)];
            
        }

        // A scene index of 0 falls back to scene 13.
        if (sceneNo == 0)
        {
            sceneNo = 13;
        }
        // The map is only created once; later entries reuse _currentScene, which SceneLighting
        // also relies on.
        if (enterTimes <= 1)
        {
            _currentScene = SpawnScene(sceneNo);
        }

        if(PlatformGameDefine.game.GameName == "DNTG_Game" && enterTimes <= 1)
        {
            // GetNextBGMusic advances before returning, so the first DNTG_Game entry plays bgm[1],
            // "theme21".
            string themeName = GetNextBGMusic(false);
            Global.instance.StartMuisc(themeName, 0.9f);
        }
        else if (PlatformGameDefine.game.GameName == "FKBY_Game" && enterTimes <= 1)
        {
            Global.instance.StartMuisc("theme" + themeIndex, 0.9f);
        }

        GameObject loadPanel = GameObject.Find("LoadingPanel");
        if (loadPanel != null)
            Destroy(loadPanel);
    }

    /// <summary>
    /// When the local user's server seat is above 3, it swaps that seat object with a random one
    /// among seats 0 to 3 (Random.Range with ints excludes the maximum), so the local player is
    /// drawn in one of the first four places. It stops at the local user's entry; a seat of 0 to 3
    /// changes nothing.
    /// </summary>
    private void VisualPosition(List<JSONObject> memberInfos)
    {
        // 找到自己的座位。
        for (int i = 0, max = memberInfos.Count; i < max; i++)
        {
            JSONObject info = memberInfos[i];

            int seat = (int) info["position"].n;
            string uid = info["uid"].ToString();
            if (uid.Equals(ZentezaUser.Instance.uid) && seat > 3)
            {
                int index = Random.Range(0, 4);
                GameObject temp = mPlayers[index];
                mPlayers[index] = mPlayers[seat];
                mPlayers[seat] = temp;

                originalIndex = seat;
                changeIndex = index;

                return;
            }
        }
    }

    /// <summary>
    /// Builds the asset name from the level, so level 13 loads "Map/map013.prefab". With effects
    /// turned off, it disables only the first FishOffsetAnim and stops only the first
    /// ParticleSystem found in the new scene.
    /// </summary>
    private GameObject SpawnScene(int level)
    {
       GameObject scene = BYResourceManager.LoadAsset("Map", "Map/map0" + level + ".prefab", false) as GameObject;

       GameObject current = UnityEngine.Object.Instantiate(scene);

        if (Global.Effect == false)
        {
            FishOffsetAnim copm = (FishOffsetAnim)current.GetComponentInChildren(typeof(FishOffsetAnim));
            if (copm != null)
            {
                copm.enabled = false;
            }

            ParticleSystem ps = (ParticleSystem)current.GetComponentInChildren(typeof(ParticleSystem));
            if (ps != null)
            {
                ps.Stop();
            } 
        }
        
        return current;
    }
    
    /// <summary>
    /// Seats one newcomer the same way ProcessEnter seats other players, then calls
    /// self.sendAuxiliaryEffects once the newcomer is seated.
    /// </summary>
    private void ProcessCome(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];

        JSONObject member = body["memberinfo"];
        int position = (int)member["position"].n;

        GameObject mPlayer = mPlayers[position];
        Player player = mPlayer.GetComponent<Player>();
        player.LoadPlayerInfo(member);
        mPlayer.name = player.uid;
        player.OnSetActive(true);
        playerSeatIndex[player.uid] = position;
        player.SetOtherInfo(member);
        self.sendAuxiliaryEffects();
    }

    private void ProcessLeave(JSONObject messageObj)
    {
        // The body is the leaving player's uid; the seat object keeps its name, and
        // playerSeatIndex drops the uid even when no seat matched.
        string uid = messageObj["body"].ToString();

        Player leaver = PlayerWithId(uid);
        if (leaver != null)
        {
            leaver.OnSetActive(false);
            leaver.ReSet();

            if (leaver.kCannon.isCrazy)
            {
                _crazyCount--;
            }
        }
        playerSeatIndex.Remove(uid);
    }

    /// <summary>
    /// The amount is written into the JSON body as a float; the server's "buy" reply is handled by
    /// ProcessBuyScore.
    /// </summary>
    public void SendBuyScore(long score)
    {
        JSONObject message = new JSONObject();
        message.AddField("type", "fish");
        message.AddField("tag", "buy");
        message.AddField("body", (float)score);
        DoSendPackage(message.ToString());
    }

    public void SendSellScore()
    {
        JSONObject message = new JSONObject();
        message.AddField("type", "fish");
        message.AddField("tag", "sell");
        DoSendPackage(message.ToString());
    }

    /// <summary>
    /// Body is [uid, score, coin]; only the local player's score and coins are updated, other seats
    /// are left alone.
    /// </summary>
    private void ProcessBuyScore(JSONObject message)
    {
        JSONObject body = message["body"];
        string uid = body[0].ToString();
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            long score = (long)body[1].n;
            float coin = body[2].f;
            self.SetScore(score);
            self.SetCurrentCoin(coin);
        }
    }

    /// <summary>
    /// Body is [uid, coin]; selling clears the local score to 0 and sets the returned coin total.
    /// </summary>
    private void ProcessSellScore(JSONObject message)
    {
        JSONObject body = message["body"];
        string uid = body[0].ToString();
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            float coin = body[1].f;
            long score = 0;
            self.SetScore(score);
            self.SetCurrentCoin(coin);
        }
    }

    /// <summary>
    /// Body is [flag, seconds]; any flag other than "0" shows the wait message for that many
    /// seconds.
    /// </summary>
    private void ProcessFishGroup(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        bool isfishgroup = !body[0].ToString().Equals("0");
        float time = body[1].f;
        if (isfishgroup)
        {
            UIHelper.ShowMessage("鱼阵中，请等待", time);
        }
    }
    /// <summary>
    /// Body is [uid, fishId, lockFlag]. It only applies while NpcControl is false; a flag of "1"
    /// locks the cannon onto the fish whose object name equals the id, a fish id with no match
    /// leaves the lock as it was, and any other flag clears the lock.
    /// </summary>
    private void ProcessLockon(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        string fishid = body[1].ToString();
        bool isLock = body[2].ToString().Equals("1");
        Player player = PlayerWithId(uid);
        if (player != null && !NpcControl)
        {
            if (!isLock)
            {
                player.kCannon.SetCurrentFish(null);
            }
            else
            {
                int fishCount = FishList.Count;

                for (int i = 0, iMax = fishCount; i < iMax; i++)
                {
                    Game_Fish perFish = FishList[i];
                    if (perFish != null && perFish.name.Equals(fishid))
                    {
                        player.kCannon.SetCurrentFish(perFish);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Body is the countdown length in whole seconds.
    /// </summary>
    private void ProcessBossComing(JSONObject messageObj)
    {
        int time = (int)messageObj["body"].n;
        SpwanCountDown(time);
    }

    /// <summary>
    /// The end time is fixed once, and every 0.2 seconds the remaining time is recomputed from
    /// Time.time, so the display does not drift. It shows mm:ss (125 gives "02:05"), and at zero
    /// the widget is recycled and the grid laid out again.
    /// </summary>
    private IEnumerator BossComingCountDown(GameObject go, int countDownTime)
    {
        if (go == null)
            yield break;

        int remainTime = countDownTime;
        float endTime = remainTime + Time.time;

        UILabel lb = go.transform.FindChild("time").GetComponent<UILabel>();

        lb.text = (remainTime / 60).ToString("00") + ":" + (remainTime % 60).ToString("00");

        while (true)
        {
            if (remainTime <= 0)
            {
            
                go.Recycle();
                bossGrid.repositionNow = true;
                yield break;
            }
            yield return new WaitForSeconds(0.2f);
            remainTime = (int)(endTime - Time.time);

            // Stops quietly if the label was destroyed along with its widget.
            if (lb == null)
                yield break;

            lb.text = (remainTime / 60).ToString("00") + ":" + (remainTime % 60).ToString("00");
        }
    }
    /// <summary>
    /// 生成boss倒计时控件
    /// </summary>
    public void SpwanCountDown(int time,Boss_dasheng.BossType type = Boss_dasheng.BossType.NONE)
    {
        // The widget is spawned under bossGrid; its sprite defaults to "boss" and changes only for
        // the two named boss types.
        GameObject go = bosstimePrefab.Spawn(bossGrid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        UISprite sp = go.transform.FindChild("boss").GetComponent<UISprite>();
        string spriteName = "boss";
        if (type == Boss_dasheng.BossType.NONE)
        {
            spriteName = "boss";
        }
        else if (type == Boss_dasheng.BossType.NIUMOWANG)
        {
            spriteName = "boss_niu";
        }
        else if (type == Boss_dasheng.BossType.NEZHA)
        {
            spriteName = "boss_nezha";
        }
        sp.spriteName = spriteName;
        // Tells the grid to lay out its children again so the new widget takes its slot.
        bossGrid.repositionNow = true;
        StartCoroutine(BossComingCountDown(go, time));
    }

    /// <summary>
    /// The boss most recently spawned by ProcessBoss; reward, leave and SendNpcShoot all use it.
    /// </summary>
    Boss_zhangyu zyBoss;
    private void ProcessBoss(JSONObject messageObj)
    {
        // Body is [fishId, id, ownerId, fishList, time, npcBossTime]. The boss object is named
        // after the server id so FishWithId can find it, and AddFish registers it in FishList.
        JSONObject body = messageObj["body"];
        int fishId = (int)body[0].n;
        int id = (int)body[1].n;
        int ownerId = (int)body[2].n;
        List<JSONObject> fishList = body[3].list;

        int time = (int)body[4].n;
        int npcBossTime = (int)body[5].n;
        SpwanCountDown(time);
        
        GameObject fishPrefab = FishDefine.getFish(fishId);
        zyBoss = Instantiate<GameObject>(fishPrefab).GetComponent<Boss_zhangyu>();
        zyBoss.fishId = fishId;
        zyBoss.ID = id;
        zyBoss.name = id.ToString();
        AddFish(zyBoss);

        UIHelper.bossTip(fishId);
    }

    private void ProcessBossShoot(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int fishId = (int)body[0].n;
        int skillType = (int)body[1].n;
    }

    private void ProcessBossReward(JSONObject messageObj)
    {
        // Body is [uid, rewardId, rewardNum, fishId]; it needs zyBoss from an earlier boss
        // message, because the reward starts at that boss's position.
        JSONObject body = messageObj["body"];

        int uid = (int)body[0].n;
        int rewardId = (int)body[1].n;
        int rewardNum = (int)body[2].n;
        int fishId = (int)body[3].n;
        zyBoss.RewardEffect();
        BossReward(uid.ToString(), rewardId, rewardNum, zyBoss.GetFishPos());
    }

    /// <summary>
    /// Only for a seated uid. The reward spawns under vCoin at the world position converted to UI
    /// space, moves over 2 seconds to a point 0.4 times the seat's y scale above the seat, then
    /// shrinks to nothing over 1 second and is recycled.
    /// </summary>
    public void BossReward(string uid, int id, int num, Vector3 worldPos)
    {
        Player player = PlayerWithId(uid);
        if(player != null)
        {
            Vector3 uiPos = UIHelper.WorldToUI(worldPos);
            GameObject rewardObj = rewardPrefab.Spawn(vCoin);
            UILabel lb = rewardObj.transform.FindChild("num").GetComponent<UILabel>();
            lb.text = num.ToString();
            UISprite sp = rewardObj.transform.FindChild("name").GetComponent<UISprite>();
            GameObject sceneUI = BYResourceManager.LoadAsset("Atlas_GameUI", "GameUI.prefab", false) as GameObject;
            sp.atlas = sceneUI.GetComponent<UIAtlas>();
            sp.spriteName = "boss";
            rewardObj.transform.position = uiPos;
            rewardObj.transform.localScale = Vector3.one;

            Vector3 endPos = player.transform.position;
            endPos.y += 0.4f * player.transform.localScale.y;
            AudioHelper.getInstance().PlayEffectSound("ui_winning1");
            rewardObj.transform.DOMove(endPos, 2).OnComplete(() => {
                rewardObj.transform.DOScale(Vector3.zero, 1).OnComplete(() => {
                    rewardObj.Recycle();
                });
            });
        }
    }


    /// <summary>
    /// Same flight as BossReward, but uses dsRewardPrefab and keeps the prefab's own sprite instead
    /// of setting the "boss" sprite.
    /// </summary>
    public void DSReward(string uid, int id, int num, Vector3 worldPos)
    {
        Player player = PlayerWithId(uid);
        if (player == null)
            return;
        Vector3 uiPos = UIHelper.WorldToUI(worldPos);
        GameObject rewardObj = dsRewardPrefab.Spawn(vCoin);
        UILabel lb = rewardObj.transform.FindChild("num").GetComponent<UILabel>();
        lb.text = num.ToString();
        rewardObj.transform.position = uiPos;
        rewardObj.transform.localScale = Vector3.one;

        Vector3 endPos = player.transform.position;
        endPos.y += 0.4f * player.transform.localScale.y;
        AudioHelper.getInstance().PlayEffectSound("ui_winning1");
        rewardObj.transform.DOMove(endPos, 2).OnComplete(() => {
            rewardObj.transform.DOScale(Vector3.zero, 1).OnComplete(() => {
                rewardObj.Recycle();
            });
        });
        
    }

    /// <summary>
    /// AddFishToScreen calls this with null when a fish array starts; messageObj is not read, so
    /// any boss still on screen leaves either way.
    /// </summary>
    private void ProcessBossLeave(JSONObject messageObj)
    {
        if(zyBoss != null)
        {
            zyBoss.Leave();
            zyBoss.OnDead();
            zyBoss.RecycleColliders();
        }
    }


    /// <summary>
    /// Body is a list of stat objects; one formatted block per entry, separated by blank lines,
    /// fills a debug label that is found by scene path and activated on first use.
    /// </summary>
    private void ProcessGameDebug(JSONObject messageObj)
    {
        List<JSONObject> info = messageObj["body"].list;

        string contentInfo = string.Empty;
        for (int i = 0, iMax = info.Count; i < iMax; i++)
        {
            JSONObject obj = info[i];
            string step = obj["step"].ToString();
            string level = obj["level"].ToString();
            string bulletNumber = obj["bullet_num"].ToString();
            string cost = obj["cost_money"].ToString();
            string win = obj["win_money"].ToString();
            string reward = obj["reward_value"].ToString();
            string realReward = obj["real_reward"].ToString();
            string bulletScore = obj["bullet_score"].ToString();
            string bomb = obj["bomb_pool"].ToString();
            string newbee = obj["newbee"].ToString();
            string deskStateBonus = obj["desk_state_bonus"].ToString();
            string controlLevelBonus = obj["control_level_bonus"].ToString();
            string deskMemberBonus = obj["desk_member_bonus"].ToString();
            string beginBonus = obj["begin_bonus"].ToString();
            string newbeeBonus = obj["newbee_bonus"].ToString();
            string rateBonus = obj["rate_bonus"].ToString();
            string deskState = obj["desk_state"].ToString();

            contentInfo += String.Format("总玩手数:{0},当前阶段:{1},当前控制等级:{2},当前返奖率:{3},实际返奖率:{4},桌子状态命中率增加:{5},个人玩分:{6},个人赢分:{7},个人状态命中率增加:{8},随机命中率:{9},初始命中率:{10},新人命中率:{11},当前有效命中率增加:{12},桌子状态:{13},上次射击倍率:{14},炸弹彩金:{15},新手点数:{16}", bulletNumber, step, level, reward, realReward, deskStateBonus, cost, win, controlLevelBonus, deskMemberBonus, beginBonus, newbeeBonus, rateBonus, deskState, bulletScore, bomb, newbee);
            contentInfo += "\r\n\r\n";
        }

        if(gameDebugLb == null)
        {
            GameObject test_gameDebug = GameObject.Find("UI Root/Panel_Game/test_gameDebug");
            test_gameDebug.SetActive(true);
            gameDebugLb = test_gameDebug.GetComponent<UILabel>();
        }
        gameDebugLb.text = contentInfo;
    }

    private void SendGameDebugRequest()
    {
        string message = "{\"type\":\"game_debug\", \"tag\":\"control_info\", \"body\":0}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Clears the old result rows, asks the server to start the fish-rate test, shows the start
    /// button and begins writing the score to a file every 5 seconds.
    /// </summary>
    public void SendTestFishRate()
    {
        Transform grid = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/Grid").transform;

        for (int i = grid.childCount - 1; i >= 0; i--)
        {
            Transform child = grid.GetChild(i);
            if(child != null)
            {
                Destroy(child.gameObject);
            }
        }
        
        string message = "{\"type\":\"game_debug\", \"tag\":\"test_fishrate\", \"body\":[]}";
        DoSendPackage(message);

        GameObject.Find("UI Root/Panel_Game/btn_testStart").SetActive(true);
        StartCoroutine(RecordScore());
    }
    
    System.IO.FileStream fs;
    System.IO.StreamWriter sw;
    /// <summary>
    /// FileMode.Create truncates any earlier file for the same username; the loop has no exit, so
    /// it writes until the coroutine is stopped or this object goes away.
    /// </summary>
    IEnumerator RecordScore()
    {
        fs = new System.IO.FileStream(Application.streamingAssetsPath + "/" + ZentezaUser.Instance.username + ".txt", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
        sw = new System.IO.StreamWriter(fs, System.Text.Encoding.UTF8);
        // Each score reaches the file as it is written; the writer is never closed.
        sw.AutoFlush = true;

        while (true)
        {
            sw.WriteLine(self.player.Score.ToString());
            yield return new WaitForSeconds(5);
        }
    }
    
    public void SendGetDebugResult()
    {
        string message = "{\"type\":\"game_debug\", \"tag\":\"debugresult\", \"body\":[]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// The totals add crazy-mode cost and win to the normal ones. Old rows are destroyed first, and
    /// each fish gets a row cloned from the "info" template with id and name, kills, win, cost and
    /// cost/win (cost 300 and win 150 give 2; float division by a win of 0 gives Infinity rather
    /// than an exception).
    /// </summary>
    private void ProcessDebugResult(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string cost = body["cost_money"].ToString();
        string win = body["win_money"].ToString();
        string reward = body["reward"].ToString();
        string realReward = body["real_reward"].ToString();
        string crazyWin = body["crazy_win"].ToString();
        string crazyCost = body["crazy_cost"].ToString();

        string info = String.Format("测试期间消耗的分:{0},测试期间赢的分:{1},总返奖率:{2},实际返奖率:{3},狂暴赢的分:{4},狂暴消耗的分:{5}", float.Parse(cost) + float.Parse(crazyCost), float.Parse(win) + float.Parse(crazyWin), reward, realReward, crazyWin, crazyCost);

        List<JSONObject> fishes = body["fishes"].list;

        
        if (resultLb1 == null)
        {
            GameObject test_result1= GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/1");
            resultLb1 = test_result1.GetComponent<UILabel>();
        }

        UIGrid grid = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/Grid").GetComponent<UIGrid>();

        for(var i = grid.transform.childCount - 1; i >= 0; i--)
        {
            Transform t = grid.transform.GetChild(i);
            Destroy(t.gameObject);
        }

        GameObject prefab = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/info");

        for (int i = 0, iMax = fishes.Count; i < iMax; i++)
        {
            JSONObject fish = fishes[i];
            int id = (int)fish[0].n;
            int killed = (int)fish[1].n;
            string win_m = fish[2].ToString();
            string cost_m = fish[3].ToString();

            Transform row = Instantiate<GameObject>(prefab).transform;
            row.FindChild("1").GetComponent<UILabel>().text = string.Concat(id, FishDefine.getFishInfo(id).name);
            row.FindChild("2").GetComponent<UILabel>().text = killed.ToString();
            row.FindChild("3").GetComponent<UILabel>().text = win_m;
            row.FindChild("4").GetComponent<UILabel>().text = cost_m;
            row.FindChild("5").GetComponent<UILabel>().text = ((float.Parse(cost_m) / float.Parse(win_m))).ToString();
            row.SetParent(grid.transform);
            row.localScale = Vector3.one;
            row.localPosition = Vector3.zero;
            row.gameObject.SetActive(true);

        }
        grid.repositionNow = true;


        resultLb1.text = info;
    }


    /// <summary>
    /// Toggles the debug panel, found by its scene path on first use.
    /// </summary>
    public void ShowHideDebugPanel()
    {
        if(debugPanel == null)
        {
            debugPanel = GameObject.Find("UI Root/Panel_Game/PanelGameDebug");
        }

        debugPanel.SetActive(!debugPanel.activeSelf);
    }

    /// <summary>
    /// Appends the local score plus the coin value in score units (score 500, 20 coins at unit 10
    /// give 700) to a per-uid file. If the file has already reached 3 MiB (3,145,728 bytes), it is
    /// reopened in overwrite mode, so it starts over with this line.
    /// </summary>
    private void RecordScore(bool timeStamp)
    {
        lastScore = curScore;
        curScore = self.GetCurrentScore();
        double coin = self.GetCurrentCoin();
        curScore = curScore + (long)(coin * mUnitMoney);
        string content = curScore.ToString();
        string path = Application.streamingAssetsPath + "/ScoreRecord_" + ZentezaUser.Instance.uid + ".txt";
        System.IO.StreamWriter writer = new System.IO.StreamWriter(path, true, Encoding.UTF8);
        if (writer.BaseStream.Length >= 3 * 1024 * 1024)
        {
            writer.Close();
            writer = new System.IO.StreamWriter(path, false, Encoding.UTF8);
        }
        writer.WriteLine(content);
        writer.Close();
    }

    /// <summary>
    /// Body is [uid, score, money]; ShowUpOrDown shows the money even when the uid has no seat.
    /// </summary>
    private void ProcessBuy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.Score = (int)body[1].n;
            player.money = (int)body[2].n;
        }
        ShowUpOrDown.text = body[2].n.ToString();
    }

    /// <summary>
    /// Body is [uid, money]; the seat's score goes to 0 and ShowUpOrDown shows the money.
    /// </summary>
    private void ProcessSell(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.Score = 0;
            player.money = (int)body[1].n;
        }
        ShowUpOrDown.text = body[1].n.ToString();
    }

    private void ProcessNewFish(JSONObject messageObj)
    {
        AddFishToScreen(messageObj["body"], true);
    }

    private void ProcessLevelBegin(JSONObject messageObj)
    {
    }

    /// <summary>
    /// Body is [uid, speed, autoShoot, lockFishKing, lockBigFish]; the local user's own echo is
    /// ignored, and for other seats any flag set to 1 turns the skill effect on, otherwise it is
    /// turned off.
    /// </summary>
    private void ProcessAuxiliaryEffects(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int isSpeed = (int)body[1].n;
        int isAutoShoot = (int)body[2].n;
        int isLockFishKing = (int)body[3].n;
        int isLockBigFish = (int)body[4].n;
        if (!ZentezaUser.Instance.uid.Equals(uid.ToString()))
        {
            Player player = PlayerWithId(uid.ToString());
            // A player who just left has no seat.
            if (player == null)
            {
                return;
            }
            if (isSpeed == 1 || isAutoShoot == 1 || isLockFishKing == 1 || isLockBigFish == 1)
            {
                player.SetSkillEffect(true);
            }
            else
            {
                player.SetSkillEffect(false);
            }
        }
    }

    /// <summary>
    /// Sends the four flags in the same order ProcessAuxiliaryEffects reads them.
    /// </summary>
    public void SendAuxiliaryEffects(int isSpeed, int isAutoShoot, int isLockFishKing, int isLockBigFish)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"effects\", \"body\":[" + isSpeed + "," + isAutoShoot + "," + isLockFishKing + "," + isLockBigFish + "]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Shared by the error panels: OK leaves the table through OnClickBack, and cancel does
    /// nothing.
    /// </summary>
    public void ButtonErrorQuitHandle(GameObject go)
    {
        if(go.name.Equals("Button_OK"))
        {
			OnClickBack();
        }else if(go.name.Equals("Button_Canel"))
        {
        }
    }

    /// <summary>
    /// Only records the disconnect; OnClickBack reads the flag later to pick the scene to go back
    /// to.
    /// </summary>
    public override void SocketDisconnect(string disconnectInfo)
    {
        isDisconnect = true;
    }

    public void ButtonErrorBackToSelect(GameObject go)
    {
        BackToSelect();
    }

    /// <summary>
    /// Yielding the manager object waits one frame before connecting again and restarting the game
    /// load.
    /// </summary>
    private IEnumerator Reconnect()
    {
        var manager = SocketManager.Instance;
        yield return manager;
        manager.Connect(SocketConnectInfo.Instance, null , true);
        BYResourceManager.StartGame();
    }

    /// <summary>
    /// If the loading panel is still up, a UICamera is added to its camera so its buttons take
    /// input, and its error panel is shown with OK routed to ButtonErrorQuitHandle.
    /// </summary>
    private void CheckEnterMessage()
    {
        GameObject loadPanel = GameObject.Find("LoadingPanel");
        if (loadPanel != null)
        {
            loadPanel.GetComponentInChildren<Camera>().gameObject.AddComponent<UICamera>();
            GameObject errorObj = loadPanel.transform.FindChild("Panel_error").gameObject;
            errorObj.SetActive(true);
            isDisconnect = true;

            UIEventListener.Get(errorObj.transform.FindChild("Button_OK").gameObject).onClick = ButtonErrorQuitHandle;
        }
    }

    /// <summary>
    /// Clears the listener before disconnecting, refreshes the user info, then loads the login
    /// scene in test builds and the select scene otherwise.
    /// </summary>
    private void BackToSelect()
    {
        SocketManager.Instance.socketListener = null;
        SocketManager.Instance.Disconnect("Quit from the playing game.");

        ZentezaUserUpdate.Instance.UpdateInfoNow();

        if(Global.gameTest)
        {
            BYResourceManager.LoadLevel("FKBY_Login");
        }
        else
        {
            BYResourceManager.LoadLevel("FKBY_Select");
        }
    }

    /// <summary>
    /// Any loading panel is destroyed first. What follows depends on the platform: mobile hands
    /// over to the base class, the independent build disconnects and loads a scene by game mode,
    /// and PC quits the application.
    /// </summary>
    public override void OnClickBack()
    {
        GameObject loadPanel = GameObject.Find("LoadingPanel");
        if (loadPanel != null)
        {
            Destroy(loadPanel);
        }

        if (Global.platform == Global.PlatformType.PlatformMoble)
        {
            Cursor.visible = true;
            Global.DestroyDontDesObj();
            base.OnClickBack();
        }
        else if (Global.platform == Global.PlatformType.PlatformIndependent)
        {
            SocketConnectInfo.Instance.roomFixseat = true;
            Game.socketManager.socketListener = null;
            Game.socketManager.Disconnect("Exit from the game.");
            // In FOOTBALL mode a table left normally returns to the desk list, while one left
            // after a disconnect returns to the select scene.
            if (Global.gameMode == Global.GameMode.FOOTBALL)
            {
                if (!isDisconnect)
                {
                    BYResourceManager.LoadLevel("FKBY_Desks");
                }
                else
                {
                    BYResourceManager.LoadLevel("FKBY_Select");
                }
            }
            else if (Global.gameMode == Global.GameMode.MATCH)
            {
                BYResourceManager.LoadLevel("FKBY_Select");
            }
        }
        else if (Global.platform == Global.PlatformType.PlatformPC)
        {
            Game.socketManager.socketListener = null;
            Application.Quit();
        }
    }

    private void PlayEffectMusic(int effectIndex)
    { 
    }

    #endregion
    #region process messageObj

    /// <summary>
    /// Body is [fishID, uid, bulletType, seconds]. A seat that is already crazy is skipped, so a
    /// repeated message does not raise _crazyCount twice. The local player gets the countdown bar,
    /// darker scene lighting and a vibration; other seats get their "kuanghuan" effect for one
    /// particle lifetime.
    /// </summary>
    private void ProcessCrazy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string fishID = body[0].ToString();
        int uid = (int)body[1].n;
        int bulletType = (int)body[2].n;
        float time = body[3].f;

        Player player = PlayerWithId(uid.ToString());
        // A player who just left has no seat.
        if (player == null || player.kCannon.isCrazy)
        {
            return;
        }
        player.StartCrazy(fishID, time);

        if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
        {
            _crazyDuration = time;
            StartCoroutine(_rageCountDown(bulletType));

            SceneLighting(true);
            UIHelper.VibrateEffect();
        }
        else
        {
            GameObject rageEffect = player.transform.Find("kuanghuan").gameObject;
            rageEffect.SetActive(true);
            string objname = "fkzzd";
            // The weapon's crazyMode (1, 2 or 3) picks the child effect shown; any other mode
            // keeps "fkzzd".
            WeaponInfo weapon = WeaponDefine.getWeaponInfo(bulletType);
            if (weapon.crazyMode == 1)
            {
                objname = "fkzzd";
            }
            else if (weapon.crazyMode == 2)
            {
                objname = "sry";
            }
            else if (weapon.crazyMode == 3)
            {
                objname = "ltwj";
            }

            Transform content = rageEffect.transform.FindChild("content");
            Transform effect = content.FindChild(objname);
            // The effect is loaded from the pool and parented under "content" only the first time;
            // after that the existing child is reused.
            if(effect == null)
            {
                GameObject effectPrefab = BYResourceManager.LoadAsset("Pool", objname, false) as GameObject;
                if(effectPrefab != null)
                {
                    effect = effectPrefab.Spawn(content).transform;
                    effect.name = objname;
                    effect.parent = content;
                    effect.localPosition = Vector3.zero;
                    effect.localEulerAngles = Vector3.zero;
                    effect.localScale = Vector3.one;
                }
            }
            // Only the child named for this mode is left active, so a seat that earlier used
            // another mode shows just the new one.
            for(int i = 0, imax = content.childCount; i < imax; i++)
            {
                Transform child = content.GetChild(i);
                if (child.name.Equals(objname))
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }

            StartCoroutine(waitDisable(rageEffect));
        }
        _crazyCount++;
        Debuger.LogWarning("crazyStart");
    }

    /// <summary>
    /// Waits for the longest start lifetime among the particle systems under go, then hides go. At
    /// least one ParticleSystem must be present, since LINQ Max throws on an empty list.
    /// </summary>
    private IEnumerator waitDisable(GameObject go)
    {
        List<float> lifetimes = new List<float>();

        ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0, iMax = pss.Length; i < iMax; i++)
        {
            ParticleSystem ps = pss[i];
            lifetimes.Add(ps.startLifetime);
        }

        yield return new WaitForSeconds(lifetimes.Max());

        go.SetActive(false);
    }

    /// <summary>
    /// The bar is created once and reused. Fill drops from 1 by deltaTime/_crazyDuration each
    /// frame, so a 10 second mode empties in about 10 seconds and turns red in the last 2.5 seconds
    /// (fill at or below 0.25). At the end it hides and resets to full white.
    /// </summary>
    private IEnumerator _rageCountDown(int bulletType)
    {
        if (crazyCountDown == null)
        {
            crazyCountDown = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "Panel_rageCountDown.prefab", true));
            crazyCountDown.transform.parent = uiMatch.transform;
            crazyCountDown.transform.localScale = Vector3.one;
            crazyCountDown.transform.localPosition = Vector3.zero;
        }
        float fill = 1;
        UISprite sp_countDown = crazyCountDown.transform.Find("countDown/fill").GetComponent<UISprite>();
        crazyCountDown.SetActive(true);

        string objname = "fkzzd";
        WeaponInfo info = WeaponDefine.getWeaponInfo(bulletType);
        if (info.crazyMode == 1)
        {
            objname = "fkzzd";
        }
        else if (info.crazyMode == 2)
        {
            objname = "sry";
        }
        else if (info.crazyMode == 3)
        {
            objname = "ltwj";
        }

        Transform content = crazyCountDown.transform.FindChild("content");
        for (int i = 0, iMax = content.childCount; i < iMax; i++)
        {
            Transform child = content.GetChild(i);
            if (child.name.Equals(objname))
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }

        while (true)
        {

            yield return new WaitForEndOfFrame();
            if (fill <= 0)
            {
                crazyCountDown.SetActive(false);
                sp_countDown.fillAmount = 1;
                sp_countDown.color = Color.white;
                break;
            }
            else
            {
                if (fill <= 0.25f)
                {
                    sp_countDown.color = Color.red;
                }
                sp_countDown.fillAmount = fill;
            }
            fill -= Time.deltaTime / _crazyDuration;
        }
    }

    /// <summary>
    /// Dimming saves every renderer's _Color into Colors in renderer order and fades it to grey 0.3
    /// over 1 second. Restoring walks the same renderers from index 0, so it needs the same
    /// renderers in the same order as when they were dimmed.
    /// </summary>
    public void SceneLighting(bool state)
    {
        Renderer[] renderers = _currentScene.GetComponentsInChildren<Renderer>();

        int index = 0;

        for (int i = 0, iMax = renderers.Length; i < iMax; i++)
        {
            Renderer r = renderers[i];
            if (state)
            {
                if (Colors == null)
                {
                    Colors = new List<Color>();
                }
                if (r.material.HasProperty("_Color"))
                {
                    Colors.Add(r.material.GetColor("_Color"));

                    r.material.DOColor(new Color(0.3f, 0.3f, 0.3f), 1);
                }
            }
            else
            {
                if (r.material.HasProperty("_Color"))
                {
                    r.material.DOColor(Colors[index], 1);

                    ++index;
                }
            }
        }

    }

    /// <summary>
    /// Body is [uid, energy, current, max]; the bar gets current/max, so 30 of 120 fills 0.25.
    /// </summary>
    private void ProcessEnergy(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int uid = (int)body[0].n;
        int energy = (int)body[1].n;
        Player player = PlayerWithId(uid.ToString());
        // Match mode sends no energy values, so the rage bar is left as it is, and a player who
        // just left has no seat.
        if (Global.gameMode != Global.GameMode.MATCH && player != null)
        {
            float currValue = body[2].f;
            float maxValue = body[3].f;
            float energyPer = currValue / maxValue;
            player.SetCrazyEnergy(energyPer);
        }
    }

    /// <summary>
    /// PC skips pool updates; the body is the pool value itself, cast to int.
    /// </summary>
    private void ProcessMyHandselPool(JSONObject messageObj)
    {
        if(Global.platform == Global.PlatformType.PlatformPC)
        {
            return;
        }
        JSONObject body = messageObj["body"];
        int money = (int)body.n;

        uiMatch.UpdateMyHandsPool(money);
    }

    /// <summary>
    /// PC skips this; only body.money reaches the UI.
    /// </summary>
    private void ProcessHandselTotal(JSONObject messageObj)
    {
        if(Global.platform == Global.PlatformType.PlatformPC)
        {
            return;
        }
        JSONObject body = messageObj["body"];

        JSONObject money_json = body["money"];
        int money = (int)money_json.n;

        JSONObject msg_json = body["msg"];

        uiMatch.UpdateTotalPool(money);
    }

    /// <summary>
    /// Handled only in test builds. Body is [fishId, itemId, path, count]; the bag count becomes
    /// old count plus count, and that total is what SpawnItemDrop receives. A fish that is no
    /// longer present means no drop is drawn.
    /// </summary>
    private void ProcessItemDrop(JSONObject messageObj)
    {
        // for test
        if (!Global.Test)
        {
            return;
        }
        int fishId = (int)messageObj["body"][0].f;
        int itemId = (int)messageObj["body"][1].f;
        string path = messageObj["body"][2].str;
        int itemNum = (int)messageObj["body"][3].f;
        itemNum = BagData.GetItemNumByItemID(itemId) + itemNum;
        BagData.SetItemNum(itemId, itemNum);

        Msg.KindType kind;
        FishDefine.GetItemTypeById(itemId, out kind);
        Game_Fish fish = FishWithId(fishId.ToString());
        SpawnItemDrop(itemId, itemNum, fish);
    }

    /// <summary>
    /// Body layout: 0 server bullet id, 1 uid, 2 client id, 9 and 10 current and max energy, 11
    /// crystal type (-1 for none), 12 crystal value, and for DNTG_Game 13 the cannon score.
    /// </summary>
    private void ProcessShoot(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        //uid,clientid,bullet.type,xxx,yyy,gunData.multiple,lockFishID,
        int bulletId = (int)body[0].n;
        int uid = (int)body[1].n;
        int clientId = (int)body[2].n;
        int crystalType = (int)body[11].n;
        int crystalValue = (int)body[12].n;
        long cannonScore = 0;
        if (PlatformGameDefine.game.GameName == "DNTG_Game")
        {
            cannonScore = (long)body[13].n;
        }
        Player player = PlayerWithId(uid.ToString());
        
        // ClientIDs come from fireBulletNumber, so only shots fired by this client are matched;
        // the match gives the pending bullet its server ID.
        for (int i = 0; i < bulletList.Count; i++)
        {
            Server_Bullet bullet = bulletList[i];
            if (bullet.ClientID == clientId)
            {
                bullet.ID = bulletId;
                break;
            }
        }
        // Hit runs now because a bullet that touched a fish before its ID arrived can only be
        // reported once ID is above 0.
        Hit();

        // The local player's confirmed shot resets the idle timer and closes the idle alert and
        // error panel; other seats draw the shot through CannonFire.
        if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
        {
            if(PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                self.SetScore(cannonScore);
            }
            lFireSuccessInterval = 0;
            if (kAlertTime.activeSelf)
            {
                StopCoroutine("ShowTimeAlert");
                kAlertTime.SetActive(false);
            }
            if (panel_error.activeSelf)
                panel_error.SetActive(false);
        }
        else if (player != null)
        {
            player.CannonFire(body);
        }
        // A shot from a seat that is gone (a player who just left) skips the player effects.
        if (crystalType != -1 && player != null)
        {
            player.SetCrystalNum(crystalValue);
        }
        
        // Energy is not shown in MATCH mode, and a seat that has gone gets no update.
        if (Global.gameMode != Global.GameMode.MATCH && player != null)
        {
            float currValue = body[9].f;
            float maxValue = body[10].f;
            float energyPer = currValue / maxValue;
            player.SetCrazyEnergy(energyPer);
        }
    }

    /// <summary>
    /// A repeat timer named "AsyncDisposeShoot" handles one cached shoot body per tick, with the
    /// same steps as ProcessShoot minus the DNTG score, and removes it from the front; ticks find
    /// nothing to do once the cache is empty.
    /// </summary>
    void AsyncDisposeShoot(float timeDelay)
    {
        TimerController.Instance.AddRepeatTimer("AsyncDisposeShoot", timeDelay, (args) =>
        {
            if (bulletCache == null || bulletCache.Count == 0)
            {

                return;
            }
            JSONObject body = bulletCache[0];
            //uid,clientid,bullet.type,xxx,yyy,gunData.multiple,lockFishID,
            int bulletId = (int)body[0].n;
            int uid = (int)body[1].n;
            int clientId = (int)body[2].n;
            int crystalType = (int)body[11].n;
            int crystalValue = (int)body[12].n;


            Player player = PlayerWithId(uid.ToString());
            for (int i = 0; i < bulletList.Count; i++)
            {
                Server_Bullet bullet = bulletList[i];
                if (bullet.ClientID == clientId)
                {
                    bullet.ID = bulletId;
                    break;
                }
            }
            Hit();

            if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
            {
                lFireSuccessInterval = 0;
                if (kAlertTime.activeSelf)
                {
                    StopCoroutine("ShowTimeAlert");
                    kAlertTime.SetActive(false);
                }
                if (panel_error.activeSelf)
                    panel_error.SetActive(false);
            }
            else if (player != null)
            {
                player.CannonFire(body);
            }
            if (crystalType != -1 && player != null)
            {
                player.SetCrystalNum(crystalValue);
            }

            if (Global.gameMode != Global.GameMode.MATCH)
            {
                float currValue = body[9].f;
                float maxValue = body[10].f;
                float energyPer = currValue / maxValue;
                if (player != null)
                {
                    player.SetCrazyEnergy(energyPer);
                }
                
            }

            bulletCache.RemoveAt(0);
        });
    }
    /// <summary>
    /// Body is a list of shoot bodies; queuing them and handling one every 0.13 seconds spreads
    /// five shots over about 0.65 seconds instead of drawing them in one frame.
    /// </summary>
    private void ProcessShoot_X(JSONObject messageObj)
    {
        var shots = messageObj["body"].list;
        for (int i = 0, imax = shots.Count; i < imax; i++)
        {
            bulletCache.Add(shots[i]);
        }
        AsyncDisposeShoot(0.13f);
    }

    /// <summary>
    /// Body is [uid, cannonLevel, multiple]. DNTG_Game works out the gun from the cannon's
    /// GunTypeBig and the level instead of using the sent multiple, and for the local user the
    /// slider multiple is set to the level.
    /// </summary>
    private void ProcessSwitchCannon(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];

        string uid = body[0].ToString();
        int cannon = (int)body[1].n;
        int multiple = (int)body[2].n;

        Player player = PlayerWithId(uid);
        if (player != null)
        {
            player.CannonLevel = cannon;

            if (PlatformGameDefine.game.GameName == "DNTG_Game")
            {
                multiple = Player.GetCannonTypeByMultiple(player.kCannon.GunTypeBig, cannon);
            }

            player.kCannon.ChangeGun(multiple);
        }

        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            self.current_bullet_mulriple_ = cannon;
            self.SetMultiple();
            self.changeSliderValue();
        }
    }

    /// <summary>
    /// Any body other than "0" turns NPC control on; it gates lock-on handling and SendHitBomb.
    /// </summary>
    private void ProcessNpcControl(JSONObject messageObj)
    {
        NpcControl = !messageObj["body"].ToString().Equals("0");
    }

    private void ProcessHit(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int bulletId = (int)body[0].n;
        int fishId = (int)body[1].n;
    }

    /// <summary>
    /// Body has uid, score and a list of [fishId, money]. The local score is set at once, and
    /// another seat's score is set 2 seconds later by _addScore. A first entry printing as "null"
    /// means nothing was killed.
    /// </summary>
    private void ProcessExplode(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body["uid"].ToString();
        long score = (long)body["score"].n;
        Player player = PlayerWithId(uid);
        if (player != null && ZentezaUser.Instance.uid.Equals(uid))
        {
            self.SetScore(score);
        }
        else if (player != null)
        {
            // Another seat's score is set once the coins of its catch have flown to it.
            StartCoroutine(_addScore(player, (int)score));
        }
        List<JSONObject> fishes = body["fish"].list;
        if (fishes[0].ToString().Equals("null"))
        {
            return;
        }
        for (int i = 0; i < fishes.Count; i++)
        {
            string fishId = fishes[i][0].ToString();
            Game_Fish fish = FishWithId(fishId);
            if (fish != null)
            {
                fish.FishDead();
                int fishMoney = (int)fishes[i][1].n;
                // Passing isBomb false means this death shows the cup UI directly instead of
                // starting a sweep.
                SpecialFish(fish, uid, fishMoney, false);
                if (fishMoney > 0)
                {
                    SpawnCoin(fish, fishMoney, player, uid);
                }
            }
        }
    }

    /// <summary>
    /// Body has uid, score and fishid as [fishId, money]. The bomb's death is recorded in
    /// SpecialFishDeadInfo, so the later catchsweepresult can add its money to the swept fish, and
    /// SpecialFish with isBomb true starts the sweep and sends SendHitBomb.
    /// </summary>
    private void ProcessCatchsweep(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body["uid"].ToString();
        List<JSONObject> fishInfo = body["fishid"].list;
        string fishId = fishInfo[0].ToString();
        int fishMoney = (int)fishInfo[1].n;
        long score = (long)body["score"].n;
        Player player = PlayerWithId(uid);
        if (player != null && ZentezaUser.Instance.uid.Equals(uid))
        {
            self.SetScore(score);
        }
        else if (player != null)
        {
            // Another seat's score is set once the coins of its catch have flown to it.
            StartCoroutine(_addScore(player, (int)score));
        }
        Game_Fish fish = FishWithId(fishId);
        JSONObject fishes = body["fish"];
        if (fish != null)
        {
            fish.FishDead();
            SpecialFish(fish, uid, fishMoney, true);
            SpecialFishDeadInfo.Add(fishId, uid, fish.fishId, fishMoney, fish.transform.position, Time.time);
            if (fishMoney > 0)
            {
                SpawnCoin(fish, fishMoney, player, uid);
            }
        }
    }

    /// <summary>
    /// Body is [uid, bombId, [[fishId, money]...], score]. When the bomb's death record is found,
    /// the total is the swept money plus the bomb's own (100 plus 30 and 20 gives 150) and it is
    /// shown once at the bomb's position; the record is then deleted and records 20 seconds old or
    /// older are cleared.
    /// </summary>
    private void ProcessCatchsweepresult(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        string bombId = body[1].ToString();
        List<JSONObject> fishes = body[2].list;
        long score = (long)body[3].n;
        Player player = PlayerWithId(uid);
        if (player != null && ZentezaUser.Instance.uid.Equals(uid))
        {
            self.SetScore(score);
        }
        else if (player != null)
        {
            // Another seat's score is set once the coins of its catch have flown to it.
            StartCoroutine(_addScore(player, (int)score));
        }
        if (fishes[0].ToString().Equals("null"))
        {
            return;
        }
        SpecialFishDeadInfo.DeadInfo deadInfo = new SpecialFishDeadInfo.DeadInfo();
        bool found = SpecialFishDeadInfo.GetInfo(bombId, ref deadInfo);
        int totalMoney = 0;
        for (int i = 0; i < fishes.Count; i++)
        {
            string fishId = fishes[i][0].ToString();
            int fishMoney = (int)fishes[i][1].n;
            totalMoney += fishMoney;
            Game_Fish fish = FishWithId(fishId);
            if (fish != null)
            {
                fish.FishDead();
                SpawnCoin(fish, fishMoney, player, uid);
            }
        }
        if (found)
        {
            totalMoney += deadInfo.fishMoney;
            ShowSpecialFishUI(deadInfo.fishType, deadInfo.UID, totalMoney, deadInfo.fishPos);
            SpecialFishDeadInfo.DeleteInfo(deadInfo.fishID);
            SpecialFishDeadInfo.Clear(Time.time, 20f);
        }
    }

    /// <summary>
    /// Resumes every fish path paused by FishListStop and hides whatever object fills panel_Ice;
    /// AddFishToScreen calls it with null, which works because messageObj is not read.
    /// </summary>
    private void ProcessLocktimeout(JSONObject messageObj)
    {
        for (int i = 0, iMax = mFishes.Count; i < iMax; i++)
        {
            GameObject go = mFishes[i];
            if (go != null)
            {
                CutsceneController controller = go.GetComponent<CutsceneController>();
                if (controller)
                {
                    controller.CutsceneContinue();
                }
            }
        }
        HideIcePanel();
    }

    private void ProcessHitlk(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string uid = body[0].ToString();
        string fishId = body[1].ToString();
        string state = body[2].ToString();
    }

    /// <summary>
    /// With isCurrent it returns the current track; otherwise it steps the index forward with
    /// wraparound, so from index 0 it returns "theme21" and the next call "theme20". It returns
    /// string.Empty when there are no tracks.
    /// </summary>
    public string GetNextBGMusic(bool isCurrent = false)
    {
        if (bgm == null || bgm.Length == 0)
        {
            return string.Empty;
        }
        if (isCurrent)
        {
            return bgm[bgMusicIndex];
        }
        else
        {
            ++bgMusicIndex;
            bgMusicIndex = bgMusicIndex % bgm.Length;
            return bgm[bgMusicIndex];
        } 
    }

    /// <summary>
    /// A new fish wave ends any freeze first. fishInfo is [path list, pathType, pathID]; a pathType
    /// of -1 starts a fish array, and anything else loads a single path.
    /// </summary>
    private void AddFishToScreen(JSONObject fishInfo, bool isBirth = true)
    {
        if(panel_Ice != null && panel_Ice.activeSelf)
        {
            ProcessLocktimeout(null);
        }

        List<JSONObject> path = fishInfo[0].list;
        int pathType = (int)fishInfo[1].n;
        int pathID = (int)fishInfo[2].n;
        if (pathType == -1)
        {
            Debuger.LogWarning(fishInfo.ToString());
            #region 鱼阵提示
            if (shoalTip == null)
            {
                shoalTip = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "Panel_shoalTip.prefab", true));
                shoalTip.transform.parent = uiMatch.transform;
                shoalTip.transform.localScale = Vector3.one;
                shoalTip.transform.localPosition = Vector3.zero;
            }
            shoalTip.SetActive(true);
            TweenPosition fishtip = shoalTip.GetComponent<TweenPosition>();
            if (fishtip != null)
            {
                fishtip.ResetToBeginning();
                fishtip.PlayForward();
                // The tip hides itself when its slide tween finishes.
                EventDelegate.Add(fishtip.onFinished, () => {
                    shoalTip.SetActive(false);
                });
            }
            #endregion
            // The CutWave gets this controller and the array's path id and list.
            CutWave cw = cutWave.Spawn(new Vector3(-4f, 0f, -20f));
            cw.byMaster = this;
            cw.SetArrayInfo(pathID, path);


            // Every cannon is marked as being in the cut wave until eyecatchEnd clears it.
            for (int i = 0, iMax = mPlayers.Length; i < iMax; i++)
            {
                GameObject mPlayer = mPlayers[i];
                mPlayer.GetComponent<Player>().kCannon.IsCutWave = true;
            }

            for (int i = 0, iMax = mFishes.Count; i < iMax; i++)
            {
                GameObject go = mFishes[i];
                if (go != null)
                {
                    CutsceneController controller = go.GetComponent<CutsceneController>();
                    if (controller)
                    {
                        controller.CutseneSpeedUp(5f, 0.2f);
                    } 
                }
            }

            if(Global.gameTest)
            {
                int[] themes = new int[] { 18, 20, 21 };
                List<int> otherThemes = new List<int>(themes);
                otherThemes.Remove(themeIndex);
                // Test builds switch to one of the two themes other than the current one.
                themeIndex = otherThemes[UnityEngine.Random.Range(0, otherThemes.Count)];
            }

            if (PlatformGameDefine.game.GameName == "DNTG_Game" )
            {
                string themeName = GetNextBGMusic(false);
                Global.instance.StartMuisc(themeName, 0.9f);
            }

            ProcessBossLeave(null);

            return;
        }

        string pathFlag;
        // With an unknown type pathFlag stays null after the error log, and concatenating null
        // gives just "Solo"; test builds always use suffix "1".
        if (!pathTypeMap.TryGetValue(pathType, out pathFlag))
        {
            Debuger.LogError(String.Format("not found pathtype with {0}", pathType));
        }
        if (Global.Test)
        {
            pathFlag = "1";
        }
        // Paths arrive through the callback, which adds each one to mFishes.
        FishPathManager.getPathWithID("Solo" + pathFlag, pathID, path, (go) => {
            AddPathToList(go);
        });
    }

    /// <summary>
    /// Destroyed paths are pruned first, walking backwards so RemoveAt does not skip entries.
    /// </summary>
    public void AddPathToList(GameObject path)
    {
        for (int i = mFishes.Count - 1; i >= 0; i--)
        {
            if (mFishes[i] == null)
            {
                mFishes.RemoveAt(i);
            }
        }
        mFishes.Add(path);
    }

    /// <summary>
    /// Clears the cut-wave flag that AddFishToScreen set on every cannon.
    /// </summary>
    public void eyecatchEnd()
    {
        for (int i = 0, iMax = mPlayers.Length; i < iMax; i++)
        {
            GameObject mPlayer = mPlayers[i];
            mPlayer.GetComponent<Player>().kCannon.IsCutWave = false;
        }
    }

    /// <summary>
    /// Passes the speed-up to every live path that has a CutsceneController; paths without one are
    /// skipped.
    /// </summary>
    public void FishSpeedUp(float speed, float time)
    {
        if( mFishes == null || mFishes.Count <= 0 )
        {
            return;
        }

        for (int i = 0, iMax = mFishes.Count; i < iMax; i++)
        {
            GameObject go = mFishes[i];
            if(go == null)
            {
                continue;
            }

            CutsceneController controller = go.GetComponent<CutsceneController>();
            if(controller == null)
            {
                continue;
            }

            controller.CutseneSpeedUp(speed,time);
        }
    }

    /// <summary>
    /// Ends the cut-wave state, builds the fish array and schedules its removal once its cutscenes
    /// have run.
    /// </summary>
    public void SpawnArray(int _pathid, List<JSONObject> _fishes)
    {
        eyecatchEnd();
        GameObject go = FishPathManager.getFishArrayWithID("Array", _pathid, _fishes);
        StartCoroutine(waitFishArray(go));
    }

    /// <summary>
    /// Cutscenes with no children are ignored. The wait is the longest active cutscene plus the
    /// longest inactive one (30 plus 12 gives 42 seconds); then every fish in the array is
    /// destroyed and the array is recycled. At least one active cutscene with children is needed,
    /// since LINQ Max throws on an empty list.
    /// </summary>
    private IEnumerator waitFishArray(GameObject go)
    {

        Cutscene[] cutscenes = go.GetComponentsInChildren<Cutscene>(true);
        List<float> inactiveCutsceneTimes = new List<float>();
        List<float> enabledCutsceneTimes = new List<float>();
        for (int i = 0, iMax = cutscenes.Length; i < iMax; i++)
        {
            Cutscene cutscene = cutscenes[i];
            if (cutscene.transform.childCount < 1)
                continue;
            if(cutscene.gameObject.activeSelf)
                enabledCutsceneTimes.Add(cutscene.GetTotalTime());
            else
                inactiveCutsceneTimes.Add(cutscene.GetTotalTime());
        }

        float maxTime = enabledCutsceneTimes.Max();

        if (inactiveCutsceneTimes.Count > 0)
        {
            maxTime += inactiveCutsceneTimes.Max();
        }

        yield return new WaitForSeconds(maxTime);

        Game_Fish[] fishs = go.GetComponentsInChildren<Game_Fish>(true);

        for (int i = 0, iMax = fishs.Length; i < iMax; i++)
        {
            Game_Fish fish = fishs[i];
            fish.DestroyObject(fish.gameObject);
        }

        ObjectPoolExtensions.Recycle(go);
    }

    /// <summary>
    /// Queue of bulletin texts; the first entry is the one on screen.
    /// </summary>
    private List<string> noticeList = new List<string>();
    /// <summary>
    /// Queues the text; if the scroll tween is not running, the panel slides down to y -75 over 1
    /// second and then starts scrolling.
    /// </summary>
    private void ProcessBulletin(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        string bulletin = body["content"].str;
        noticeList.Add(bulletin);

        if (!noticeTweenP.enabled)
        {
            notice.transform.DOLocalMoveY(-75, 1).OnComplete(refreshNotice);
        }
        
    }

    /// <summary>
    /// Scrolls the first queued text from one side to the other: a 400-wide label gives right = 200
    /// + 215 = 415, so it moves from x 415 to -415 over 12 seconds.
    /// </summary>
    private void refreshNotice()
    {
        noticeLabel.text = noticeList[0];
        float right = noticeLabel.width * 0.5f + 215;
        float left = -right;
        noticeTweenP.ResetToBeginning();
        noticeTweenP.from = new Vector3(right, 0, 0);
        noticeTweenP.to = new Vector3(left, 0, 0);
        noticeTweenP.duration = 12;
        noticeTweenP.PlayForward();
    }

    /// <summary>
    /// Drops the bulletin just shown and scrolls the next one; with none left, the panel slides
    /// back to y 0, and checkNotice brings it down again if more arrived during the slide.
    /// </summary>
    public void tpOnFinished()
    {
        noticeList.RemoveAt(0);
        if (noticeList.Count > 0)
        {
            refreshNotice();
        }
        else
        {
            notice.transform.DOLocalMoveY(0, 1).OnComplete(checkNotice);
        }
    }

    private void checkNotice()
    {
        if(noticeList.Count > 0)
        {
            notice.transform.DOLocalMoveY(-75, 1).OnComplete(refreshNotice);
        }
    }

    /// <summary>
    /// Body is [seconds, base points]; shows the countdown message for 2 seconds and passes both
    /// values to the match manager.
    /// </summary>
    private void ProcessUnitgrowStart(JSONObject messageObj)
    {
        //倒计时，基础积分
        JSONObject body = messageObj["body"];
        int time = (int)body[0].n;
        int baseEntryIntegral = (int)body[1].n;

        UIHelper.ShowMessage("加注倒计时" + time + "s", 2f);

        match.Unitgrow(time, baseEntryIntegral);
    }

    private void ProcessUnitgrowTip(JSONObject messageObj)
    {
        int time = (int) messageObj["body"].n;

        UIHelper.ShowMessage(time + "s后加注", 2f);
    }

    /// <summary>
    /// Each rank entry is [nickname, level, points, uid]. At most the first five are shown, while
    /// the local user's own rank is found anywhere in the list and uses the body's "cn" as the
    /// count.
    /// </summary>
    private void ProcessNewRanks(JSONObject messageObj)
    {
        // 名次，人次，积分，用户ID
        JSONObject body = messageObj["body"];
        List<JSONObject> ranks = body["ranks"].list;

        int shownCount = 5;
        if (ranks.Count < 5)
            shownCount = ranks.Count;

        for (int i = 0 ; i < ranks.Count; i++)
        {
            JSONObject rank = ranks[i];
            if (i < shownCount)
            {
                string nickname = rank[0].str;
                int level = (int)rank[1].n;
                int point = (int)rank[2].n;

                match.SetNewRanks(nickname, level, point, i + 1);
            }
            int uid = (int)rank[3].n;
            if (ZentezaUser.Instance.uid.Equals(uid.ToString()))
            {
                int point = (int)rank[2].n;
                int count = (int)body["cn"].n;

                match.SetSelfRank(point, count);
            }
        }
    }

    /// <summary>
    /// Shows the award panel with rank and award, then clears the socket listener so no later
    /// message reaches this table.
    /// </summary>
    private void ProcessSendAward(JSONObject messageObj)
    {
        // 发放奖励
        JSONObject body = messageObj["body"];
        int item = (int)body["item"].n;
        string reason = body["reason"].str;
        string award = body["award"].str;
        int cn = (int)body["cn"].n;
        bool gotticket = body["gotticket"].b;
        List<JSONObject> top10 = body["top10"].list;
        int rank = (int)body["rank"].n;
        string datetime = body["datetime"].str;
        
        match.ShowMatchAwardPanel(rank, award);

        SocketManager.Instance.socketListener = null;
    }

    /// <summary>
    /// Body is [rank, seconds left]; Match_Global.leftTime is set before StartMatchCountDown, and
    /// the game is then started again for the second stage.
    /// </summary>
    private void ProcessWaitingStep2(JSONObject messageObj)
    {
        //rank 阶段1结果名次
        //leftTime  剩余时间
        JSONObject body = messageObj["body"];
        int rank = (int)body[0].n;
        int leftTime = (int)body[1].n;

        UIHelper.ShowMessage(string.Format("第一阶段获得第{0}名", rank), 3f);

        // 阶段2倒计时和等待。
        Match_Global.leftTime = leftTime;
        match.StartMatchCountDown();

        PlatformGameDefine.game.StartGame();
    }

    /// <summary>
    /// Same "buy" and "sell" tags as SendBuyScore and SendSellScore, but the amount is written as
    /// an int.
    /// </summary>
    public void SendBuyBullets(int score)
    {
        DoSendPackage("{\"type\":\"fish\", \"tag\":\"buy\", \"body\":" + score + "}");
    }

    public void SendSellBullets()
    {
        DoSendPackage("{\"type\":\"fish\", \"tag\":\"sell\"}");
    }

    public void SendSwitchCannon(int cannonType, int cannonLevel)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"switch_cannon\", \"body\":[" + cannonType + "," + cannonLevel + "]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Always asks for task index 0.
    /// </summary>
    public void SendNewTask()
    {
        string taskindex = "0";
        string message = "{\"type\":\"fish\", \"tag\":\"newtask\", \"body\":" + taskindex + "}";
        Debuger.Log(message);
        DoSendPackage(message);
    }
    /// <summary>
    /// 发射子弹  
    /// </summary>
    public void SendFire(Vector3 fishVector, int lockFishID, Server_Bullet bullet)
    {
        // The aim is the pointer in UI-camera viewport units (0 to 1), so the screen centre sends
        // 0.5, 0.5. A fresh ClientID lets ProcessShoot match the server reply, and bullet types 5
        // to 9 always use the table's maximum multiple.
        string anglex = string.Empty;
        string angley = "0";
        //打枪方向
		Vector3 dir = Input.mousePosition;

		dir = uCamera.ScreenToViewportPoint(dir); 

		anglex = dir.x.ToString();
        angley = dir.y.ToString();

        bullet.ClientID = fireBulletNumber++;
        if (bullet.Type > 4 && bullet.Type < 10)
        {
            bullet.Multiple = self.max_bullet_multiple_.ToString();

        }
        // Body is [uid, clientId, type, x, y, multiple, lockFishID, 0].
        string message = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + bullet.uid + "," + bullet.ClientID + "," + bullet.Type + "," + anglex + "," + angley + "," + bullet.Multiple + "," + lockFishID + ",0]}";
        
        DoSendPackage(message);
    }

    /// <summary>
    /// Crazy-mode shots send client id 0, type -1 and no lock target, with the caller's viewport
    /// position as the aim.
    /// </summary>
    public void SendCrazyZhuanPan(Vector2 viewPos,Game_Gun gun)
    {
        string lockFishID = "-1";
        string message = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + gun.Uid + ",0,-1," + viewPos.x + "," + viewPos.y + "," + gun.Multiple + "," + lockFishID + "]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Builds a comma list of hit fish ids. If the current boss is among them, the list becomes the
    /// boss id alone and the loop stops; the final 1 in the body marks an NPC shot.
    /// </summary>
    public void SendNpcShoot(string uid,int type, string multiple,List<int> fishsID)
    {
        string fishids = string.Empty;
        for (int i = 0; i < fishsID.Count; i++)
        {
            if(zyBoss != null && fishsID[i] == zyBoss.ID)
            {
                fishids = zyBoss.ID.ToString();
                break;
            }
            fishids += fishsID[i].ToString();
            if (i != fishsID.Count - 1)
                fishids += ",";
        }
        string message = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + uid + ",0," + type + ",0,0," + multiple + ",[" + fishids + "],1]}";
        DoSendPackage(message);
    }

    public void SendNpcLockFish(string uid ,string fishid,int isLock)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"lockon\", \"body\":[" + uid + "," + fishid + "," + isLock + "]}";
        DoSendPackage(message);
    }

    #region hit

    /// <summary>
    /// One queued hit: the server bullet id and a copy of the fish ids it touched.
    /// </summary>
    class hitMsg
    {
        public int bulletId;
        public List<int> fishs;
    }

    /// <summary>
    /// One queued shot with the same fields SendFire writes.
    /// </summary>
    class shootMsg
    {
        public string uid;
        public int clientId;
        public int type;
        public string anglex;
        public string angley;
        public string multiple;
        public int lockFishID;
    }

    /// <summary>
    /// A static list of bomb deaths waiting for their sweep result, shared by every instance. Add
    /// keeps fish ids unique by deleting any old entry first, so GetInfo and DeleteInfo each find
    /// at most one.
    /// </summary>
    private class SpecialFishDeadInfo
    {
        private static List<DeadInfo> deadList = new List<DeadInfo>();

        public static void Add(string fishID, string UID, int fishType, int fishMoney, Vector3 fishPos, float deadTime)
        {
            Add(new DeadInfo()
            {
                fishID = fishID,
                UID = UID,
                fishType = fishType,
                fishMoney = fishMoney,
                fishPos = fishPos,
                deadTime = deadTime
            });
        }

        public static void Add(DeadInfo info)
        {
            if (deadList == null)
            {
                deadList = new List<DeadInfo>();
            }
            DeleteInfo(info.fishID);
            deadList.Add(info);
        }

        /// <summary>
        /// Copies the first entry with this id into outInfo; outInfo is left as it was when no
        /// entry matches.
        /// </summary>
        public static bool GetInfo(string fishID, ref DeadInfo outInfo)
        {
            if (deadList == null || deadList.Count == 0)
            {
                return false;
            }
            for (int i = 0, iMax = deadList.Count; i < iMax; i++)
            {
                DeadInfo info = deadList[i];
                if (info.fishID != fishID)
                {
                    continue;
                }
                outInfo = info;
                return true;
            }
            return false;
        }

        public static bool DeleteInfo(string fishID)
        {
            if (deadList == null || deadList.Count == 0)
            {
                return false;
            }
            for (int i = deadList.Count - 1; i >= 0; i--)
            {
                if (deadList[i].fishID != fishID)
                {
                    continue;
                }
                deadList.RemoveAt(i);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes entries at least length seconds old: at curTime 100 and length 20, a death at 85
        /// stays (15 &lt; 20) and one at 80 goes.
        /// </summary>
        public static bool Clear(float curTime, float length)
        {
            if (deadList == null || deadList.Count == 0)
            {
                return false;
            }
            bool removed = false;
            for (int i = deadList.Count - 1; i >= 0; i--)
            {
                DeadInfo info = deadList[i];
                if (curTime - info.deadTime < length)
                {
                    continue;
                }
                deadList.RemoveAt(i);
                removed = true;
            }
            return removed;
        }

        /// <summary>
        /// A struct, so GetInfo hands back a copy; changing it does not change the stored entry.
        /// </summary>
        public struct DeadInfo
        {
            public string fishID;
            public string UID;
            public int fishType;
            public int fishMoney;
            public Vector3 fishPos;
            public float deadTime;

            public override string ToString()
            {
                string format = "[{0},{1},{2},{3},{4},{5}]";
                format = string.Format(format, fishID, UID, fishType, fishMoney, fishPos, deadTime);
                return format;
            }
        }
    }

    /// <summary>
    /// TimeOut holds the firing time on the lClientTime clock, and Hit drops the bullet once it is
    /// more than BulletTimeOut seconds old.
    /// </summary>
    public void AddBullet(Server_Bullet bullet)
    {
        bullet.fishingMaster = this;
        bullet.TimeOut = lClientTime;
        bulletList.Add(bullet);
    }

    /// <summary>
    /// Mirrors an angle about 90 degrees: radians to degrees, 180 minus that, back to radians, so
    /// 30 degrees becomes 150.
    /// </summary>
    private float ConvertToRadForServer(float clientRad)
    {
        float deg = clientRad * (float)(180 / Math.PI);
        deg = 180 - deg;
        return (float)(deg * Math.PI / 180);
    }

    /// <summary>
    /// First pass, for bullets that touched fish: NPC bullets are sent through SendNpcShoot whoever
    /// owns them, the local player's crazy bullets through SendCrazyHit, and the local player's
    /// normal bullets only once the server ID is above 0. Other players' bullets are not reported.
    /// Second pass, walking backwards, removes reported bullets and ones older than 10 seconds.
    /// </summary>
    public void Hit()
    {
        for (int i = 0; i < bulletList.Count; i++)
        {
            Server_Bullet bullet = bulletList[i];
            if (bullet.ShootedFish)
            {
                if (bullet.Npc)
                {
                    SendNpcShoot(bullet.uid, bullet.Type, bullet.Multiple, bullet.ShootedFishs);
                    bullet.Deleted = true;
                }
                else
                {
                    if (ZentezaUser.Instance.uid.Equals(bullet.uid))
                    {
                        if (bullet.isCrazy)
                        {
                            SendCrazyHit(bullet.uid, bullet.Crazyid, bullet.ShootedFishs);
                            bullet.Deleted = true;
                        }
                        else if (bullet.ID > 0)
                        {
                            SendHitMessage(bullet.ID, bullet.ShootedFishs);
                            bullet.Deleted = true;
                        }
                    }
                }
            }
        }

        for (int i = bulletList.Count - 1; i >= 0; i--)
        {
            Server_Bullet bullet = bulletList[i];
            if (bullet.Deleted || lClientTime - bullet.TimeOut > BulletTimeOut)
                bulletList.Remove(bullet);
        }
    }

    /// <summary>
    /// totalTime starts at 0, so the first Update flushes at once and later flushes follow once per
    /// cacheTime (1 second) of game time.
    /// </summary>
    private void Refresh()
    {
        if (totalTime <= Time.time)
        {
            totalTime = Time.time + cacheTime;
            SendHitMessage_X();
            SendFire_X();
        }
    }

    /// <summary>
    /// The fish list is copied so the caller can reuse or clear its own list.
    /// </summary>
    private void CollectHitMsg(int bulletId, List<int> fishs)
    {
        hitMsg msg = new hitMsg();
        msg.bulletId = bulletId;
        msg.fishs = new List<int>(fishs);
        hitMessageCache.Add(msg);
    }


    /// <summary>
    /// Joins every cached hit into one hit_x message: {5,[1,2]} and {6,[3]} give body
    /// [[5,[1,2]],[6,[3]]]. The cache is cleared before sending.
    /// </summary>
    private void SendHitMessage_X()
    {
        if (hitMessageCache.Count == 0)
        {
            return;
        }
        string body = "{\"type\":\"fish\", \"tag\":\"hit_x\", \"body\":[";
        for (int i = 0, imax = hitMessageCache.Count; i < imax; i++)
        {
            hitMsg msg = hitMessageCache[i];
            string content = "[" + msg.bulletId + ",[";
            for (int j = 0, jmax = msg.fishs.Count; j < jmax; j++)
            {
                content += msg.fishs[j];
                if (j != jmax - 1)
                {
                    content += ",";
                }
            }
            content += "]]";
            if (i != imax - 1)
            {
                content += ",";
            }
            body += content;
        }
        body += "]}";
        hitMessageCache.Clear();
        DoSendPackage(body);
    }

    /// <summary>
    /// Same aim, ClientID and multiple rules as SendFire, but the shot is queued for SendFire_X
    /// instead of sent.
    /// </summary>
    private void CollectFireMsg(Vector3 fishVector, int lockFishID, Server_Bullet bullet)
    {
        string anglex = string.Empty;
        string angley = "0";
        //打枪方向
        Vector3 dir = Input.mousePosition;

        dir = uCamera.ScreenToViewportPoint(dir);

        anglex = dir.x.ToString();
        angley = dir.y.ToString();

        bullet.ClientID = fireBulletNumber++;
        if (bullet.Type > 4 && bullet.Type < 10)
        {
            bullet.Multiple = self.max_bullet_multiple_.ToString();

        }
        shootMsg msg = new shootMsg();
        msg.uid = bullet.uid;
        msg.clientId = bullet.ClientID;
        msg.type = bullet.Type;
        msg.anglex = anglex;
        msg.angley = angley;
        msg.multiple = bullet.Multiple;
        msg.lockFishID = lockFishID;
        shootMessageCache.Add(msg);

    }

    /// <summary>
    /// Joins every cached shot into one shoot_x body, each entry in the SendFire layout, and clears
    /// the cache before sending.
    /// </summary>
    private void SendFire_X()
    {
        if (shootMessageCache.Count == 0)
        {
            return;
        }
        string message = "{\"type\":\"fish\", \"tag\":\"shoot_x\", \"body\":[";
        for (int i = 0, imax = shootMessageCache.Count; i < imax; i++)
        {
            shootMsg msg =shootMessageCache[i];
            string content = "[" + msg.uid + "," + msg.clientId + "," + msg.type + "," + msg.anglex + "," + msg.angley + "," + msg.multiple + "," + msg.lockFishID + ",0]";
            if (i != imax - 1)
            {
                content += ",";
            }
            message += content;
        }
        message += "]}";
        shootMessageCache.Clear();
        DoSendPackage(message);
    }

    /// <summary>
    /// Bullet 12 hitting fish 4 and 7 sends body [12,[4,7]]; an empty list sends [12,[]].
    /// </summary>
    public void SendHitMessage(int bulletId, List<int> fishs)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"hit\", \"body\":[" + bulletId + ",[";
        for (int i = 0; i < fishs.Count; i++)
        {
            if (i == fishs.Count - 1)
            {
                message += fishs[i];
            }
            else
            {
                message += fishs[i] + ",";
            }
        }

        message += "]]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Allowed for the local user, or for any uid while NpcControl is on; an empty target list
    /// sends nothing. The bomb and targets are named by their object names, which are their server
    /// ids.
    /// </summary>
    public void SendHitBomb(string uid, string bombID, List<Game_Fish> fishsID)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid) && !NpcControl)
        {
            return;
        }
        if (fishsID.Count < 1)
        {
            return;
        }
        string message = "{\"type\":\"fish\", \"tag\":\"catchsweep\", \"body\":[" + uid + "," + bombID + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i].name;
            if (i != fishsID.Count - 1)
            {
                message += ",";
            }
        }
        message += "]]}";
        DoSendPackage(message);
    }

    public void SendCrazy(string uid, int _bulletType)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"crazy\", \"body\":[" + uid + "," + _bulletType + "]}";
        DoSendPackage(message);
    }

    /// <summary>
    /// Only the local user's crazy hits are sent; other uids return without a message.
    /// </summary>
    public void SendCrazyHit(string uid, string _crazyid, List<int> fishsID)
    {
        if (!ZentezaUser.Instance.uid.Equals(uid))
        {
            return;
        }
        string message = "{\"type\":\"fish\", \"tag\":\"crazyhit\", \"body\":[" + uid + "," + _crazyid + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i];
            if (i != fishsID.Count - 1)
            {
                message += ",";
            }
        }
        message += "]]}";
        DoSendPackage(message);
    }



    /// <summary>
    /// The caller chooses the tag; the body is the bare numeric id.
    /// </summary>
    public void SendSkill(string tag, int id)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"" + tag + "\", \"body\":" + id + "}";
        DoSendPackage(message);
    }

    /// <summary>
    /// The body is the quoted uid alone, or [uid, bulletID] with both quoted when a bullet id is
    /// given.
    /// </summary>
    public void SendSkillBreak(string tag, string uid, string bulletID = null)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"" + tag + "\", \"body\":\"" + uid + "\"}";
        if (!string.IsNullOrEmpty(bulletID))
        {
            message = "{\"type\":\"fish\", \"tag\":\"" + tag + "\", \"body\":[\"" + uid + "\",\"" + bulletID + "\"]}";
        }
        DoSendPackage(message);
    }

    

    #endregion

    /// <summary>
    /// finishtime is counted down in seconds by Update, which shows it on the task UI.
    /// </summary>
    private void ProcessNewTask(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        _taskFinishTime = body["finishtime"].f;
        uiMatch.NewTask(body);
    }

    private void ProcessTaskUpdate(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.UpdateTask(body);
    }

    /// <summary>
    /// Shows the result and pays the award to the local player.
    /// </summary>
    private void ProcessTaskFinish(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.TaskComplete(body, true);
        GetTaskAward((int)body["award"].n);
    }

    private void ProcessTaskFail(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        uiMatch.TaskComplete(body, false);
    }

    /// <summary>
    /// Plays the coin burst and adds the award to the local seat's score; the local user must be
    /// seated, since the seat is used without a null check.
    /// </summary>
    public void GetTaskAward(int award)
    {
        Player player = PlayerWithId(ZentezaUser.Instance.uid);
        SpawnCoin(award);
        player.Score += award;
    }

    /// <summary>
    /// Linear scan that matches seat object names, which ProcessEnter and ProcessCome set to uids;
    /// returns null when no seat has that name.
    /// </summary>
    public Player PlayerWithId(string uid)
    {
        for (int i = 0, iMax = mPlayers.Length; i < iMax; i++)
        {
            GameObject seat = mPlayers[i];
            if (uid.Equals(seat.name))
            {
                return seat.GetComponent<Player>();
            }
        }
        return null;
    }

    /// <summary>
    /// Scans from the end so destroyed fish (false under Unity's object check) can be removed
    /// during the scan; a match is by object name, which is the server fish id.
    /// </summary>
    public Game_Fish FishWithId(string fishId)
    {
        int fishCount = FishList.Count;
        for (int i = fishCount - 1; i >= 0; i--)
        {
            Game_Fish perFish = FishList[i];
            if (!perFish)
            {
                Debuger.LogError("fish is null");
                FishList.RemoveAt(i);
                continue;
            }
            if (fishId.Equals(perFish.gameObject.name))
            {
                return perFish;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns currentFish unchanged when the pointer is over UI. Otherwise pointer and fish are
    /// projected onto the same plane at the camera's distance, and the first fish, from the end of
    /// the list, within 1 world unit (squared distance below 1) is returned.
    /// </summary>
    public Game_Fish FishWithNearTouch(Game_Fish currentFish = null)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (UICamera.GetTouch(0).isOverUI)
            {
                return currentFish;
            }
        }
        else
        {
            if (UICamera.isOverUI)
            {
                return currentFish;
            }
        }
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = -mCamera.transform.position.z;
        mousePosition = mCamera.ScreenToWorldPoint(mousePosition);

        int fishCount = FishList.Count;
        for (int i = fishCount - 1; i >= 0; i--)
        {
            Game_Fish perFish = FishList[i];
            if (!perFish)
            {
                Debuger.LogError("fish is null");
                FishList.RemoveAt(i);
                continue;
            }

            Vector3 fishPos = mCamera.WorldToScreenPoint(perFish.GetFishPos());
            fishPos.z = -mCamera.transform.position.z;
            fishPos = mCamera.ScreenToWorldPoint(fishPos);
            Vector2 delta = mousePosition - fishPos;
            if (delta.sqrMagnitude < 1)
            {
                return perFish;
            }
        }
        return currentFish;
    }

    /// <summary>
    /// Casts a ray through the pointer across the camera's clip range and takes the first hit on
    /// the "Fish" layer whose owning Game_Fish is in view; click returns the hit transform, or null
    /// when currentFish is returned instead.
    /// </summary>
    public Game_Fish FishWithTouch(out Transform click, Game_Fish currentFish = null)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(UICamera.GetTouch(0).isOverUI)
            {
                click = null;
                return currentFish;
            }
        }
        else
        {
            if(UICamera.isOverUI)
            {
                click = null;
                return currentFish;
            }
        }
        Vector3 mousePosition = Input.mousePosition;

        Ray ray = mCamera.ScreenPointToRay(mousePosition);

        float length = (mCamera.farClipPlane - mCamera.nearClipPlane);

        RaycastHit[] hitArr = Physics.RaycastAll(ray, length);

        if (hitArr == null || hitArr.Length == 0)
        {
            click = null;
            return currentFish;
        }

        for (int i = 0, iMax = hitArr.Length; i < iMax; i++)
        {
            RaycastHit hit = hitArr[i];
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Fish"))
            {
                continue;
            }
            click = hit.transform;
            Game_Fish fish = GetRootComponent<Game_Fish>(click);
            if (fish != null && fish.isViewInCam())
            {
                return fish;
            }
            else
            {
                continue;
            }

        }
        click = null;
        return currentFish;
    }

    /// <summary>
    /// Searches current and its children first. Failing that, it walks every parent and keeps the
    /// last match, so the topmost ancestor holding T wins over nearer ones.
    /// </summary>
    public T GetRootComponent<T>(Transform current) where T : Component
    {
        if (current == null)
        {
            return null;
        }
        T result = current.GetComponentInChildren<T>();
        if(result == null)
        {
            for (Transform t = current.parent; t != null; t = t.parent)
            {
                T comp = t.GetComponent<T>();
                if (comp != null)
                {
                    result = comp;
                }
            }
        }

        return result;
    }
    #endregion

    #region message 
    /// <summary>
    /// Places the alerts relative to the seat's height: for a seat at y -3 the enter alert goes to
    /// -3.3 and the money alert to -1.8; the enter alert hides after 20 seconds.
    /// </summary>
    private IEnumerator ShowEnterAlert(Player player)
    {
        Vector3 pos;
        pos = player.transform.position;
        pos.y += player.transform.position.y * 0.1f;
        kAlertEnter.transform.position = pos;
        pos.y -= player.transform.position.y * 0.5f;
        kAlertMoney.transform.position = pos;
        kAlertEnter.SetActive(true);
        yield return new WaitForSeconds(20f);
        kAlertEnter.SetActive(false);
    }

    /// <summary>
    /// Counts LeaveTimeOut seconds down, one per second; if no confirmed shot stops it by name
    /// first, PC shows the exit tip and other platforms leave the table.
    /// </summary>
    private IEnumerator ShowTimeAlert()
    {
        kAlertTime.SetActive(true);
        UILabel timeLabel = kAlertTime.transform.Find("Time").GetComponentInChildren<UILabel>();
        for (int i = LeaveTimeOut; i > 0; i--)
        {
            timeLabel.text = string.Empty + i;
            yield return new WaitForSeconds(1f);
        }
        if(Global.platform == Global.PlatformType.PlatformPC)
        {
            ExitTip("30秒都不发射子弹？主人您太累了，休息一下吧！");
        }
        else
        {
            OnClickBack();
        }
    }
    #endregion 

    /// <summary>
    /// Pauses every fish path; ProcessLocktimeout resumes them.
    /// </summary>
    public void FishListStop()
    {
        for (int i = 0, iMax = mFishes.Count; i < iMax; i++)
        {
            GameObject go = mFishes[i];
            if (go != null)
            {
                CutsceneController controller = go.GetComponent<CutsceneController>();
                if (controller)
                {
                    controller.CutscenePause();
                } 
            }
        }
    }

    /// <summary>
    /// Ignored while the freeze panel is showing; the ice effect spawns at the origin and the panel
    /// follows 0.1 seconds later.
    /// </summary>
    public void OpenIcePanel()
    {
        if (panel_Ice != null && panel_Ice.activeSelf)
        {
            return;
        }
        GameObject effect = ObjectPool.Spawn(effectIce, Vector3.zero);
        StartCoroutine(SetIcePanel(effect, 0.1f));
    }

    /// <summary>
    /// The panel is created once under the match UI and reused; the countdown is started by name so
    /// it can stop itself by name.
    /// </summary>
    private IEnumerator SetIcePanel(GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);
        if (panel_Ice == null)
        {
            panel_Ice = Instantiate((GameObject)BYResourceManager.LoadAsset("Atlas_GameCommon", "panel_Ice.prefab",true));
            panel_Ice.transform.parent = uiMatch.transform;
            panel_Ice.transform.localScale = Vector3.one;
            panel_Ice.transform.localPosition = Vector3.zero;
        }
        panel_Ice.SetActive(true);
        StartCoroutine("_iceCountDown");
    }

    /// <summary>
    /// Fill drops by 0.125 per second, so the bar empties in 8 seconds and turns red in the last 2
    /// (fill at or below 0.25); at the end it stops itself and hides the bar reset to full white.
    /// </summary>
    private IEnumerator _iceCountDown()
    {
        float fill = 1;
        GameObject iceCountDown = panel_Ice.transform.FindChild("countDown").gameObject;
        UISprite sp_countDown = iceCountDown.transform.FindChild("fill").GetComponent<UISprite>();
        iceCountDown.SetActive(true);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (fill <= 0)
            {
                StopCoroutine("_iceCountDown");
                iceCountDown.SetActive(false);
                sp_countDown.fillAmount = 1;
                sp_countDown.color = Color.white;
            }
            else
            {
                if (fill <= 0.25f)
                {
                    sp_countDown.color = Color.red;
                }
                sp_countDown.fillAmount = fill;
            }
            fill -= Time.deltaTime * 0.125f;
        }
    }

    /// <summary>
    /// Hides whatever panel_Ice holds, the freeze panel or the hold effect.
    /// </summary>
    private void HideIcePanel()
    {
        if (panel_Ice != null)
        {
            panel_Ice.SetActive(false);
        }
    }

    /// <summary>
    /// Returns visible fish whose FishInfo type equals type; it returns null, never an empty list,
    /// when nothing is visible or nothing matches.
    /// </summary>
    public List<Game_Fish> getSimilarFish(string type)
    {
        List<Game_Fish> fullList = GetFullScreenFishList();
        if(fullList == null || fullList.Count == 0)
        {
            return null;
        }
        List<Game_Fish> similarList = new List<Game_Fish>();
        for (int i = 0, iMax = fullList.Count; i < iMax; i++)
        {
            Game_Fish perFish = fullList[i];
            int id = perFish.fishId;
            FishInfo info = FishDefine.getFishInfo(id);
            if (info.type == type)
            {
                similarList.Add(perFish);
            }
        }
        if(similarList.Count == 0)
        {
            return null;
        }else
        {
            return similarList;
        }
    }

    /// <summary>
    /// FishInfo.winning picks the cup: 0 shows nothing, 3 uses "cupPrefab1" and other values
    /// "cupPrefab". Each seat has one cup slot under vCup named by its index; an old cup is moved
    /// out and shrunk away over 0.5 seconds before the new one flies from the fish to above the
    /// seat. The uid must be seated.
    /// </summary>
    private void ShowSpecialFishUI(int fishId, string uid, int fishMoney, Vector3 fishPos)
    {
        FishInfo fish = FishDefine.getFishInfo(fishId);
        if (fish != null)
        {
            int winType = int.Parse(fish.winning);
            if (winType > 0)
            {
                string uiName = "cupPrefab";
                if (winType == 3)
                {
                    uiName = "cupPrefab1";
                }
                GameObject cupPrefab = PoolDefine.getPrefab(uiName);
                Player player = PlayerWithId(uid);

                Vector3 endPos = player.transform.position;
                endPos.y += 0.4f * player.transform.localScale.y;

                Vector3 normalPos = UIHelper.WorldToUI(fishPos);


                Transform parent = vCup.FindChild(player.playerIndex.ToString());

                if(parent.childCount > 0)
                {
                    Transform uiCup = parent.GetChild(0);

                    uiCup.parent = vCup;
                    uiCup.DOScale(Vector3.zero, 0.5f).OnComplete(() =>
                    {
                        uiCup.GetComponent<UI_Cup>().Hiden();
                    });
                }

                GameObject cupObj = ObjectPool.Spawn(cupPrefab, parent);
                UI_Cup cup = cupObj.GetComponent<UI_Cup>();
                cup.transform.position = normalPos;
                cup.transform.localScale = Vector3.one;
                cup.ShowWinning(uid, winType, fish, fishMoney, endPos);

                if(winType == 2)
                {
                    // Winning type 2 also plays the death explosion at the fish's screen position,
                    // 10 units in front of the camera.
                    Vector3 screenPos = mCamera.WorldToScreenPoint(fishPos);
                    // The explosion is placed 10 units in front of the camera.
                    screenPos.z = 10;
                    Vector3 pos = mCamera.ScreenToWorldPoint(screenPos);
                    EffectMananger.SpwanEffect(mDieExplode, pos);
                }
            }
        }
    }

    /// <summary>
    /// The local player's catches play the death sound with probability sound_rate percent
    /// (Random.Range(0, 100) gives 0 to 99, so a rate of 30 plays 30 times in 100). Non-bomb deaths
    /// show the cup at once; fish 43 and 52 freeze the paths only on non-bomb deaths.
    /// </summary>
    private void SpecialFish(Game_Fish fishGame, string uid, int fishMoney, bool isBomb = false)
    {
        int fishId = fishGame.fishId;
        FishInfo fish = FishDefine.getFishInfo(fishId);
        string soundName = fish.sound_dead;
        if (!string.IsNullOrEmpty(soundName) && ZentezaUser.Instance.uid.Equals(uid))
        {
            int rd = Random.Range(0, 100);
            if (rd < fish.sound_rate)
            {
                fishGame.specialSound(soundName);
            }
        }
        if (!isBomb)
        {
            ShowSpecialFishUI(fishId, uid, fishMoney, fishGame.transform.position);
        }
        if (isBomb)
        {
            List<Game_Fish> swept = null;
            // Fish kings sweep every visible fish of their own type, unless their type is "0".
            if (fishGame.fishType == Game_Fish.FishType.King)
            {
                string type = fish.type;
                if (!type.Equals("0"))
                {
                    swept = boomEffect(uid, fishGame, getSimilarFish(type), "yuwangzha1", "9hit", "die_king");
                }
            }
            // Ids 10 and 48 sweep 4 to 6 random visible fish (the int Range excludes 7), id 49 the
            // whole screen, 53 three or four fish, 54 four to six, and 30 to 34 let their boss
            // types choose.
            if (fishId == 10)
            {
                int rd = Random.Range(4, 7);
                swept = boomEffect(uid, fishGame, GetRandomFishList(rd), "9bullet1", "9hit", "die_dianman");
            }else if (fishId == 30)
            {
                swept = (fishGame as Boss_hetun).explode(uid, this);
            }else if (fishId == 31)
            {
                swept = (fishGame as Boss_dianman).explode(uid, this);
            }else if (fishId == 32)
            {
                swept = (fishGame as Boss_pangxie).explode(uid, this);
            }else if (fishId == 33)
            {
                swept = (fishGame as Boss_jianyu).explode(uid, this);
            }else if (fishId == 34)
            {
                swept = (fishGame as Boss_shuimu).explode(uid, this);
            }else if (fishId == 48)
            {
                int rd = Random.Range(4, 7);
                swept = boomEffect(uid, fishGame, GetRandomFishList(rd), "9bullet1", "9hit", "die_dianman");
            }else if (fishId == 49)
            {
                swept = boomEffect(uid, fishGame, GetFullScreenFishList(), "yuwangzha1", "9hit", "die_dianman");
            }
            else if (fishId == 53)
            {
                swept = boomEffect(uid, "jinguzhou_bao", fishGame, Random.Range(3, 5));
            }
            else if (fishId == 54)
            {
                swept = boomEffect(uid, "guichengxiang_bao", fishGame, Random.Range(4, 7));
            }
            // When a sweep finds no targets, the cup is shown here instead, since no
            // catchsweepresult will total it.
            if (swept == null || swept.Count == 0)
                ShowSpecialFishUI(fishId, uid, fishMoney, fishGame.transform.position);
        }
        else if(fishId == 43)
        {
            // A second freeze while one is showing does nothing.
            if(panel_Ice != null && panel_Ice.activeSelf)
            {
                return;
            }
            FishListStop();
            OpenIcePanel();
        }
        else if (fishId == 52)
        {
            if (panel_Ice != null && panel_Ice.activeSelf)
            {
                return;
            }
            FishListStop();
            GameObject dingshen =PoolDefine.getPrefab("dingshen");
            // The hold effect takes the panel_Ice slot, so the checks for an open panel and
            // HideIcePanel treat it like the freeze panel.
            panel_Ice = Instantiate(dingshen);
            panel_Ice.transform.parent = uiMatch.transform.parent;
            Vector3 uiItemPos = UIHelper.WorldToUI(fishGame.transform.position);
            panel_Ice.transform.position = uiItemPos;
            panel_Ice.transform.localRotation = Quaternion.Euler(Vector3.zero);
            panel_Ice.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Needs at least one target other than the bomb fish itself. The bomb is removed from the
    /// list, the flash animation runs from it to the targets, its sound plays and the sweep is
    /// reported through SendHitBomb. The returned list lets SpecialFish tell whether anything was
    /// swept.
    /// </summary>
    private List<Game_Fish> boomEffect(string uid, Game_Fish fish, List<Game_Fish> list, string flashname = "9bullet1", string fishnetname = "9hit", string sound = "die_dianman", float time = 1.5f)
    {
        if (list == null || list.Count == 0)
        {
            return null;
        }
        GameObject eff = boomEffPrefab.Spawn(fish.GetFishPos());
        Fish_Special special = eff.GetComponent<Fish_Special>();
        if (list.Contains(fish))
            list.Remove(fish);
        if (list.Count == 0)
            return null;
        special.Flash_Ani(list, time, flashname, fishnetname);
        fish.specialSound(sound);
        SendHitBomb(uid, fish.name, list);
        #region Fish king record
        // With outKingFishData set, every fish-king sweep adds one line to a text file in
        // StreamingAssets.
        if (outKingFishData && fish.fishType == Game_Fish.FishType.King)
        {
            string content = System.String.Concat("UID:", uid, ",鱼王ID:", fish.ID, "(", fish.fishId, "),同类鱼:");
            for (int i = 0, iMax = list.Count; i < iMax; i++)
            {
                Game_Fish perFish = list[i];
                content += perFish.name + "(" + perFish.fishId + ")";
                if (i != iMax - 1)
                    content += ",";
            }

            string path = Application.streamingAssetsPath + "/捕捉鱼王数据.txt";
            System.IO.StreamWriter writer = new System.IO.StreamWriter(path, true, Encoding.UTF8);
            writer.WriteLine(content);
            writer.WriteLine();
            writer.Close();
        } 
        #endregion
        return list;
    }

    /// <summary>
    /// Plays the named pool effect at the fish, picks num random visible fish and reports them;
    /// returns null without sending when none are visible.
    /// </summary>
    private List<Game_Fish> boomEffect(string uid,string eff, Game_Fish fish, int num)
    {
        GameObject prefab = PoolDefine.getPrefab(eff);
        EffectMananger.SpwanEffect(prefab, fish.GetFishPos());
        List<Game_Fish> list = GetRandomFishList(num);
        if (list == null || list.Count == 0)
        {
            return null;
        }
        SendHitBomb(uid, fish.name, list);
        return list;
    }

    /// <summary>
    /// num is clamped to the visible count, so asking for 6 with 4 visible takes 4; the indices
    /// from GetRandoms index into the visible list.
    /// </summary>
    public List<Game_Fish> GetRandomFishList(int num)
    {
        List<Game_Fish> visible = GetFullScreenFishList();
        if (visible == null || visible.Count == 0 || num <= 0)
            return null;
        int count = visible.Count;
        if (num > count)
            num = count;
        int[] indices = GetRandoms.getRandoms(num, num - 1, 0);
        List<Game_Fish> result = new List<Game_Fish>();
        for (int i = 0; i < num; i++)
        {
            result.Add(visible[indices[i]]);
        }
        if (result.Count <= 0)
            return null;
        return result;
    }

    /// <summary>
    /// Returns the live fish that are in camera view, or null when there are none.
    /// </summary>
    public List<Game_Fish> GetFullScreenFishList()
    {
        List<Game_Fish> list = new List<Game_Fish>();
        for (int i = 0, iMax = FishList.Count; i < iMax; i++)
        {
            Game_Fish perFish = FishList[i];
            if (perFish != null && perFish.isViewInCam())
            {
                list.Add(perFish);
            }
        }

        if (list.Count == 0)
        {
            return null;
        }
        return list;
    }

    /// <summary>
    /// Task award burst: a score popup at a fixed spot and five coins that fly to the local cannon
    /// over 2 seconds. Each coin is offset up to 0.3 from the previous coin's spot, not from the
    /// start, so the coins spread as a short random walk.
    /// </summary>
    private void SpawnCoin(int awardMoney)
    {
        float radius = 0.3f;
        int maxCount = 5;
        float time = 2;
        string color = "5";
        Vector3 pos = new Vector3(0.9f, -0.4f, - 20f);

        GameObject coinObj = EffectMananger.SpwanEffect(scorePrefab, pos);
        TweenAlpha ta = coinObj.GetComponentInChildren<TweenAlpha>();
        ta.duration = 0.2f;
        ta.delay = 0.2f;
        ta.PlayForward();

        UILabel moneyLabel = coinObj.GetComponentInChildren<UILabel>();
        moneyLabel.bitmapFont = font1;
        if (moneyLabel != null)
        {
            int fontSize = 40;
            moneyLabel.fontSize = fontSize * 2;
            moneyLabel.text = awardMoney.ToString();
        }
        while (maxCount > 0)
        {
            Vector2 circlePos = UnityEngine.Random.insideUnitCircle;
            pos.z = -18;
            pos.x += circlePos.x * radius;
            pos.y += circlePos.y * radius;
            Game_Coin coin = ObjectPoolExtensions.Spawn(kCoinPrefab, pos).GetComponent<Game_Coin>();
            Player player = PlayerWithId(ZentezaUser.Instance.uid);
            coin.LoadInfo(player.kCannon.coinEnd.transform, time);
            --maxCount;
        }
    }

    /// <summary>
    /// Draws one catch and needs a seated player. The score popup appears 0.2 above the fish and
    /// its tweens are restarted because pooled popups are reused; local catches use font2 when the
    /// coin number type is above 0 and font1 otherwise, other seats use font3. The size is 40 times
    /// coinNumberSize, so 1.5 gives 60.
    /// </summary>
    private void SpawnCoin(Game_Fish fish, int fishMoney,  Player player, string uid)
    {
        CoinInfo coininfo = FishDefine.getCoinInfo(fish.fishId);
        if (coininfo == null)
        {
            return;
        }
        Vector3 normalPos = UIHelper.WorldToUI(fish.transform.position);

        Vector3 popupPos = normalPos;
        popupPos.y += 0.2f;
        GameObject coinObj = ObjectPool.Spawn(scorePrefab, vCoin);
        coinObj.transform.position = popupPos;
        coinObj.transform.localScale = Vector3.one;

        Game_FishNet fishNet = coinObj.GetComponent<Game_FishNet>();

        float stayTime = coininfo.coinStayTime;
        float delay = coininfo.coinDelayTime;

        if(fishNet != null)
        {
            // The popup stays for stay time plus delay, the same span as its fade.
            fishNet.mTime = stayTime + delay;
            fishNet.enabled = true;
        }

        TweenPosition tp = coinObj.GetComponentInChildren<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();

        TweenScale ts = coinObj.GetComponentInChildren<TweenScale>();
        ts.ResetToBeginning();
        ts.PlayForward();

        TweenAlpha ta = coinObj.GetComponentInChildren<TweenAlpha>();
        ta.ResetToBeginning();
        ta.duration = stayTime;
        ta.delay = delay;
        ta.PlayForward();

        UILabel moneyLabel = coinObj.GetComponentInChildren<UILabel>();
        int number_type = coininfo.coinNumberType;
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            if (number_type > 0)
                moneyLabel.bitmapFont = font2;
            else
                moneyLabel.bitmapFont = font1;
        }
        else
            moneyLabel.bitmapFont = font3;

        int fontSize = 40;
        float size = coininfo.coinNumberSize;
        moneyLabel.fontSize = (int)(fontSize * size);
        moneyLabel.text = fishMoney.ToString();

        StartCoroutine(coinAni(coininfo, normalPos, player.kCannon.coinEnd.transform, uid));

        // Only the local player's catches add to the coin pile, 2.5 seconds later.
        if (ZentezaUser.Instance.uid.Equals(uid))
        {
            string overlay = coininfo.coinOverlay;
            StartCoroutine(_addPile(fishMoney, overlay));
        }

        // Number types 2 and 3 load the "Main Camera" controller once into rac, assign it to this
        // object's Animator, and vibrate when vibration is enabled.
        if(number_type == 2 || number_type == 3)
        {
            Animator ani = GetComponent<Animator>();
            ani.runtimeAnimatorController = null;
            if(rac == null)
            {
                rac = (RuntimeAnimatorController)BYResourceManager.LoadAsset("UICommon", "Main Camera", true);
            }
            ani.runtimeAnimatorController = rac;
            if (Global.Vibrate)
            {
                Handheld.Vibrate();
            }
        }
    }
    private RuntimeAnimatorController rac;


    /// <summary>
    /// Camera shake state: StartShake resets it and ShakeCameras runs it from Update.
    /// </summary>
    bool startShake = false;
    Camera[] shakeCameras;
    float shakeLevel = 3f;
    float shakeTime = 2f;
    float shakeFps = 45;
    float frameTime = 0f;
    float shakeDelta = 0.01f;
    /// <summary>
    /// Resets the shake to 2 seconds at level 3, and collects all cameras on the first call only;
    /// later shakes reuse that array.
    /// </summary>
    void StartShake()
    {
        startShake = true;
        shakeLevel = 3f;
        shakeTime = 2f;
        shakeFps = 45;
        frameTime = 0f;
        shakeDelta = 0.01f;
        changeRect = new Rect(0, 0, 1, 1);
        if(shakeCameras == null || shakeCameras.Length == 0)
        {
            shakeCameras = FindObjectsOfType<Camera>();
        }
    }

    /// <summary>
    /// For 2 seconds, at most 45 times a second (once frameTime passes 1/45, about 0.022 seconds),
    /// xMin and yMin of every camera's viewport rect are set to 0.01 × (-1 + 3 × random), between
    /// -0.01 and 0.02. Setting xMin keeps xMax, so only the left and bottom edges move. At the end
    /// both go back to 0.
    /// </summary>
    void ShakeCameras()
    {
        if (startShake == false)
            return;

        shakeTime -= Time.deltaTime;
        if(shakeTime <= 0)
        {
            changeRect.xMin = 0;
            changeRect.yMin = 0;
            SetCameraRect(changeRect, shakeCameras);
            startShake = false;
            return;
        }
        frameTime += Time.deltaTime;
        if(frameTime > (1d/ shakeFps))
        {
            frameTime = 0;
            changeRect.xMin = shakeDelta * (-1 + shakeLevel * Random.value);
            changeRect.yMin = shakeDelta * (-1 + shakeLevel * Random.value);
            SetCameraRect(changeRect, shakeCameras);
            Debug.LogError("shake:" + changeRect);
        }
    }

    /// <summary>
    /// Destroyed cameras in the list are skipped.
    /// </summary>
    void SetCameraRect(Rect rect,params Camera[] cameras)
    {
        if (cameras.Length == 0)
            return;
        for (int i = 0, iMax = cameras.Length; i < iMax; i++)
        {
            Camera c = cameras[i];
            if (c == null)
                continue;
            c.rect = rect;
        }
    }

    /// <summary>
    /// Keeps a point inside the middle of the UI camera view, x from 0.2 to 0.8 and y from 0.1 to
    /// 0.9, so a viewport x of 0.95 becomes 0.8.
    /// </summary>
    private Vector3 ClampVector(Vector3 position)
    {
        Vector3 viewportPos = UICamera.mainCamera.WorldToViewportPoint(position);
        viewportPos.x = Mathf.Clamp(viewportPos.x, 0.2f, 0.8f);
        viewportPos.y = Mathf.Clamp(viewportPos.y, 0.1f, 0.9f);
        return UICamera.mainCamera.ViewportToWorldPoint(viewportPos);
    }

    /// <summary>
    /// Sort type 0 scatters the coins in a circle of radius diameter; types 1 and 2 lay them out in
    /// that many rows, centred, mirrored in x when the fish is left of the player, with
    /// coinCount/rows per row (6 coins in 2 rows at 0.1 give x -0.1, 0, 0.1 and y 0.05, -0.05). Any
    /// other type leaves every offset at zero.
    /// </summary>
    private IEnumerator coinAni(CoinInfo info, Vector3 fishPos, Transform player, string uid)
    {
        int coinCount = info.coinNumber;
        float diameter = info.coinSpawnDiameter;
        float coinSize = info.coinSize;

        Vector3 playerPos = player.position;
        fishPos = ClampVector(fishPos);
        Vector3[] initPos = new Vector3[coinCount];

        Vector3 nearestPos = Vector3.zero;
        float lastDistance = 0;
         
        int totalRow = info.coinSortType; 

        int row = -1;
        for (int i = 0; i < coinCount; i++)
            {
                Vector3 randomPos = Vector3.zero;

                switch (totalRow)
                {
                    case 0:
                        randomPos = UnityEngine.Random.insideUnitCircle * diameter;
                        break;
                    case 1:
                    case 2:
                        int rowCount = coinCount / totalRow;
                        int column = (i % rowCount);
                        if(column == 0)
                        {
                            row++;
                        }
                        float x = column * diameter - ((rowCount - 1) / 2f) * diameter;
                        float y = ((totalRow - 1) / 2f) * diameter - (row * diameter);
                        if(fishPos.x < playerPos.x)
                        {
                            x = -x;
                        }
                        randomPos.x = x;
                        randomPos.y = y;
                        break;
                }

                Vector3 newPos = fishPos + randomPos; 
                initPos.SetValue(newPos, i);

                float distance = Vector3.Distance(fishPos, playerPos);
                if(i == 0)
                {
                    lastDistance = distance;
                    nearestPos = fishPos;
                }else if (distance < lastDistance)
                {
                    lastDistance = distance;
                    nearestPos = fishPos;
                }

            }

            // The curve's control point sits one third of the way from player to fish, pushed
            // sideways by a fifth of the player-fish offset turned 90 degrees: fish (0,0) and
            // player (3,0) give (2,-0.6).
            Vector3 controlPoint = Vector3.zero;
            Vector3 center = playerPos * 2 / 3 + fishPos / 3;
            Vector3 offset = playerPos - fishPos;
            offset /= 5;
            controlPoint = center + new Vector3(offset.y, -offset.x, offset.z);  
        
        // Row layouts spawn one column of coins per frame, and only rows × per-row coins are made,
        // so 5 coins in 2 rows spawn 4.
        if(totalRow != 0)
        {
            int rowCount = coinCount / totalRow;

            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < totalRow; j++)
                {
                    int index = j * rowCount + i;
                    Game_Coin coin = ObjectPoolExtensions.Spawn(kCoinPrefab, vCoin).GetComponent<Game_Coin>();
                    coin.enabled = true;
                    coin.gameObject.SetActive(true);
                    coin.transform.position = initPos[index];
                    coin.transform.localScale = Vector3.one;
                    coin.SetUid(uid);
                    coin.Init(player, coinSize * 0.7f, nearestPos, controlPoint);
                }
                yield return null;
            }
        }

        // Scatter layout spawns every coin in one frame and marks the last one.
        for (int i = 0; i < coinCount && totalRow == 0; i++)
        {
            Game_Coin coin =  ObjectPoolExtensions.Spawn(kCoinPrefab, vCoin).GetComponent<Game_Coin>();
            coin.enabled = true;
            coin.gameObject.SetActive(true);
            coin.transform.position = initPos[i];
            coin.transform.localScale = Vector3.one;
            coin.SetUid(uid);      
            coin.Init(player, coinSize * 0.7f, nearestPos, controlPoint);
            if(coinCount - 1 == i)
            {
                coin.SetLastOne();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Items 2034 and 2018 get no drop, nor does a missing fish. The drop is clamped to 0.08 to
    /// 0.92 of the viewport, then its local z is set to 0 so it sits on the UI plane.
    /// </summary>
    private void SpawnItemDrop( int itemId, int itemNum, Game_Fish gFish)
    {
        if(itemId == 2034 || itemId == 2018)
        {
            return;
        }

        if (gFish)
        {
            Vector3 itemPos = Camera.main.WorldToViewportPoint(gFish.transform.position);
            if (itemPos.x > 0.92f)
            {
                itemPos.x = 0.92f;
            }
            else if (itemPos.x < 0.08f)
            {
                itemPos.x = 0.08f;
            }

            if (itemPos.y > 0.92f)
            {
                itemPos.y = 0.92f;
            }
            else if (itemPos.y < 0.08f)
            {
                itemPos.y = 0.08f;
            }

            Vector3 uiItemPos = UIHelper.WorldToUI(Camera.main.ViewportToWorldPoint(itemPos));

            if(dropPrefab == null)
            {
                dropPrefab = BYResourceManager.LoadAsset("Pool", "dropStone", false) as GameObject;
            }
            var drop = ObjectPool.Spawn(dropPrefab, vCoin);
            drop.transform.localPosition = Vector3.zero;
            drop.transform.localScale = Vector3.one;
            drop.transform.position = uiItemPos;
            drop.transform.localPosition = new Vector3(drop.transform.localPosition.x, drop.transform.localPosition.y, 0);
            drop.GetComponent<Game_Drop>().Init(itemId, itemNum);
        }
    }

    /// <summary>
    /// The pile grows 2.5 seconds after the catch, once the coins have flown.
    /// </summary>
    private IEnumerator _addPile(int fishMoney, string overlay)
    {
        yield return new WaitForSeconds(2.5f);
        Game_Piles piles = Singleton<Game_Piles>.Instance;
        piles.AddPile(fishMoney, overlay);
    }

    /// <summary>
    /// Sets the score after 2 seconds; it sets the value rather than adding to it, so the score the
    /// server sent becomes the shown total.
    /// </summary>
    private IEnumerator _addScore(Player _player, int _score)
    {
        yield return new WaitForSeconds(2.0f);
        _player.Score = _score;
    }

    /// <summary>
    /// The fish removes itself from FishList when it dies.
    /// </summary>
    public void AddFish(Game_Fish fish)
    {
        fish.OnDead += () => {
            FishList.Remove(fish);
        };
        FishList.Add(fish);
    }

    /// <summary>
    /// The bullet removes itself from BulletList when it dies. Once the list holds more than 40,
    /// the oldest bullet is recycled before the new one is added.
    /// </summary>
    public void AddBullet(Game_Bullet bullet)
    {
        bullet.OnDead += () =>
         {
             BulletList.Remove(bullet);
         };
        if(BulletList.Count > 40)
        {
            BulletList[0].OnRecycle();
        }
        BulletList.Add(bullet);
    }

    /// <summary>
    /// Turning it on shows the background and plays both crazy sounds; turning it off only hides
    /// the background.
    /// </summary>
    public void SetCrazyEffectActive(bool state)
    {
        if (state)
        {
            effect_crazyBg.SetActive(true);
	        AudioHelper.getInstance().PlayEffectSound("crazyTime");
            AudioHelper.getInstance().PlayEffectSound("sound_kuanghuan");
            Transform bg2 = effect_crazyBg.transform.FindChild("raoluan");
            if(bg2 != null)
            {
            }
        }
        else
        {
            effect_crazyBg.SetActive(false);
        }
    }

    /// <summary>
    /// Not shown in MATCH mode or while the panel is already open; its OK button leaves the table
    /// through ButtonErrorQuitHandle.
    /// </summary>
    public void ExitTip(string content)
    {
        if (Global.gameMode == Global.GameMode.MATCH || panel_error.activeSelf)
        {
            return;
        }
        panel_error.SetActive(true);
        labelError.text = content;
        UIEventListener.Get(panel_error.transform.FindChild("Button_OK").gameObject).onClick = ButtonErrorQuitHandle;
    }

    /// <summary>
    /// Only one panel at a time and none in MATCH mode. All four buttons route to OnClickUpScore,
    /// and the offered amount is clamped to what the coins allow as soon as the panel opens.
    /// </summary>
    public void UpScoreTip(string content = null)
    {
        if (panel_UpScoreTip.activeSelf || Global.gameMode == Global.GameMode.MATCH)
        {
            return;
        }
        panel_UpScoreTip.SetActive(true);
        if (!string.IsNullOrEmpty(content))
        {
            UILabel label = panel_UpScoreTip.transform.FindChild("background/Label").GetComponent<UILabel>();
            label.text = content;
        }
        GameObject btn_ok = panel_UpScoreTip.transform.FindChild("Button_OK").gameObject;
        GameObject btn_cancel = panel_UpScoreTip.transform.FindChild("Button_Canel").gameObject;
        btn_add = panel_UpScoreTip.transform.FindChild("Button_add").gameObject;
        btn_sub = panel_UpScoreTip.transform.FindChild("Button_sub").gameObject;
        UIEventListener.Get(btn_ok).onClick = OnClickUpScore;
        UIEventListener.Get(btn_cancel).onClick = OnClickUpScore;
        UIEventListener.Get(btn_add).onClick = OnClickUpScore;
        UIEventListener.Get(btn_sub).onClick = OnClickUpScore;
        addScore = SetLabScore(addScore);
    }

    /// <summary>
    /// Clamps score to between 0 and coin × mUnitMoney: 50 coins at unit 1000 cap 200000 at 50000
    /// and disable +. Both buttons are re-enabled only strictly between the bounds; at a bound the
    /// other button keeps whatever state it had.
    /// </summary>
    private long SetLabScore(long score)
    {
        double coin = self.GetCurrentCoin();
        if (score >= coin * mUnitMoney)
        {
            score = (long)(coin * mUnitMoney);
            btn_add.GetComponent<UIButton>().isEnabled = false;
        }
        if (score <= 0)
        {
            score = 0;
            btn_sub.GetComponent<UIButton>().isEnabled = false;
        }
        if (score > 0 && score < coin * mUnitMoney)
        {
            btn_sub.GetComponent<UIButton>().isEnabled = true;
            btn_add.GetComponent<UIButton>().isEnabled = true;
        }
        if (lab_score == null)
        {
            lab_score = panel_UpScoreTip.transform.FindChild("Lab_score").GetComponent<UILabel>();
        }
        lab_score.text = UIHelper.SetCoinStandard(score.ToString());
        return score;
    }

    /// <summary>
    /// OK adds the offered amount and closes, cancel just closes, and both reset the offer to
    /// addStep; + and - move the offer by addStep and clamp it again.
    /// </summary>
    private void OnClickUpScore(GameObject click)
    {
        if (click.name == "Button_OK")
        {
            self.AddScore(addScore);
            panel_UpScoreTip.SetActive(false);
            addScore = addStep;
        }
        else if (click.name == "Button_Canel")
        {
            panel_UpScoreTip.SetActive(false);
            addScore = addStep;
        }
        else if (click.name == btn_add.name)
        {
            addScore = addScore + addStep;
            addScore = SetLabScore(addScore);
        }
        else if (click.name == btn_sub.name)
        {
            addScore = addScore - addStep;
            addScore = SetLabScore(addScore);
        }
    }
}
