/*
 * Runs the hall screen against a NoticeServer started at ConnectDefine.HOME_URL, which serves
 * notices and player records. BuildHall assembles a hall object with every label, slider, prefab
 * and game icon the controller is wired to. RunUntil pumps frames until a served reply shows. Each
 * test sets ZentezaUser, PlayerPrefs and scenes, builds the hall, and asserts on labels, notices,
 * scene changes and the chosen game. Dispose stops the server and puts back
 * PlatformGameDefine.game and a logged-out user, because that state is static and outlives a test.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class GameControllerHallTests : EngineTest
    {
        /// <summary>
        /// A new server per test; tests fill its notices and players before the hall asks for them.
        /// </summary>
        readonly NoticeServer lobby = new NoticeServer(ConnectDefine.HOME_URL);
        /// <summary>
        /// Kept so Dispose can restore the static game after a test switches it.
        /// </summary>
        readonly GameEntity game = PlatformGameDefine.game;

        public override void Dispose()
        {
            // Static state is reset before base.Dispose tears the engine down.
            lobby.Stop();
            PlatformGameDefine.game = game;
            ZentezaUser.Instance.Logout();
            base.Dispose();
        }

        /// <summary>
        /// Makes a named child of parent that carries T; Labels and the notice prefab rely on
        /// finding these children by name.
        /// </summary>
        static T Part<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }

        /// <summary>
        /// Game icons are named Icon_&lt;game&gt;, call OnClick plus the upper-cased game on the
        /// hall ("nntb" gives OnClickNNTB), and each gets a progress child.
        /// </summary>
        static GameControllerHall BuildHall(params string[] games)
        {
            new GameObject("GameManager").AddComponent<SimpleFramework.Manager.GameManager>();
            var hall = new GameObject("Hall").AddComponent<GameControllerHall>();
            GameObject go = hall.gameObject;
            hall.nickname = Part<UILabel>(go, "nickname");
            hall.bagMoney = Part<UILabel>(go, "bagMoney");
            hall.bankMoney = Part<UILabel>(go, "bankMoney");
            hall.uid = Part<UILabel>(go, "uid");
            hall.avatar = Part<UISprite>(go, "avatar");
            hall.kLevel = Part<UILabel>(go, "level");
            hall.kLevelExp = Part<UILabel>(go, "exp");
            hall.kLevelSlider = Part<UISlider>(go, "expSlider");
            hall.kVipLevel = Part<UILabel>(go, "vip");
            hall.kVipIconContent = Part<Transform>(go, "vipIcons");
            hall.kVipIconPrefab = new GameObject("vipIcon");
            hall.vNotices = Part<Transform>(go, "notices");
            hall.kNoticePrefab = new GameObject("notice");
            // Notice copies are clickable and carry the three labels that Labels reads by name.
            hall.kNoticePrefab.AddComponent<UIButtonMessage>();
            foreach (string label in new[] { "Label_Title", "Label_Time", "Label_URL" })
                Part<UILabel>(hall.kNoticePrefab, label);
            hall.menuObjs = Part<Transform>(go, "menu").gameObject;
            // The menu starts hidden so the test can see the hall show it.
            hall.menuObjs.SetActive(false);
            hall.vGames = Part<UIScrollView>(go, "games").transform;
            foreach (string game in games)
            {
                var icon = Part<UIButtonMessage>(hall.vGames.gameObject, "Icon_" + game);
                icon.target = go;
                icon.functionName = "OnClick" + game.ToUpper();
                Part<Transform>(icon.gameObject, "progress");
            }
            return hall;
        }

        /// <summary>
        /// Pumps 0.02 s frames with a 5 ms sleep between them, so the server's replies can arrive,
        /// until done holds or 5 s of wall time pass. A timeout is not itself a failure; the
        /// asserts that follow catch it.
        /// </summary>
        static void RunUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 5000)
            {
                EngineHost.RunFrame(0.02f);
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Text of the named label under each notice, in child order.
        /// </summary>
        static string[] Labels(Transform notices, string label)
        {
            return notices.Cast<Transform>().Select(n => n.Find(label).GetComponent<UILabel>().text).ToArray();
        }

        [Fact]
        public void Hall_ShowsTheProfileAndAtMostFourServedNotices_AndItsButtonsLoadTheirScenes()
        {
            // Five notices are served; only the first four are expected on screen.
            for (int i = 1; i <= 5; i++)
                lobby.notices.Add(new NoticeServer.Notice { title = "News " + i, time = "today", url = "http://news/" + i });
            ZentezaUser user = ZentezaUser.Instance;
            user.nickname = "Ann";
            user.bagMoney = "1200";
            user.isGuest = false;
            user.level = 3;
            user.levelExp = 30;
            user.nextLevelExp = 120;
            user.vipLevel = 2;
            EngineHost.RegisterScene("Module_Rooms", () => new GameObject("Rooms"));
            EngineHost.RegisterScene("Module_Bank", () => new GameObject("Bank"));
            EngineHost.RegisterScene("Register", () => new GameObject("Register"));
            GameControllerHall hall = BuildHall("nntb", "30m");
            RunUntil(() => hall.vNotices.childCount > 0);

            Assert.Equal(new[] { "Ann", "1200", "Lv.3", "30/120", "VIP.2" }, new[] { hall.nickname, hall.bagMoney, hall.kLevel, hall.kLevelExp, hall.kVipLevel }.Select(l => l.text).ToArray());
            // 30 of 120 experience fills the slider to 30 / 120 = 0.25.
            Assert.Equal(0.25f, hall.kLevelSlider.value);
            // VIP level 2 lays out two icons, at x 400 and 470.
            Assert.Equal(new[] { 400f, 470f }, hall.kVipIconContent.Cast<Transform>().Select(t => t.localPosition.x).ToArray());
            Assert.True(hall.menuObjs.activeSelf);
            Assert.Equal(new[] { "News 1", "News 2", "News 3", "News 4" }, Labels(hall.vNotices, "Label_Title"));
            // The two icons register download anchors keyed "game" plus their name.
            Assert.Equal(new[] { "gamenntb", "game30m" }, StaticUtils.GetGameManager().hallDownloadAnchors.Keys.ToArray());

            // Clicking the second notice opens that notice's URL.
            UICamera.Click(hall.vNotices.GetChild(1).gameObject);
            Assert.Equal("http://news/2", Application.openedURLs.Last());
            hall.SendMessage("OnClickMenuBank");
            Run(0.05f);
            Assert.Equal("Module_Bank", SceneManager.GetActiveScene().name);

            // A fresh hall is built before each later click; as a guest, the bank button leads to
            // Register.
            hall = BuildHall("nntb");
            user.isGuest = true;
            hall.SendMessage("OnClickMenuBank");
            Run(0.05f);
            Assert.Equal("Register", SceneManager.GetActiveScene().name);
            hall = BuildHall("nntb");
            // Clicking the NNTB icon selects that game entity and opens the rooms scene.
            UICamera.Click(hall.vGames.GetChild(0).gameObject);
            Run(0.05f);
            Assert.IsType<GameEntityNNTB>(PlatformGameDefine.game);
            Assert.Equal("Module_Rooms", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Hall_SignsTheStoredPlayerInWithHisInfoFromTheLobby_AndLogoutLeavesANewGuest()
        {
            // Starting logged out, the hall takes the uid stored under "uid" and fills its labels
            // from the lobby's record for that uid.
            ZentezaUser.Instance.Logout();
            PlayerPrefs.SetString("uid", "20001");
            lobby.players["20001"] = new NoticeServer.Player { bagMoney = "12000", bankMoney = "50000", level = 5, vipLevel = 2 };
            EngineHost.RegisterScene("Login", () => new GameObject("Login"));
            GameControllerHall hall = BuildHall();
            Run(0.05f);
            Assert.Equal(new[] { "ID:20001", "12000", "50000", "Lv.5", "VIP.2" }, new[] { hall.uid, hall.bagMoney, hall.bankMoney, hall.kLevel, hall.kVipLevel }.Select(l => l.text).ToArray());
            // A signed-in player has the new-player guide off; logging out turns the user into a
            // guest and turns the guide back on.
            Assert.False(Global.NewGuide);

            hall.SendMessage("OnClickLogout");
            Assert.True(ZentezaUser.Instance.isGuest);
            Assert.True(Global.NewGuide);
        }

        [Fact]
        public void Hall_ShowsTheDefaultNoticeWhenNoneAreServed_AndAnEmptySliderAtTheTopLevel()
        {
            ZentezaUser.Instance.levelExp = 500;
            // With nextLevelExp at 0, the slider is expected at 0 even with 500 experience.
            ZentezaUser.Instance.nextLevelExp = 0;
            GameControllerHall hall = BuildHall();
            RunUntil(() => hall.vNotices.childCount > 0);
            Assert.Equal(0f, hall.kLevelSlider.value);
            // With no notices served, one default notice shows the localized HallNotice title and
            // links to HOME_URL.
            Assert.Equal(new[] { ZPLocalization.Instance.Get("HallNotice") }, Labels(hall.vNotices, "Label_Title"));
            Assert.Equal(new[] { ConnectDefine.HOME_URL }, Labels(hall.vNotices, "Label_URL"));
        }
    }
}
