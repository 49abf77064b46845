using SimpleFramework.Manager;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scenes and assets that the jobs load by name: just the objects and components that the
    /// code finds, gets or was given in the inspector.
    /// </summary>
    public static class Scenes
    {
        public const string Boot = "Startup";

        public static void Register()
        {
            EngineHost.RegisterScene(Boot, BuildBoot);
            EngineHost.RegisterScene("FKBY_Login", () => Panel("LoginPanel"));
            EngineHost.RegisterScene(BYResourceManager.LoadingScene, BuildLoading);
            TableScene.Register();
            EngineHost.RegisterAsset("Resources/ResHolder", () =>
            {
                var holder = ScriptableObject.CreateInstance<ResHolder>();
                holder._App_Logo = new Texture2D(256, 128);
                return holder;
            });
            ScreenScenes.Register();
        }

        /// <summary>
        /// What the boot leaves for the scenes after it (the tables and the global object), for a
        /// start from another scene.
        /// </summary>
        public static void PrepareTables()
        {
            EngineHost.Build(() => new GameObject("Boot").AddComponent<GlobalGenerator>());
            ZentezaUser signedIn = ZentezaUser.Instance; // the login (the lobby's, not here) leaves the player signed in
            Altelix.Debuger.Debuger.enableLog = false;
            FishDefine.load();
            FishDefine.loadCoin();
            FishPathManager.loadScenePath("Solo0");
            FishPathManager.loadScenePath("Array");
            GameConfig.load();
            PoolDefine.load();
            WeaponDefine.load();
        }

        static GameObject Panel(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<UIPanel>();
            return go;
        }

        /// <summary>The scene a game starts through: ForLoadScene with its progress bar and label; online in a match, the match's lobby enters the player first.</summary>
        public static void BuildLoading()
        {
            GameObject panel = Panel("LoadScenePanel");
            var load = panel.AddComponent<ForLoadScene>();
            load.slider = new GameObject("progressBar").AddComponent<UISlider>();
            load.slider.transform.parent = panel.transform;
            load.label = new GameObject("progress").AddComponent<UILabel>();
            load.label.transform.parent = panel.transform;
            if (Global.gameMode == Global.GameMode.MATCH && Global.platform != Global.PlatformType.PlatformPC && Global.platform != Global.PlatformType.PlatformOffline)
                MatchLobby.Enter();
        }

        /// <summary>
        /// The platform's match lobby, which loads this game and is not here: before each match table
        /// it enters the player at the game server stand-in, at a table of its own as the socket server
        /// plays one for each client, and leaves the server's enter for the table to replay.
        /// </summary>
        class MatchLobby : Game
        {
            public static void Enter()
            {
                GameObject lobby = new GameObject("match lobby");
                BYServer server = lobby.AddComponent<BYServer>();
                server.socketListener = lobby.AddComponent<MatchLobby>();
                server.SendMessage("{\"type\":\"game\", \"tag\":\"ready\"}");
            }

            public override void SocketReceiveMessage(string message)
            {
                JSONObject messageObj = new JSONObject(message);
                if (messageObj["tag"].str != "enter") return;
                Match_Global.messageObj = messageObj;
                Destroy(gameObject);
            }
        }

        /// <summary>The first scene: the framework's GameManager, the loading panel with its label and slider, the pool, the water, and Startup; online, the kept lobby message receiver.</summary>
        static void BuildBoot()
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            GameObject panel = Panel("LoadingPanel");
            var label = new GameObject("loading").AddComponent<UILabel>();
            label.transform.parent = panel.transform;
            var slider = new GameObject("slider").AddComponent<UISlider>();
            slider.transform.parent = panel.transform;
            new GameObject("keepObj");
            var startup = new GameObject("Startup").AddComponent<Startup>();
            startup.loading = label;
            startup.slider = slider;
            startup.objectPool = new GameObject("ObjectPool");
            startup.objectPool.AddComponent<ObjectPool>();
            if (Global.platform != Global.PlatformType.PlatformOffline)
                Object.DontDestroyOnLoad(new GameObject("LobbyMsgReceiver", typeof(ShownMsgServer)));
        }

        /// <summary>The lobby's message receiver; the host prints each line its socket hands MsgServer (Startup mutes the game's log).</summary>
        class ShownMsgServer : MsgServer
        {
            public override void SocketReceiveMessage(string message)
            {
                System.Console.WriteLine("host: the lobby's message reached MsgServer: " + message);
                base.SocketReceiveMessage(message);
            }
        }
    }
}
