using System;
using System.Collections.Generic;
using SimpleFramework.Manager;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The screens' scenes: room select (FKBY_Select), the explanation (FKBY_Explain), the cup
    /// (FKBY_Cup), the game records (FKBY_GameRecord) and the hall (Hall), with the scenes their
    /// buttons load. The host plays the pointer: "--click NAME:FRAME" (repeatable) clicks the named
    /// object at that frame; "--notices N" has the lobby's web server serve N notices (2 by default);
    /// "--player UID:BAG:BANK:LEVEL:VIP" keeps that player signed in, as the lobby's sign-in (not here)
    /// would, and has the lobby's web server serve his info.
    /// </summary>
    public static class ScreenScenes
    {
        /// <summary>
        /// Null until StartLobby runs. After that it is never replaced for the rest of the run.
        /// </summary>
        static NoticeServer lobby;

        public static void Register()
        {
            EngineHost.RegisterScene("FKBY_Select", BuildSelect);
            EngineHost.RegisterScene("FKBY_GameFarm", () => Panel("FarmPanel"));
            EngineHost.RegisterScene("FKBY_Explain", BuildExplain);
            EngineHost.RegisterScene("FKBY_Cup", BuildCup);
            EngineHost.RegisterScene("FKBY_Packets", BuildPackets);
            EngineHost.RegisterScene("FKBY_GameRecord", BuildGameRecord);
            EngineHost.RegisterScene("Hall", BuildHall);
            // Each of these scenes loads just an empty panel named after it plus "Panel", e.g.
            // Module_Bank gives Module_BankPanel.
            foreach (string scene in new[] { "Login", "Register", "Module_Rooms", "Module_Bank", "Module_Mail", "Module_Setting",
                "Module_UpdateAvatar", "Module_GameRecord", "Module_Recharge", "Module_Gift", "Module_Feedback", "GuideDialog" })
            {
                // A copy per pass, so each closure keeps its own scene name.
                string name = scene;
                EngineHost.RegisterScene(name, () => Panel(name + "Panel"));
            }

            string[] args = Environment.GetCommandLineArgs();
            var clicks = new GameObject("HostPointer").AddComponent<HostPointer>();
            // Kept across scene loads, so clicks at later frames still fire after a button has
            // loaded another scene.
            UnityEngine.Object.DontDestroyOnLoad(clicks.gameObject);
            // Stops one short of the end, so a trailing "--click" with no value is ignored.
            // "--click Button_Quick:40" clicks Button_Quick at frame 40. int.Parse throws on a
            // frame that is not a number.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--click")
                {
                    string[] click = args[i + 1].Split(':');
                    clicks.clicks.Add(new KeyValuePair<int, string>(int.Parse(click[1]), click[0]));
                }
            }
            // Defaults to 2. The count must follow the flag, and int.Parse throws on a non-number.
            notices = Array.IndexOf(args, "--notices") >= 0 ? int.Parse(args[Array.IndexOf(args, "--notices") + 1]) : 2;
            if (Array.IndexOf(args, "--player") >= 0)
            {
                // Five fields in the order UID:BAG:BANK:LEVEL:VIP. LEVEL and VIP are parsed as
                // ints, while BAG and BANK stay strings. The uid goes to PlayerPrefs "uid", and
                // the lobby starts now so his info is served before the hall is built.
                player = args[Array.IndexOf(args, "--player") + 1].Split(':');
                PlayerPrefs.SetString("uid", player[0]);
                StartLobby();
            }
        }

        /// <summary>
        /// Both are set in Register, which must run before StartLobby reads them, whether
        /// StartLobby is called from there or from the hall.
        /// </summary>
        static int notices;
        static string[] player;

        /// <summary>The lobby's web server, started with the hall's scene (or with the player the host signs in), once for the run.</summary>
        static void StartLobby()
        {
            // Started once. A second call, from the hall after "--player", returns here.
            if (lobby != null) return;
            lobby = new NoticeServer(ConnectDefine.HOME_URL);
            // Numbered from 1: with 2 the titles are "Notice 1" and "Notice 2", and the urls end
            // in "notice/1" and "notice/2". Zero or less serves no notices.
            for (int i = 1; i <= notices; i++)
                lobby.notices.Add(new NoticeServer.Notice { title = "Notice " + i, time = "", url = ConnectDefine.HOME_URL + "notice/" + i });
            // A player is served only when "--player" was given.
            if (player != null)
                lobby.players[player[0]] = new NoticeServer.Player { bagMoney = player[1], bankMoney = player[2], level = int.Parse(player[3]), vipLevel = int.Parse(player[4]) };
        }

        /// <summary>Clicks the named objects at their frames, as a touch would.</summary>
        class HostPointer : MonoBehaviour
        {
            /// <summary>
            /// Pairs of frame and object name. Several clicks may share a frame, and a frame
            /// already passed never fires.
            /// </summary>
            public List<KeyValuePair<int, string>> clicks = new List<KeyValuePair<int, string>>();

            void Update()
            {
                foreach (KeyValuePair<int, string> click in clicks)
                {
                    if (click.Key != Time.frameCount) continue;
                    // Looked up by name only when its frame comes, so the object may belong to a
                    // scene loaded after Register.
                    GameObject go = GameObject.Find(click.Value);
                    // A missing object is logged, not clicked.
                    Debug.Log("host: click " + click.Value + (go == null ? " (not shown)" : ""));
                    if (go != null) UICamera.Click(go);
                }
            }
        }

        /// <summary>Prints the room tanks' scales, and which are live (their button enabled), when they change: what the scroll view shows.</summary>
        class TankScales : MonoBehaviour
        {
            /// <summary>
            /// Starts null, so the first LateUpdate always logs, even with no tanks.
            /// </summary>
            string shown;

            void LateUpdate()
            {
                string now = "";
                // Each tank's child 0 must carry a UIButton. BuildSelect parents room button i
                // into tank i before anything else goes there.
                foreach (GameObject tank in GetComponent<UI_Select_ScrollView>().pannel_list)
                    now += " " + tank.name + " " + tank.transform.localScale.x.ToString("0.00") + (tank.transform.GetChild(0).GetComponent<UIButton>().enabled ? " live" : "");
                // Logs only when the line changes, not once per frame.
                if (now != shown) Debug.Log("host: room tanks" + now);
                shown = now;
            }
        }

        static GameObject Panel(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<UIPanel>();
            return go;
        }

        /// <summary>A prefab (an asset, out of the scene) made by fill.</summary>
        static GameObject Prefab(string name, Action<GameObject> fill)
        {
            EngineHost.RegisterAsset("Resources/Screens/" + name, () =>
            {
                var go = new GameObject(name);
                fill(go);
                return go;
            });
            return Resources.Load<GameObject>("Screens/" + name);
        }

        static T Part<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            // Every GameObject already has a Transform, and one cannot be added, so a Transform
            // request returns the existing one.
            return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
        }

        static UILabel Label(GameObject parent, string name, string text)
        {
            UILabel label = Part<UILabel>(parent, name);
            label.text = text;
            return label;
        }

        /// <summary>The room select: its sixteen buttons (quick start is 6, logout 7, the farm 12), the first six in the tanks of the scroll view, the guide and the two popups.</summary>
        static void BuildSelect()
        {
            GameObject panel = Panel("SelectPanel");
            var select = panel.AddComponent<UI_Select>();
            if (GameObject.Find("GlobalGenerator") == null)
                panel.AddComponent<GlobalGenerator>();
            // The order is the index UI_Select sees: 6 is quick start, 7 logout, 12 the farm. Only
            // the first six go into tanks.
            string[] names = { "Room1", "Room2", "Room3", "Room4", "Room5", "Room6", "Button_Quick", "Button_Logout", "Room7", "Room8", "Room9", "Room10", "Button_Farm", "Room11", "Room12", "Room13" };
            select.button = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                select.button[i] = Label(panel, names[i], names[i]).gameObject;
                Part<Transform>(select.button[i], "UIUI").gameObject.SetActive(false);
            }
            GameObject root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            var rooms = Part<UI_Select_ScrollView>(root, "Rooms");
            rooms.uiCamera = Part<Camera>(root, "Camera");
            rooms.uiCamera.orthographic = true;
            rooms.uiCamera.orthographicSize = 1f;
            rooms.pannel_list = new GameObject[6];
            rooms.ani_list = new Animator[6];
            // Buttons 0 to 5 move into Tank1 to Tank6 and are the only ones given a UIButton,
            // which TankScales reads.
            for (int i = 0; i < 6; i++)
            {
                rooms.pannel_list[i] = Part<Transform>(rooms.gameObject, "Tank" + (i + 1)).gameObject;
                rooms.ani_list[i] = rooms.pannel_list[i].AddComponent<Animator>();
                select.button[i].transform.parent = rooms.pannel_list[i].transform;
                select.button[i].AddComponent<UIButton>();
            }
            rooms.gameObject.AddComponent<TankScales>();
            select.panel_guide = Panel("Panel_guide");
            select.panel_guide.transform.parent = panel.transform;
            var guide = select.panel_guide.AddComponent<UI_Guide>();
            guide.tween = select.panel_guide.AddComponent<TweenScale>();
            // Off, so the guide's scale tween waits to be played.
            guide.tween.enabled = false;
            guide.button_close = Label(select.panel_guide, "Button_CloseGuide", "Close guide").gameObject;
            Label(select.panel_guide, "GuideText", "Tap a room to play, or Quick to start at once.");

            var popup = Part<UI_Select_Popup>(panel, "Button_Popup");
            popup.btn_popup = popup.gameObject.AddComponent<TweenRotation>();
            popup.btn_popup.to = new Vector3(0, 0, 180);
            popup.btn_popup.duration = 0.3f;
            popup.btn_popup.enabled = false;
            popup.popupBox = Part<UISprite>(panel, "PopupBox").gameObject;
            popup.btns = new[] { Label(popup.popupBox, "Button_Setting", "Setting").gameObject, Label(popup.popupBox, "Button_Help", "Help").gameObject };
            // Zero scale keeps the popup box closed at first.
            popup.popupBox.transform.localScale = Vector3.zero;

            var farm = Part<UI_SelectFarm_Popup>(panel, "Button_FarmPopup");
            farm.gameObject.AddComponent<TweenRotation>().enabled = false;
            farm.btn_popup = farm.gameObject.AddComponent<TweenScale>();
            farm.btn_popup.duration = 0.3f;
            farm.btn_popup.enabled = false;
            farm.popupBox = Part<UISprite>(panel, "FarmBox");
            farm.popupBox.width = 50;
            farm.btns = new[] { Label(farm.popupBox.gameObject, "Button_Seed", "Seed").gameObject };
        }

        /// <summary>The explanation: the item templates, the fish and gun grids, the next button and the weapons tab.</summary>
        static void BuildExplain()
        {
            GameObject panel = Panel("ExplainPanel");
            var explain = panel.AddComponent<UI_Explain>();
            foreach (string template in new[] { "Item_fish", "Item_weapon" })
            {
                GameObject item = Part<Transform>(panel, template).gameObject;
                var exp = item.AddComponent<Expitem>();
                exp.board = item.AddComponent<UISprite>();
                exp.fishimg = Part<UISprite>(item, "img");
                exp.name = Part<UILabel>(item, "name");
                // The price label sits one level down, under a "price" child.
                exp.price = Part<UILabel>(Part<Transform>(item, "price").gameObject, "label");
                exp.desc = Part<UILabel>(item, "desc");
                Part<Transform>(item, "star1").gameObject.SetActive(false);
                Part<Transform>(item, "star2").gameObject.SetActive(false);
                // Templates stay inactive; only what is made from them shows.
                item.SetActive(false);
            }
            explain.tweenP = Part<TweenPosition>(panel, "pages");
            // The pages slide to x = -1000 over 0.5 s when the tween is played.
            explain.tweenP.to = new Vector3(-1000, 0, 0);
            explain.tweenP.duration = 0.5f;
            explain.tweenP.enabled = false;
            GameObject pages = explain.tweenP.gameObject;
            explain.vFish_normal = Part<UIGrid>(pages, "normal");
            explain.vFish_special = Part<UIGrid>(pages, "special");
            explain.vFish_king = Part<UIGrid>(pages, "king");
            explain.vGun = Part<UIGrid>(pages, "guns");
            explain.button_next = Label(panel, "button_next", ">").gameObject;
            var weapons = Label(panel, "button_weapon", "Weapons").gameObject.AddComponent<UIButtonMessage>();
            weapons.target = panel;
            // The weapons tab sends "OnButtonClick" to the panel by name.
            weapons.functionName = "OnButtonClick";
        }

        /// <summary>The cup prefab with its lights; the scene shows the player's own big win, as the table does on a catch.</summary>
        static void BuildCup()
        {
            GameObject panel = Panel("CupPanel");
            var atlas = Part<UIAtlas>(panel, "FishAtlas");
            // Width and height are parsed from strings, so a non-numeric size throws here.
            foreach (FishInfo fish in FishDefine.loadFishTextrue().Values)
                atlas.spriteList.Add(new UISpriteData { name = fish.name, width = int.Parse(fish.width), height = int.Parse(fish.height) });
            GameObject prefab = Prefab("cup", go =>
            {
                var cup = go.AddComponent<UI_Cup>();
                cup.winning_fish = Part<UISprite>(go, "fish");
                cup.winning_fish.atlas = atlas;
                cup.win_number = Part<UILabel>(go, "number");
                GameObject lights = Part<Transform>(Part<TweenRotation>(go, "pingpong").gameObject, "deng").gameObject;
                // The light ring's rotation starts off.
                lights.transform.parent.GetComponent<TweenRotation>().enabled = false;
                // Eight lights, light0 to light7, all hidden at first.
                for (int i = 0; i < 8; i++)
                    Part<UISprite>(lights, "light" + i).gameObject.SetActive(false);
            });
            GameObject shown = ObjectPool.Spawn(prefab, panel.transform);
            shown.GetComponent<UI_Cup>().ShowWinning(EginUser.Instance.uid, 3, FishDefine.loadFishTextrue()[4], 9000, Vector3.zero);
        }

        /// <summary>
        /// The packet rain over its panel, under the UI root and camera it reads. The host taps a
        /// packet with "--click packet(Clone):FRAME"; the rain reads the mouse on the PC platform.
        /// </summary>
        static void BuildPackets()
        {
            // The rain reads this root and camera. The camera sits at z = -500, in front of the
            // panel, with an orthographic size of 1.
            var root = new GameObject("UI Root").AddComponent<UIRoot>();
            Camera cam = Part<Camera>(root.gameObject, "Camera");
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            cam.transform.localPosition = new Vector3(0, 0, -500);
            cam.gameObject.AddComponent<UICamera>();
            GameObject panel = Panel("PacketsPanel");
            panel.transform.SetParent(root.transform, false);
            var rain = panel.AddComponent<Game_Packets>();
            rain.tweenA = panel.AddComponent<TweenAlpha>();
            rain.tweenA.from = 0;
            rain.count = 50;
            rain.delayMin = 0.02f;
            rain.delayMax = 0.05f;
            rain.speedMin = 0.3f;
            rain.speedMax = 0.6f;
            // Made before the packet, because the packet's fill puts this coin in kCoinPrefab.
            Game_Coin coin = Prefab("packetCoin", go => Part<UISprite>(go.AddComponent<Game_Coin>().gameObject, "sprite").spriteName = "coin_0").GetComponent<Game_Coin>();
            rain.packetPrefab = Prefab("packet", go =>
            {
                // The Packet layer and the 100 x 100 box are what the rain's ray finds.
                go.layer = LayerMask.NameToLayer("Packet");
                go.AddComponent<UISprite>().spriteName = "hong_bao";
                go.AddComponent<BoxCollider>().size = new Vector3(100, 100, 10);
                var packet = go.AddComponent<Packet>();
                packet.ps = go.AddComponent<ParticleSystem>();
                packet.addCoin = Part<UILabel>(go, "addCoin");
                packet.addCoin.gameObject.SetActive(false);
                packet.kCoinPrefab = coin;
                go.AddComponent<TweenRotation>().duration = 0.3f;
                go.AddComponent<TweenAlpha>().to = 0;
                // Runs after both tweens are added, so neither plays on its own. Tap is added
                // afterwards and is not a tweener.
                foreach (UITweener tween in go.GetComponents<UITweener>()) tween.enabled = false;
                go.AddComponent<Tap>();
            }).GetComponent<Packet>();
        }

        /// <summary>
        /// The host's touch on what the game finds with a ray rather than through NGUI's events (a
        /// packet): a click puts the pointer down where the object is on the screen, for that frame.
        /// </summary>
        class Tap : MonoBehaviour
        {
            bool down;

            void OnClick()
            {
                // The pointer goes to the object's screen point through the UI camera, then the
                // button goes down.
                Input.mousePosition = UICamera.mainCamera.WorldToScreenPoint(transform.position);
                Input.SetMouseButton(0, true);
                down = true;
            }

            void LateUpdate()
            {
                // Released at the end of the same frame, so the press lasts exactly one frame.
                // Without a click the mouse state is left alone.
                if (down) Input.SetMouseButton(0, false);
                down = false;
            }
        }

        /// <summary>The record panel of the offline table: its server, the show button, the tabs with their toggles and the room toggles.</summary>
        static void BuildGameRecord()
        {
            GameObject panel = Panel("GameRecordPanel");
            new GameObject("BYClient").AddComponent<BYClient>();
            var record = panel.AddComponent<BYGameRecord>();
            record.btnShowRecord = Label(panel, "btnShowRecord", "Records").gameObject.AddComponent<UIButton>();
            record.content = Part<Transform>(panel, "content").gameObject;
            record.revenueRecord = Part<UILabel>(record.content, "revenue").gameObject.AddComponent<RevenueRecord>();
            // Each record panel's label is the UILabel on its own object.
            record.revenueRecord.label = record.revenueRecord.GetComponent<UILabel>();
            record.fishRecord = Part<UILabel>(record.content, "fish").gameObject.AddComponent<FishRecord>();
            record.fishRecord.label = record.fishRecord.GetComponent<UILabel>();
            record.deskRecord = Part<UILabel>(record.content, "desk").gameObject.AddComponent<DeskRecord>();
            record.deskRecord.label = record.deskRecord.GetComponent<UILabel>();
            // Only the revenue panel shows at first, matching the tab that is switched on below.
            record.fishRecord.gameObject.SetActive(false);
            record.deskRecord.gameObject.SetActive(false);
            foreach (BYRecordPanel tab in new BYRecordPanel[] { record.revenueRecord, record.fishRecord, record.deskRecord })
            {
                // Each tab's toggle shows its panel while on, as its onChange does in the scene.
                UIToggle toggle = Label(record.content, "Tab_" + tab.name, tab.name).gameObject.AddComponent<UIToggle>();
                // Group 2 keeps one tab on at a time. The rooms use group 1, so changing a tab
                // leaves the room choice as it was.
                toggle.group = 2;
                // Tab names come from the panels' objects: Tab_revenue, Tab_fish, Tab_desk.
                EventDelegate.Add(toggle.onChange, () => tab.gameObject.SetActive(toggle.value));
                toggle.value = tab == record.revenueRecord;
            }
            record.playerBreakeven = Part<UILabel>(panel, "breakeven").gameObject.AddComponent<PlayerBreakeven>();
            record.playerBreakeven.label = record.playerBreakeven.GetComponent<UILabel>();
            foreach (string room in new[] { "_1", "100000", "10000", "1000", "100", "10", "1", "0" })
            {
                UIToggle toggle = Part<UIToggle>(record.content, "togRoom" + room);
                toggle.group = 1;
                // Each suffix names a public field, e.g. "_1" gives togRoom_1. GetField returns
                // null for a missing name, and SetValue then throws.
                typeof(BYGameRecord).GetField("togRoom" + room).SetValue(record, toggle);
            }
            // Room "_1" is the one selected at first.
            record.togRoom_1.value = true;
        }

        /// <summary>The hall: the profile's widgets, its buttons, the notice list and its prefab, the menu and the game icons in their scroll view.</summary>
        static void BuildHall()
        {
            // The lobby runs before the hall is built, with or without "--player".
            StartLobby();
            // Only one GameManager, even if the hall is built again.
            if (UnityEngine.Object.FindObjectOfType<GameManager>() == null)
                new GameObject("GameManager").AddComponent<GameManager>();
            GameObject panel = Panel("HallPanel");
            var hall = panel.AddComponent<GameControllerHall>();
            hall.nickname = Part<UILabel>(panel, "nickname");
            hall.bagMoney = Part<UILabel>(panel, "bagMoney");
            hall.bankMoney = Part<UILabel>(panel, "bankMoney");
            hall.uid = Part<UILabel>(panel, "uid");
            hall.avatar = Part<UISprite>(panel, "avatar");
            hall.kLevel = Part<UILabel>(panel, "level");
            hall.kLevelExp = Part<UILabel>(panel, "levelExp");
            hall.kLevelSlider = Part<UISlider>(panel, "levelSlider");
            hall.kVipLevel = Part<UILabel>(panel, "vipLevel");
            hall.kVipIconContent = Part<Transform>(panel, "vipIcons");
            hall.kVipIconPrefab = Prefab("vipIcon", go => go.AddComponent<UISprite>().spriteName = "vip");
            hall.vNotices = Part<Transform>(panel, "notices");
            hall.kNoticePrefab = Prefab("notice", go =>
            {
                go.AddComponent<UIButtonMessage>();
                foreach (string label in new[] { "Label_Title", "Label_Time", "Label_URL" })
                    Part<UILabel>(go, label);
            });
            foreach (string button in new[] { "Logout", "Setting", "Feedback", "Guide" })
            {
                var message = Label(panel, "Button_" + button, button).gameObject.AddComponent<UIButtonMessage>();
                message.target = panel;
                // The hall's messages are sent by name: OnClickLogout, OnClickSetting, and so on.
                message.functionName = "OnClick" + button;
            }
            hall.menuObjs = Part<Transform>(panel, "menu").gameObject;
            foreach (string menu in new[] { "Bank", "Mail", "UpdateAvatar", "GameRecord", "Recharge", "Gift" })
            {
                var button = Label(hall.menuObjs, "Button_" + menu, menu).gameObject.AddComponent<UIButtonMessage>();
                button.target = panel;
                // Likewise OnClickMenuBank through OnClickMenuGift. The menu starts hidden.
                button.functionName = "OnClickMenu" + menu;
            }
            hall.menuObjs.SetActive(false);
            hall.vGames = Part<Transform>(Part<UIScrollView>(panel, "games").gameObject, "grid");
            foreach (string game in new[] { "NNTB", "NNJQ", "30M", "BRLZ", "XJ", "NNSR", "NNBR", "NNDZ", "HPLZ", "NNKP", "NNBBDZ", "TBWZ", "FTWZ", "FTWZBS" })
            {
                // Object names are lower-cased (Icon_nntb) while the function keeps the case
                // (OnClickNNTB).
                var icon = Label(hall.vGames.gameObject, "Icon_" + game.ToLower(), game).gameObject.AddComponent<UIButtonMessage>();
                icon.target = panel;
                icon.functionName = "OnClick" + game;
                Part<Transform>(icon.gameObject, "progress");
            }
        }
    }
}
