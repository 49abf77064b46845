/*
 * Builds the table's scene and its prefabs entirely in code and registers them with EngineHost:
 * Build for the scene, and one lambda per asset path. Register only hands over Build and the
 * lambdas, and each lambda makes a fresh GameObject hierarchy when it is called. Build assembles
 * the cameras, the UI Root with Panel_Game, the BYMaster with its fields, the Self panel and one
 * seat per Seats, in that order. Child is the shared path helper that every builder goes through:
 * it finds or creates each named level, so repeated paths reuse the same objects.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The table's scene and the prefabs the table instantiates: just the objects and components
    /// that the code was given in the inspector, finds by name or gets from them.
    /// </summary>
    public static class TableScene
    {
        /// <summary>
        /// Sizes master.mPlayers and the seat loop in Build. BuildSeat places seat i at x = -0.6 +
        /// 0.4 * i, so seats 0 to 3 sit at -0.6, -0.2, 0.2 and 0.6.
        /// </summary>
        const int Seats = 4;

        public static void Register()
        {
            // The scene key is built from the running game's name, so it is the game name followed
            // by "_GameMaster".
            EngineHost.RegisterScene(PlatformGameDefine.game.GameName + "_GameMaster", Build);
            // These gun indices are the same as in the bullet loop below and in the Nhit and
            // Nblast effects of the pooled list, so each gun has a bullet, a hit and a blast.
            foreach (int i in new[] { 1, 2, 3, 11, 15 }) RegisterGun(i);
            // RegisterFish picks each fish's component by id: 40 gets Boss_zhangyu, 50 and 51 go
            // through King, and the rest get a plain Game_Fish.
            foreach (int i in new[] { 1, 2, 3, 4, 10, 11, 40, 43, 50, 51 }) RegisterFish(i);
            // All four paths share one factory shape: a KingReward object with a disabled
            // TweenPosition and a label at the nested path, built anew on each call.
            foreach (string reward in new[] { "dashengreward1", "dashengreward2", "niumowangreward1", "niumowangreward2" })
                EngineHost.RegisterAsset("Common/Pool/" + reward, () => { GameObject go = new GameObject("KingReward"); go.AddComponent<TweenPosition>().enabled = false; Add<UILabel>(go, "UIchuc/jlui/group2/pPlane5/New Text"); return go; });
            EngineHost.RegisterAsset("Common/Pool/Boss_Time", () => { GameObject go = new GameObject("Boss_Time"); Add<UISprite>(go, "boss"); Add<UILabel>(go, "time"); return go; });
            // The same BossReward factory is registered under both the Common and the FKBY_Game
            // pool paths.
            foreach (string reward in new[] { "Common/Pool/BossReward", "FKBY_Game/Pool/BossReward" })
                EngineHost.RegisterAsset(reward, () => { GameObject go = new GameObject("BossReward"); Add<UISprite>(go, "name"); Add<UILabel>(go, "num"); return go; });
            // The camera's shake that a big catch (coin number types 2 and 3) plays.
            EngineHost.RegisterAsset("FKBY_Game/UICommon/Main Camera", () => new RuntimeAnimatorController { name = "Main Camera" });
            EngineHost.RegisterAsset("Common/Atlas_GameUI/GameUI.prefab", () => new GameObject("GameUI", typeof(UIAtlas)));
            // The boom effect carries only Fish_Special, with no sprite or particles of its own.
            EngineHost.RegisterAsset("Common/Pool/boomEffect", () => new GameObject("boomEffect", typeof(Fish_Special)));
            // The ice panel is just the shared countdown panel, with no extra children.
            EngineHost.RegisterAsset("FKBY_Game/Atlas_GameCommon/panel_Ice.prefab", () => CountDown("panel_Ice"));
            EngineHost.RegisterAsset("FKBY_Game/Atlas_GameCommon/Panel_shoalTip.prefab", () => new GameObject("Panel_shoalTip", typeof(UIPanel), typeof(TweenPosition)));
            // The rage countdown is the same countdown panel plus three content children, which
            // Child creates under one shared "content" object.
            EngineHost.RegisterAsset("FKBY_Game/Atlas_GameCommon/Panel_rageCountDown.prefab", () => { GameObject go = CountDown("Panel_rageCountDown"); Child(go, "content/fkzzd"); Child(go, "content/sry"); Child(go, "content/ltwj"); return go; });
            EngineHost.RegisterAsset("Common/Pool/dropStone", () =>
            {
                // Game_Drop's sprite fields are set by hand: the background sits on the root, and
                // the stone and item icons sit on their own children.
                Game_Drop drop = new GameObject("dropStone").AddComponent<Game_Drop>();
                drop.sp_bg = drop.gameObject.AddComponent<UISprite>();
                drop.sp_stoneIcon = Add<UISprite>(drop.gameObject, "stone");
                drop.sp_itemIcon = Add<UISprite>(drop.gameObject, "item");
                return drop.gameObject;
            });
            // Uses the same Circle helper as the fish colliders, but with the "Bullet" tag instead
            // of "Fish", so both are 2D trigger circles with Game_TriggerCollider.
            EngineHost.RegisterAsset("Common/Pool/CircleBulletCollider", () => Circle("CircleBulletCollider", "Bullet"));
            EngineHost.RegisterAsset("Common/Pool/tip", Tip);
            foreach (string font in new[] { "Number_fishScore", "Number_fishScore2", "Number_fishScore3" })
            {
                // Each lambda reads its own local copy of the font name, so each path's factory
                // names its object after that path's font.
                string name = font;
                EngineHost.RegisterAsset("FKBY_Game/Atlas_Module_Font/" + name, () => new GameObject(name, typeof(UIFont)));
            }
            EngineHost.RegisterAsset("Common/Atlas_GunTexture/GunTexture.prefab", () => new GameObject("GunTexture", typeof(UIAtlas)));
            EngineHost.RegisterAsset("FKBY_Game/Atlas_FishTexture/FishTexture.prefab", () =>
            {
                var atlas = new GameObject("FishTexture").AddComponent<UIAtlas>();
                // Adds one 128 by 64 sprite entry per FishInfo from FishDefine.loadFishTextrue(),
                // named after the fish, so sprite lookups by fish name find an entry.
                foreach (FishInfo fish in FishDefine.loadFishTextrue().Values) atlas.spriteList.Add(new UISpriteData { name = fish.name, width = 128, height = 64 });
                return atlas.gameObject;
            });
            // The map of scene 13: its water's particles and a school of fish, each swimming its own animation.
            EngineHost.RegisterAsset("Common/Map/Map/map013.prefab", () =>
            {
                var map = new GameObject("map013");
                Add<ParticleSystem>(map, "water");
                // Makes fish0, fish1 and fish2 under one shared "school" child.
                for (int i = 0; i < 3; i++)
                {
                    Animation swim = Add<Animation>(map, "school/fish" + i);
                    swim.clip = new AnimationClip { name = "swim" };
                    swim.gameObject.AddComponent<FishOffsetAnim>();
                }
                return map;
            });
            EngineHost.RegisterAsset("Common/Pool/coin", Coin);
            EngineHost.RegisterAsset("Common/Atlas_CoinPile/pile_1", Pile);
            EngineHost.RegisterAsset("Common/Pool/addScore", AddScore);
            EngineHost.RegisterAsset("Common/Pool/cupPrefab", () => Cup("cupPrefab"));
            EngineHost.RegisterAsset("Common/Pool/cupPrefab1", () => Cup("cupPrefab1"));
            // Every effect in this list comes from Pooled: a Game_FireEffect with mTime 0.5 and a
            // "particles" child.
            foreach (string pooled in new[] { "dieEffect", "1hit", "2hit", "3hit", "11hit", "15hit", "1blast", "2blast", "3blast", "11blast", "15blast", "piranha_attack", "piranha_explode" })
            {
                string name = pooled;
                EngineHost.RegisterAsset("Common/Pool/" + name, () => Pooled(name));
            }
            // For each gun index this registers four paths. For example, i = 11 gives 11bullet,
            // 11bullet_crazy, 11hit_crazy and 11blast_crazy, and both bullets come from the same
            // Bullet(11).
            foreach (int i in new[] { 1, 2, 3, 11, 15 })
            {
                // The lambdas capture index and name, which are locals made fresh on each pass, so
                // each factory keeps its own gun index.
                int index = i;
                EngineHost.RegisterAsset("Common/Pool/" + i + "bullet", () => Bullet(index));
                EngineHost.RegisterAsset("Common/Pool/" + i + "bullet_crazy", () => Bullet(index));
                foreach (string pooled in new[] { "hit_crazy", "blast_crazy" })
                {
                    string name = i + pooled;
                    EngineHost.RegisterAsset("Common/Pool/" + name, () => Pooled(name));
                }
            }
            // The rage-mode prefabs are registered last, after the normal bullets and effects.
            RegisterCrazyModes();
        }

        /// <summary>A child made along the path of names under the parent.</summary>
        public static GameObject Child(GameObject parent, string path)
        {
            // Splits the path on '/' and walks one level at a time. For example, Child(panel,
            // "vCup/0") after Child(panel, "vCup") reuses vCup and only creates "0".
            Transform t = parent.transform;
            foreach (string name in path.Split('/'))
            {
                // Transform.Find with a name that has no slash looks only at direct children, so
                // each level is matched under the current transform alone.
                Transform next = t.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    // SetParent with false keeps the new object's default local position, rotation
                    // and scale, so it starts at its parent's origin.
                    next.SetParent(t, false);
                }
                // The walk moves down to the found or created level, and the last one is returned.
                t = next;
            }
            return t.gameObject;
        }

        /// <summary>
        /// Combines Child and AddComponent, and returns the new component so callers can store it
        /// in their fields.
        /// </summary>
        static T Add<T>(GameObject parent, string path) where T : Component
        {
            return Child(parent, path).AddComponent<T>();
        }

        /// <summary>
        /// Order matters here: the master's fields are filled before Self is built, and Self is
        /// built before the seats. BuildSeat copies master.self into each player, so building seats
        /// first would leave each player's self null.
        /// </summary>
        static void Build()
        {
            // The MainCamera tag is what Camera.main searches for, and the camera sits at z -10,
            // looking toward the origin.
            var cam = new GameObject("Main Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);

            GameObject root = new GameObject("UI Root");
            root.AddComponent<UIRoot>();
            // The UI camera is a child of UI Root. It is orthographic with size 1, and UICamera
            // gives it NGUI's input events.
            Camera uiCam = Add<Camera>(root, "Camera");
            uiCam.orthographic = true;
            uiCam.orthographicSize = 1f;
            uiCam.gameObject.AddComponent<UICamera>();

            // Panel_Game is the parent of every UI object built below, including the master's
            // anchors, the Self panel and the seats.
            GameObject panel = Child(root, "Panel_Game");
            panel.AddComponent<UIPanel>();
            UI_Match match = Add<UI_Match>(panel, "UI_Match");
            match.label_holdCoin = Add<UILabel>(match.gameObject, "coin");
            match.label_nickname = Add<UILabel>(match.gameObject, "nickname");
            match.button_back = Child(match.gameObject, "button_back");
            match.frontSight = Child(match.gameObject, "frontSight");
            match.mouseSight = Child(match.gameObject, "mouseSight");
            match.mouseSight.AddComponent<UISprite>().spriteName = "mouseSight";
            match.indicator = Child(match.gameObject, "indicator");
            match.function.button_bag = Child(match.gameObject, "button_bag");
            match.panel_task = Child(match.gameObject, "task");
            match.label_task = Add<UILabel>(match.panel_task, "text");
            match.label_taskTime = Add<UILabel>(match.panel_task, "time");
            // The task panel is built with its labels but stays hidden until something activates
            // it.
            match.panel_task.SetActive(false);
            match.label_myPool = Add<UILabel>(match.gameObject, "myPool");
            match.label_totalPool = Add<UILabel>(match.gameObject, "totalPool");

            var master = new GameObject("FKBYMaster").AddComponent<BYMaster>();
            // DNTGManager is added only when BYServer.dntg is set when Build runs.
            if (BYServer.dntg) master.gameObject.AddComponent<DNTGManager>();
            master.gameObject.AddComponent<Animator>();
            Game_Piles piles = Add<Game_Piles>(panel, "piles");
            // Game_Piles gets a TweenPosition on its own object; it is left disabled, so it does
            // not play until it is enabled.
            piles.tweenP = piles.gameObject.AddComponent<TweenPosition>();
            piles.tweenP.enabled = false;
            master.vCoin = Child(panel, "vCoin").transform;
            master.vCup = Child(panel, "vCup").transform;
            master.kAlertEnter = Child(panel, "kAlertEnter");
            master.kAlertTime = Child(panel, "kAlertTime");
            Add<UILabel>(master.kAlertTime, "Time/Label");
            master.kAlertMoney = Child(panel, "kAlertMoney");
            master.effect_crazyBg = Child(panel, "effect_crazyBg");
            Child(master.effect_crazyBg, "raoluan");
            master.effectIce = Child(panel, "effectIce");
            master.coinPos = Child(panel, "coinPos");
            master.panel_error = Child(panel, "panel_error");
            Child(master.panel_error, "Button_OK");
            master.labelError = Add<UILabel>(master.panel_error, "Label");
            master.panel_UpScoreTip = Child(panel, "panel_UpScoreTip");
            master.bossGrid = Add<UIGrid>(panel, "bossGrid");
            master.dropParent = Child(panel, "dropParent");
            master.notice = Child(panel, "notice");
            master.noticeLabel = Add<UILabel>(master.notice, "text");
            master.noticeTweenP = master.noticeLabel.gameObject.AddComponent<TweenPosition>();
            master.noticeTweenP.enabled = false;
            // When the notice label's tween finishes, master.tpOnFinished runs.
            EventDelegate.Add(master.noticeTweenP.onFinished, master.tpOnFinished);
            // These seven objects start hidden; the vCoin, coinPos, notice and other anchors stay
            // active.
            foreach (GameObject go in new[] { master.kAlertEnter, master.kAlertTime, master.kAlertMoney, master.effect_crazyBg, master.effectIce, master.panel_error, master.panel_UpScoreTip })
                go.SetActive(false);

            master.match = Add<MatchManager>(panel, "match");
            master.match.label_ranks = Add<UILabel>(master.match.gameObject, "ranks");
            master.match.label_self = Add<UILabel>(master.match.gameObject, "self");
            master.match.label_unitgrow = Add<UILabel>(master.match.gameObject, "unitgrow");
            master.match.label_countDown = Add<UILabel>(master.match.gameObject, "countDown");
            master.match.panel_award = Child(master.match.gameObject, "award");
            master.match.label_award = Add<UILabel>(master.match.panel_award, "text");
            // The award panel is built with its label but hidden.
            master.match.panel_award.SetActive(false);
            // The game-debug panel: the control info, the test's totals, and a row per fish made from the info row.
            Add<UILabel>(panel, "test_gameDebug");
            Add<UILabel>(panel, "PanelGameDebug/Panel/1");
            Add<UIGrid>(panel, "PanelGameDebug/Panel/Grid");
            // Makes the labels info/1 to info/5 under the debug panel.
            for (int i = 1; i <= 5; i++) Add<UILabel>(panel, "PanelGameDebug/Panel/info/" + i);
            // The test and result buttons call the master's methods directly through
            // EventDelegate.
            Child(panel, "PanelGameDebug/Panel/btn_test").AddComponent<UIButton>().onClick.Add(new EventDelegate(master.SendTestFishRate));
            Child(panel, "PanelGameDebug/Panel/btn_result").AddComponent<UIButton>().onClick.Add(new EventDelegate(master.SendGetDebugResult));
            // A button message by the function's name, as the panel sends it.
            Child(panel, "PanelGameDebug/Panel/btn_info").AddComponent<UIButton>().onClick.Add(new EventDelegate(() => master.gameObject.SendMessage("SendGameDebugRequest")));
            Child(panel, "btn_testStart");
            // CutWave gets a trigger circle tagged "Wave" as a child, and the whole object starts
            // inactive.
            master.cutWave = new GameObject("CutWave").AddComponent<CutWave>();
            Circle("trigger", "Wave").transform.SetParent(master.cutWave.transform, false);
            // GetComponentInChildren also checks CutWave's own object first, but only the
            // "trigger" child has a CircleCollider2D.
            master.cutWave.GetComponentInChildren<CircleCollider2D>().radius = 0.2f;
            master.cutWave.gameObject.SetActive(false);

            master.self = BuildSelf(panel, master);
            // The back button is wired only after Self exists, and it calls master.OnClickBack.
            match.button_back.AddComponent<UIButton>().onClick.Add(new EventDelegate(master.OnClickBack));
            master.mPlayers = new GameObject[Seats];
            for (int i = 0; i < Seats; i++)
            {
                // Each seat index gets a vCup child named by that index, e.g. vCup/0 to vCup/3.
                Child(panel, "vCup/" + i);
                master.mPlayers[i] = BuildSeat(panel, master, i);
            }
        }

        /// <summary>
        /// Builds the local player's panel under Panel_Game and links it back to the master through
        /// mFishing.
        /// </summary>
        static Self BuildSelf(GameObject panel, BYMaster master)
        {
            GameObject go = Child(panel, "Self");
            // The object is made inactive before Self is added, so Self's Awake and OnEnable don't
            // run during the wiring below, only once something activates the panel.
            go.SetActive(false);
            Self self = go.AddComponent<Self>();
            self.mFishing = master;
            self.widget = go.AddComponent<UIWidget>();
            self.slider = Child(go, "slider");
            self.slider_bar = Add<UISlider>(go, "slider/bar");
            self.tweenS = go.AddComponent<TweenScale>();
            // The TweenScale is disabled so it doesn't play until enabled.
            self.tweenS.enabled = false;
            self.button_add = Child(go, "button_add");
            self.button_sub = Child(go, "button_sub");
            self.score_tip = Child(go, "score_tip");
            Add<UILabel>(self.score_tip, "Label");
            self.score_tip.AddComponent<TweenAlpha>().enabled = false;
            self.score_tip.SetActive(false);
            self.lab_score = Add<UILabel>(go, "lab_score");
            self.panel_weapon = Child(go, "panel_weapon");
            Add<UISprite>(self.panel_weapon, "Sprite_bg");
            Add<UISprite>(self.panel_weapon, "Sprite_bg/prefab/icon");
            Child(self.panel_weapon, "Sprite_bg/gun").AddComponent<UIGrid>();
            self.panel_weapon.SetActive(false);
            self.btn_upscore = Child(go, "btn_upscore");
            self.btn_downscore = Child(go, "btn_downscore");
            // The assist skills in Self's order: speed-up, auto fire, big fish, fish king, lock by id, and the cancel of the tracks.
            string[] skills = { "skill_speed", "skill_auto", "skill_big", "skill_king", "skill_lock", "skill_cancel" };
            // Each skill's index is its position plus one, so skill_speed is 1 and skill_cancel is
            // 6.
            self.assistSkills = new AssistSkill[skills.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                AssistSkill skill = Add<AssistSkill>(go, "skills/" + skills[i]);
                skill.index = i + 1;
                skill.gameObject.AddComponent<UISprite>();
                skill.gameObject.AddComponent<BoxCollider>();
                // frontSprite is an array holding just the one Front sprite.
                skill.frontSprite = new[] { Add<UISprite>(skill.gameObject, "Front") };
                Add<UISprite>(skill.gameObject, "effect").gameObject.SetActive(false);
                self.assistSkills[i] = skill;
            }
            self.lockFishID = Add<UIInput>(go, "skills/lockFishID");
            // The default ids 50 and 51 are the fish that RegisterFish builds through King.
            self.lockFishID.value = "50,51";
            self.skillStateEffect = Child(go, "skillStateEffect");
            return self;
        }

        public static GameObject BuildSeat(GameObject panel, BYMaster master, int index)
        {
            // The seat is found or made under Players/player{index}, then renamed "player". After
            // that, a later Child call on the same path would no longer find it and would create a
            // new object.
            GameObject seat = Child(panel, "Players/player" + index);
            seat.name = "player";
            // For example, index 2 gives x = -0.6 + 0.8 = 0.2, at y -0.9.
            seat.transform.localPosition = new Vector3(-0.6f + 0.4f * index, -0.9f, 0);
            // The multiple label and crystals are made under the panel's Multiple group, not under
            // the seat.
            Add<UILabel>(panel, "Multiple/player" + index + "/Label");
            Child(panel, "Multiple/player" + index + "/crystals");
            Player player = seat.AddComponent<Player>();
            player.self = master.self;
            player.playerIndex = index;
            player.kScore = Add<UILabel>(seat, "score");
            player.kInfo = Child(seat, "info").AddComponent<TweenScale>();
            player.kInfo.enabled = false;
            // Makes five labels (id, lv, vip, coin, name) under the info object, which also
            // carries the player's kInfo TweenScale.
            foreach (string label in new[] { "id", "lv", "vip", "coin", "name" }) Add<UILabel>(player.kInfo.gameObject, label);
            Add<UISprite>(player.kInfo.gameObject, "icon");
            player.vWinMoneys = Child(seat, "winMoneys").transform;
            seat.AddComponent<TweenScale>().enabled = false;
            seat.AddComponent<BoxCollider>();
            Add<ParticleSystem>(seat, "jinbibao");
            Add<ParticleSystem>(seat, "jinbibao2");
            player.kSkillEffect = Child(seat, "skillEffect");
            player.kSkillTips = Child(seat, "skillTips");
            Add<UISprite>(player.kSkillTips, "Sprite_time");
            Add<UISprite>(player.kSkillTips, "Sprite_skill");
            Child(seat, "kuanghuan/content");
            Child(seat, "kuanghuan").SetActive(false);

            // The cannon links back to both the master and its player, and player.kCannon points
            // to it below, so each side can reach the other.
            Game_Gun gun = Child(seat, "cannon").AddComponent<Game_Gun>();
            gun.mFishing = master;
            gun.player = player;
            gun.crazyAni = Add<UISprite>(gun.gameObject, "crazyAni");
            gun.kCrazyEffect = Child(gun.gameObject, "crazyEffect");
            foreach (string part in new[] { "gun", "missile1", "missile2" }) Add<Animation>(gun.gameObject, "kuan bao pao/" + part);
            // The gun part of "kuan bao pao" starts hidden, while its two missiles stay active.
            Child(gun.gameObject, "kuan bao pao/gun").SetActive(false);
            foreach (string point in new[] { "FirePoint", "FireEffectPoint", "missilePoint1", "missilePoint2" }) Child(gun.gameObject, "kuan bao pao/" + point);
            player.kCannon = gun;
            // A seat shows only when a player sits there (BYMaster's enter and come).
            seat.SetActive(false);
            return seat;
        }

        /// <summary>
        /// Each gun prefab holds an Animation and two points 0.1 units above its origin, which is
        /// where shots and their effects start.
        /// </summary>
        static void RegisterGun(int index)
        {
            EngineHost.RegisterAsset("Common/Gun/gun_" + index, () =>
            {
                var gun = new GameObject("gun_" + index);
                gun.AddComponent<Animation>();
                Child(gun, "FirePoint").transform.localPosition = new Vector3(0, 0.1f, 0);
                Child(gun, "FireEffectPoint").transform.localPosition = new Vector3(0, 0.1f, 0);
                return gun;
            });
        }

        /// <summary>
        /// Each fish prefab is put on the "Fish" layer and given a sphere collider sized by id. It
        /// also gets a FishCollidersTo2D that holds a Fish-tagged trigger circle as its prefab.
        /// </summary>
        static void RegisterFish(int fishId)
        {
            EngineHost.RegisterAsset("FKBY_Game/Fish/Fish" + fishId, () =>
            {
                var fish = new GameObject("Fish" + fishId);
                // The ternary reads 40 first, then any id of 50 or more, and otherwise a plain
                // Game_Fish. For example, 40 gives Boss_zhangyu, 51 gives a King, and 11 gives
                // Game_Fish.
                Game_Fish game = fishId == 40 ? fish.AddComponent<Boss_zhangyu>() : fishId >= 50 ? King(fish) : fish.AddComponent<Game_Fish>();
                fish.layer = LayerMask.NameToLayer("Fish");
                // The radius is 30 + 10 * min(id, 6). For example, id 1 gives 40, id 4 gives 70,
                // and any id of 6 or more, such as 11 or 40, gives 90.
                fish.AddComponent<SphereCollider>().radius = 30f + 10f * Mathf.Min(fishId, 6);
                // The boss comes without a path, so it is at the paths' scale itself.
                if (fishId == 40) fish.transform.localScale = Vector3.one * 0.01f;
                var colliders = fish.AddComponent<FishCollidersTo2D>();
                colliders.criclePrefab = Circle("FishCircle", "Fish");
                // The circle prefab gets Game_FishCollider on top of the Game_TriggerCollider that
                // Circle gives it.
                colliders.criclePrefab.AddComponent<Game_FishCollider>();
                return fish;
            });
        }

        /// <summary>A king of the DNTG mode: its own form and the three of its changes, and its weak point above it.</summary>
        static Boss_dasheng King(GameObject fish)
        {
            Boss_dasheng king = fish.AddComponent<Boss_dasheng>();
            king.forms = new GameObject[4];
            // Makes four form children, form0 to form3, and stores them in order in king.forms.
            for (int i = 0; i < 4; i++) king.forms[i] = Child(fish, "form" + i);
            king.breakPoint = Child(fish, "BreakPoint").transform;
            // The break point sits 120 units above the fish's origin.
            king.breakPoint.localPosition = new Vector3(0, 120, 0);
            // What a touch and the bullets find there: its sphere, and that sphere's circle on the near plane.
            king.breakPoint.gameObject.layer = LayerMask.NameToLayer("Fish");
            king.breakPoint.gameObject.AddComponent<SphereCollider>().radius = 40f;
            var colliders = king.breakPoint.gameObject.AddComponent<FishCollidersTo2D>();
            // The break point gets its own FishCollidersTo2D with a fresh Fish-tagged circle, just
            // as the fish's root does.
            colliders.criclePrefab = Circle("FishCircle", "Fish");
            colliders.criclePrefab.AddComponent<Game_FishCollider>();
            return king;
        }

        /// <summary>A panel with a countdown bar (countDown/fill).</summary>
        static GameObject CountDown(string name)
        {
            var go = new GameObject(name, typeof(UIPanel));
            Add<UISprite>(go, "countDown/fill");
            return go;
        }

        static GameObject Circle(string name, string tag)
        {
            var circle = new GameObject(name);
            // The tag must be one that Unity knows, or setting it throws. Build and the
            // registrations pass "Bullet", "Fish" and "Wave".
            circle.tag = tag;
            circle.AddComponent<CircleCollider2D>().isTrigger = true;
            circle.AddComponent<Game_TriggerCollider>();
            return circle;
        }

        static GameObject Bullet(int index)
        {
            var bullet = new GameObject(index + "bullet");
            // Index 15 gets bullet_normal_06, and every other index gets bullet_normal. The name
            // comes from the index, so Bullet(3) is "3bullet".
            bullet_normal b = index == 15 ? bullet.AddComponent<bullet_normal_06>() : bullet.AddComponent<bullet_normal>();
            b.mSpeed = 5f;
            bullet.AddComponent<SphereCollider>().radius = 0.2f;
            return bullet;
        }

        /// <summary>The rage modes' prefabs: the missile and its hit (mode 1), the piranha (mode 2), the launcher with its three barrels and its lightning ball (mode 3).</summary>
        static void RegisterCrazyModes()
        {
            EngineHost.RegisterAsset("Common/Pool/missile_bullet", () =>
            {
                var missile = new GameObject("missile_bullet");
                missile.AddComponent<bullet_missile>().mSpeed = 5f;
                missile.AddComponent<SphereCollider>().radius = 0.2f;
                return missile;
            });
            EngineHost.RegisterAsset("Common/Pool/missile_hit", () => Pooled("missile_hit"));
            EngineHost.RegisterAsset("Common/Pool/piranha_bullet", () =>
            {
                var piranha = new GameObject("piranha_bullet");
                piranha.AddComponent<bullet_piranha>().mSpeed = 1f;
                Add<Animator>(piranha, "fish");
                return piranha;
            });
            EngineHost.RegisterAsset("Common/Pool/crazy_zhuanpan", () =>
            {
                var launcher = new GameObject("crazy_zhuanpan");
                launcher.AddComponent<crazy_launcher>().rSpeed = 30f;
                // The A animation and its pPlane5 child are the launcher's own body, apart from
                // the barrels.
                Add<Animation>(launcher, "A");
                Child(launcher, "A/pPlane5");
                for (int i = 1; i <= 3; i++)
                {
                    // Barrel i is turned 120 * i degrees, so i = 1, 2 and 3 give 120, 240 and 360;
                    // 360 faces the same way as 0.
                    Add<Animation>(launcher, "pao" + i).transform.localEulerAngles = new Vector3(0, 0, 120 * i);
                    Child(launcher, "pao" + i + "/firePoint").transform.localPosition = new Vector3(0, 0.1f, 0);
                }
                return launcher;
            });
            EngineHost.RegisterAsset("Common/Pool/shandianqiu_bullet", () =>
            {
                // Starts from Bullet(3), renames it, and sets its net directly: the hit is a
                // Pooled object made here, not fetched from a registered path.
                GameObject ball = Bullet(3);
                ball.name = "shandianqiu_bullet";
                ball.GetComponent<Game_Bullet>().fishNet = Pooled("shandianqiu_hit");
                return ball;
            });
        }

        static GameObject Pooled(string name)
        {
            var go = new GameObject(name);
            // mTime is 0.5 for every effect made here, in both the pooled list and the rage modes.
            go.AddComponent<Game_FireEffect>().mTime = 0.5f;
            Add<ParticleSystem>(go, "particles");
            return go;
        }

        static GameObject Coin()
        {
            var go = new GameObject("coin");
            go.AddComponent<Game_Coin>().mSpeed = 2f;
            go.AddComponent<TweenScale>().enabled = false;
            go.AddComponent<TweenPosition>().enabled = false;
            UISprite sprite = Add<UISprite>(go, "sprite");
            // Each coin gets its own new CoinAtlas object with six sprites, coin_0 to coin_5.
            // UISpriteAnimation cycles through the sprites whose names start with namePrefix.
            sprite.atlas = new GameObject("CoinAtlas").AddComponent<UIAtlas>();
            for (int i = 0; i < 6; i++) sprite.atlas.spriteList.Add(new UISpriteData { name = "coin_" + i });
            sprite.gameObject.AddComponent<UISpriteAnimation>().namePrefix = "coin_";
            return go;
        }

        static GameObject Pile()
        {
            var go = new GameObject("pile_1");
            CoinPile pile = go.AddComponent<CoinPile>();
            // The UISprite and its TweenHeight are both on the pile's root object.
            go.AddComponent<UISprite>().gameObject.AddComponent<TweenHeight>().enabled = false;
            go.AddComponent<TweenPosition>().enabled = false;
            TweenAlpha fade = go.AddComponent<TweenAlpha>();
            fade.enabled = false;
            // The faded pile goes back to the row's pool.
            EventDelegate.Add(fade.onFinished, pile.OnFinished);
            Add<UISprite>(go, "color");
            Add<UILabel>(go, "Label");
            return go;
        }

        static GameObject AddScore()
        {
            var go = new GameObject("addScore");
            // The root's Game_FishNet starts disabled, and the label's three tweens start disabled
            // too, so nothing runs until enabled.
            go.AddComponent<Game_FishNet>().enabled = false;
            GameObject label = Child(go, "Label");
            label.AddComponent<UILabel>();
            foreach (UITweener t in new UITweener[] { label.AddComponent<TweenPosition>(), label.AddComponent<TweenScale>(), label.AddComponent<TweenAlpha>() })
                t.enabled = false;
            return go;
        }

        static GameObject Cup(string name)
        {
            var go = new GameObject(name);
            var cup = go.AddComponent<UI_Cup>();
            cup.winning_fish = Add<UISprite>(go, "fish");
            cup.win_number = Add<UILabel>(go, "number");
            Child(go, "pingpong").AddComponent<TweenRotation>().enabled = false;
            // Makes ten lamp sprites, pingpong/deng/0 to 9, under the rotating pingpong object.
            for (int i = 0; i < 10; i++) Add<UISprite>(go, "pingpong/deng/" + i);
            return go;
        }

        static GameObject Tip()
        {
            var go = new GameObject("tip");
            // The tip is made inactive before UItip is added, so its Awake and OnEnable wait until
            // it is shown. The label and both tweens sit on the same object.
            go.SetActive(false);
            var tip = go.AddComponent<UItip>();
            tip.label = go.AddComponent<UILabel>();
            tip.tweenP = go.AddComponent<TweenPosition>();
            tip.tweenA = go.AddComponent<TweenAlpha>();
            return go;
        }
    }
}
