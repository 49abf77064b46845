/*
 * Boots the client. Awake clears resources, sets frame rate, quality and sleep settings, copies
 * the inspector flags into Global and makes sure a GlobalGenerator exists. Update then runs a
 * stage machine: it waits for extraction and update to finish and calls OnStart to begin asset and
 * config loading. It then counts the progress bar up one percent per frame toward the resource
 * progress, loads the local config tables once the bar shows 100 percent, and loads the next level
 * once the web-config flag is set.
 */
using System.Collections;
using UnityEngine;
using SimpleFramework;
using SimpleFramework.Manager;
using Altelix.Debuger;

/// <summary>
/// 游戏门控
/// </summary>
public class Startup : MonoBehaviour
{

    private enum LoadingStage
    {
        LooadingReady,
        LoadingResource,
        LoadingConfiger,
        LoadingLevel,
        LoadingEnd
    }
   
    public UILabel loading;
    public UISlider slider;
    /// <summary>
    /// displayProgress moves at most one step per frame toward toProgress, so the bar needs at
    /// least 100 frames, about 3.3 s at the 30 fps target, to fill.
    /// </summary>
    private int displayProgress;
    private int toProgress;
    public GameObject objectPool;

    private LoadingStage loadingStage = LoadingStage.LooadingReady;
    /// <summary>
    /// Gates the LoadingLevel stage: it is set at once on platforms other than independent, and
    /// otherwise by loadConf when its loads finish.
    /// </summary>
    private bool isLoadWebConfiger = false;
    /// <summary>
    /// Makes LoadConfiger run once, since Update stays in LoadingResource on later frames until
    /// LoadConfiger changes the stage.
    /// </summary>
    private bool isLoadConfig = false;

    public bool IsHaveLog = false;
    public bool isLua = false;
    public bool isTest = false;			// o         true正式版客户端电脑是否输log ，false 为正式版
    public bool isGameTest = false;     // o         false动作捕捉     true 为压力测试

    void Awake()
    {
        BYResourceManager.ClearResources();
        Debuger.enableLog = false;
        autoAdapt();
        SetQuality();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Global.useLua = isLua;
        // Lua is started before the test flags below are copied into Global.
        if (Global.useLua) new LuaScriptMgr().Start();
        Global.Test = isTest;
        Global.gameTest = isGameTest;
        CreatGlobalGenerator();
    }
	// Use this for initialization
	void Start () 
    {
        Debuger.Log("Startup Start()");
	}

    // 加载配置文件 + 加载输出Log文件 + 加载必须资源 + 连接socket服务器 + 加载固定配置的资源
    void OnStart()
    {
        // Changing the stage first means Update calls OnStart only once.
        loadingStage = LoadingStage.LoadingResource;

        if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor && IsHaveLog)
        {
            // Reading the instance creates the log writer; this is skipped on the Windows player
            // and editor, or when IsHaveLog is off.
            OutLog log = OutLog.Instance;
        }

        //创建UIFollow,解决开发Android无UICamera的问题
        GameObject uiFollowPrefab = BYResourceManager.LoadAsset("UICommon", "UI Follow.prefab", false) as GameObject;
        if (uiFollowPrefab != null)
        {
            GameObject uiFollow = Instantiate(uiFollowPrefab) as GameObject;
            uiFollow.name = "UI Follow";
            Global.uiFollow = uiFollow;
            Global.BYDontDestroyObj(uiFollow);
        }

        if (Global.platform != Global.PlatformType.PlatformPC && Global.platform != Global.PlatformType.PlatformMoble)
        {
            //生成背景图水面
            GameObject keepObj = GameObject.Find("keepObj");
            if (keepObj != null)
            {
                Global.BYDontDestroyObj(keepObj);
                Global.waterObj = keepObj;
            }
        }

        // objectPool must be assigned in the inspector, since it is passed without a check.
        Global.BYDontDestroyObj(objectPool);

        if (Global.platform != Global.PlatformType.PlatformIndependent)
        {
            isLoadWebConfiger = true;
        }
        else
        {
            StartCoroutine("loadConf");				// 加载配置数据流程
        }

        if (Global.platform == Global.PlatformType.PlatformIndependent)
        {
            // Reading the instance creates the lobby socket manager on the independent platform.
            SocketManager socketManager = SocketManager.LobbyInstance;
        }

        bool isLoadAssetBundle = false;

        // 暂时方案
        isLoadAssetBundle = true;
        
        // Assetbundle加载模式和Resources加载模式
        if (isLoadAssetBundle)
        {
            // 加载游戏循环必须的公共资源
            BYResourceManager.Instance.LoadNeedAssetAsync();
        }

        Global.instance.StartMuisc("loading" + PlatformGameDefine.game.GameTypeIDs, 0.9f);
        GameObject loadingPanel = GameObject.Find("LoadingPanel");
        if (loadingPanel != null)
        {
            DontDestroyOnLoad(loadingPanel);
        }

    }

	// Update is called once per frame
	void Update () 
    {
        switch(loadingStage)
        {
            case LoadingStage.LooadingReady:
                if (GameManager._IsExtractCompleted && GameManager._IsUpdateCompleted)
                {
                    OnStart();
                }
                break;
            case LoadingStage.LoadingResource:
                // Example: resource progress 0.42 gives toProgress 42.
                toProgress = (int)(BYResourceManager.getProgress() * 100);
                if (displayProgress < toProgress)
                {
                    displayProgress++;
                    if (loading != null)
                    {
                        loading.text = displayProgress + "%";
                    }
                    slider.value = displayProgress * 0.01f;
                }
                else if (displayProgress >= 100 && !isLoadConfig)
                {
                    isLoadConfig = true;
                    LoadConfiger();
                }
                break;
            case LoadingStage.LoadingLevel:
                if (isLoadWebConfiger)
                {
                    LoadLevel();
                    // LoadingEnd has no case in this switch, so Update does nothing further
                    // afterwards.
                    loadingStage = LoadingStage.LoadingEnd;
                }
                break;
        }
	}

    void LoadConfiger()
    {
        // All config tables load one after another within a single frame, before the stage
        // changes.
        FishDefine.load();
        FishDefine.loadWeaponTextrue();
        FishDefine.loadSoundName();
        FishDefine.loadCoin();
        FishDefine.LoadNpcInfo();

        FishPathManager.loadScenePath("Solo0");
        FishPathManager.loadScenePath("Array");

        GameConfig.load();
        PoolDefine.load();
		WeaponDefine.load();
        loadingStage = LoadingStage.LoadingLevel;
    }

    /// <summary>
    /// 加载服务器配置数据
    /// </summary>
    IEnumerator loadConf()
    {
        // Clearing the flag first holds the LoadingLevel stage until the remote loads below
        // finish.
        isLoadWebConfiger = false;
        
        // 加载配置数据
        yield return new WaitForEndOfFrame();
        // The local config is loaded in full before the save step and the host-list loads that
        // follow.
        yield return StartCoroutine(PlatformGameDefine.playform.LoadLocalConfig());
        PlatformGameDefine.playform.Start_LoadAndSaveConfigData(null);

        // 加载远程的游戏数据：游戏服务器的 + 网页服务器的
        LogManager.Log("CK : ------------------------------ loading = " + 1, true);
        // A socket-based lobby skips both remote host lists, and the flag is set right away.
        if (!PlatformGameDefine.playform.IsSocketLobby)
        {
            string gfname = PlayerPrefs.GetString("GFname" + PlatformGameDefine.playform.PlatformName);
            string wfname = PlayerPrefs.GetString("WFname" + PlatformGameDefine.playform.PlatformName);
            PlatformGameDefine.playform.UpdateGFnameURL(gfname);
            PlatformGameDefine.playform.UpdateWFnameURL(wfname);

            LogManager.Log("CK : ------------------------------ loading = " + 2, true);
            yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_game_hostArr(null, false));
            yield return StartCoroutine(PlatformGameDefine.playform.LoadConfig_web_hostArr(null, false));
        }
        isLoadWebConfiger = true;
    }

    void LoadLevel()
    {
        // PC and mobile start the game through the resource manager; every other platform loads
        // the login level by name.
        if (Global.platform == Global.PlatformType.PlatformPC || Global.platform == Global.PlatformType.PlatformMoble)
        {
            BYResourceManager.StartGame();
        }
        else
        {
            BYResourceManager.LoadLevel("FKBY_Login");
        }
    }

    void autoAdapt()
    {
        int currentPlayerResolutionWidth = Screen.currentResolution.width;
        int currentPlayerResolutionHeight = Screen.currentResolution.height;

        /************************屏幕帧数***********************/
        Application.targetFrameRate = 30;

        string str = currentPlayerResolutionWidth + "X" + currentPlayerResolutionHeight + ",     " + Screen.width + "X" + Screen.height;
        Debuger.Log(str);
    }

    void CreatGlobalGenerator()
    {
        // Adds the component to this object only when no object named GlobalGenerator is found.
        if (GameObject.Find("GlobalGenerator") == null)
        {
            gameObject.AddComponent<GlobalGenerator>();
        }
    }

    private void SetQuality()
    {
        QualitySettings.SetQualityLevel(2);
        // vSyncCount 0 lets the targetFrameRate of 30 set in autoAdapt take effect.
        QualitySettings.vSyncCount = 0;
    }
}
