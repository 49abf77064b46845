/*
 * Exercises the offline table reached through EnterTable: the match mode with its two stages and
 * award, the match start over a local socket, the game-debug panel, a simulated player's lock
 * effect, the wave that clears the screen before a fish group, and the coin piles a catch stacks.
 * Each test advances the engine with Run or waits on a condition with Until, then reads the scene
 * objects and labels that result. Several tests change static settings on Global and BYServer.
 * Dispose puts those statics back so that no value leaks into the next test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The match, the game-debug panel, the assist effects, the fish groups and the coin piles at the offline table.</summary>
    public class TableJobsTests : TableTest
    {
        /// <summary>
        /// Returns null when nothing sits at the path, so callers that read .text then fail with a
        /// NullReferenceException rather than a clearer assertion.
        /// </summary>
        static UILabel Label(string path) { GameObject go = GameObject.Find(path); return go != null ? go.GetComponent<UILabel>() : null; }

        /// <summary>
        /// Resets every static that a test in this class may change to fixed values, then runs the
        /// shared teardown last, after those values are back in place.
        /// </summary>
        public override void Dispose()
        {
            Global.gameMode = Global.GameMode.NORMAL;
            Global.platform = Global.PlatformType.PlatformOffline;
            BYServer.matchStage1 = BYServer.matchStage2 = 30f;
            BYServer.groupWave = 40;
            base.Dispose();
        }

        [Fact]
        public void Match_RanksGrowthSecondStageAtANewTableAndTheAward()
        {
            Global.gameMode = Global.GameMode.MATCH;
            // Both stages are shortened to 6 seconds, so the second stage and the award panel
            // arrive within the test's waits.
            BYServer.matchStage1 = BYServer.matchStage2 = 6f;
            EnterTable();
            MatchManager match = master.match;
            Run(0.2f, 1f / 30f);
            // Carriage returns are stripped so the four-line ranking compares equal whatever line
            // endings the label uses.
            Assert.Equal("1. player0 Lv1 10\n2. player1 Lv1 10\n3. player2 Lv1 10\n4. player3 Lv1 10", match.label_ranks.text.Replace("\r", ""));
            Assert.Equal("积分10 人数4", match.label_self.text);
            Assert.StartsWith("基础积分10 加注", match.label_unitgrow.text);
            MatchManager second = null;
            // The predicate assigns second as it checks, and succeeds only on a MatchManager other
            // than the first one whose countdown has started, which is the second stage's new
            // table.
            Until(() => (second = UnityEngine.Object.FindObjectOfType<MatchManager>()) != match && second != null && second.countDown > 0);
            // The 6 is the stage length set at the start of the test.
            Assert.Equal(6, Match_Global.leftTime);
            Until(() => second.panel_award.activeSelf);
            // Accepts any rank from 1 to 4 and any award amount, because which seat ranks where is
            // not fixed.
            Assert.Matches(@"^第[1-4]名 奖励\d+$", second.label_award.text);
        }

        [Fact]
        public void Match_OnlineTheTableStartsFromTheEnterTheLobbyGotBeforeTheSocketsOwn()
        {
            Global.gameMode = Global.GameMode.MATCH;
            // The mobile platform makes the table connect over a socket. Port 0 lets the OS pick a
            // free port, which is copied into SocketConnectInfo so the client connects to this
            // server.
            Global.platform = Global.PlatformType.PlatformMoble;
            // Cleared first so a message left over from an earlier test cannot satisfy the "enter"
            // assertion.
            Match_Global.messageObj = null;
            BYSocketServer socketServer = BYSocketServer.Listen(new SocketConnectInfo("127.0.0.1:0"), true);
            SocketConnectInfo.Instance.host = "127.0.0.1";
            SocketConnectInfo.Instance.port = socketServer.port;
            Scenes.Register();
            Scenes.PrepareTables();
            PlatformGameDefine.game.StartGame();
            Until(() => (master = UnityEngine.Object.FindObjectOfType<BYMaster>()) != null);
            Assert.Equal("enter", Match_Global.messageObj["tag"].str);
            // Only active seats are counted, and they are sorted because the seating order is not
            // fixed.
            Assert.Equal(new[] { "10000", "10001", "10002", "10003" }, master.mPlayers.Where(p => p.activeSelf).Select(p => p.name).OrderBy(n => n));
            Assert.NotNull(master.transform.Find("soundNode"));
        }

        [Fact]
        public void GameDebug_TheTestsResultAndTheControlInfoFromTheServersRecords()
        {
            EnterTable();
            UICamera.Click(GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/btn_test"));
            Game_Fish fish = null;
            // Entries that are destroyed compare equal to null in Unity, so the null check skips
            // them along with fish that are already killed.
            Until(() => (fish = master.FishList.FirstOrDefault(f => f != null && !f.IsKilled)) != null);
            // Player 10000 fires one shot at multiple "10" at that fish. The debug totals checked
            // below expect exactly 10 consumed and a grid row with "10".
            master.SendNpcShoot("10000", 1, "10", new List<int> { fish.ID });
            Run(0.2f, 1f / 30f);
            UICamera.Click(GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/btn_result"));
            UICamera.Click(GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/btn_info"));
            Run(0.1f, 1f / 30f);
            Assert.StartsWith("测试期间消耗的分:10,", Label("UI Root/Panel_Game/PanelGameDebug/Panel/1").text);
            Transform row = GameObject.Find("UI Root/Panel_Game/PanelGameDebug/Panel/Grid").transform.GetChild(0);
            Assert.Equal(fish.fishId + FishDefine.getFishInfo(fish.fishId).name, row.Find("1").GetComponent<UILabel>().text);
            Assert.Equal("10", row.Find("4").GetComponent<UILabel>().text);
            Assert.StartsWith("总玩手数:1,", Label("UI Root/Panel_Game/test_gameDebug").text);
        }

        [Fact]
        public void AssistEffects_ASimulatedPlayersLockLightsItsSkillEffect()
        {
            EnterTable();
            // NpcControl must be on, because the lock messages below are sent for a simulated
            // seat.
            Assert.True(master.NpcControl);
            Player npc = master.mPlayers.Select(p => p.GetComponent<Player>()).First(p => p.uid == "10001");
            // Lock flag "1" on fish 1 shows the seat's skill effect, and flag "0" with fish 0
            // hides it again.
            master.SendNpcLockFish("10001", "1", 1);
            Run(0.1f, 1f / 30f);
            Assert.True(npc.kSkillEffect.activeSelf);
            master.SendNpcLockFish("10001", "0", 0);
            Run(0.1f, 1f / 30f);
            Assert.False(npc.kSkillEffect.activeSelf);
        }

        [Fact]
        public void FishGroup_TheWaveCrossesThenTheServersGroupSwimsTheArrayPath()
        {
            // Lowering groupWave from the 40 restored in Dispose brings the wave and the following
            // fish group into reach of the test's waits.
            BYServer.groupWave = 5;
            EnterTable();
            Until(() => UnityEngine.Object.FindObjectOfType<CutWave>() != null);
            // While the wave runs, the player's cannon reports IsCutWave, and the flag is expected
            // to clear once the group has formed.
            Assert.True(master.self.player.kCannon.IsCutWave);
            // ToList takes a snapshot, so fish destroyed later still occupy their slots and show
            // up as null entries.
            List<Game_Fish> before = master.FishList.ToList();
            Until(() => GameObject.Find("Array_1") != null);
            // the wave erased the fish it passed on its way
            Assert.Contains(before, f => f == null);
            Game_Fish[] group = GameObject.Find("Array_1").GetComponentsInChildren<Game_Fish>();
            // The group object holds exactly BYServer.groupSize fish, and each of them is
            // registered in master.FishList.
            Assert.Equal(BYServer.groupSize, group.Length);
            Assert.All(group, f => Assert.Contains(f, master.FishList));
            Assert.False(master.self.player.kCannon.IsCutWave);
        }

        [Fact]
        public void CoinPiles_ACatchOfThePlayerStacksAPileWithItsMoneyAndAFadedPileGoesBackToThePool()
        {
            EnterTable();
            long start = server.playersInfo[10000].nScore;
            // Each poll fires at the first live fish on screen until any CoinPile exists, so the
            // catch does not depend on one particular shot landing.
            Until(() =>
            {
                Game_Fish f = master.FishList.FirstOrDefault(x => x != null && !x.IsKilled && x.isViewInCam());
                if (f != null) master.SendNpcShoot("10000", 1, "10", new List<int> { f.ID });
                return UnityEngine.Object.FindObjectsOfType<CoinPile>().Any();
            });
            CoinPile pile = UnityEngine.Object.FindObjectOfType<CoinPile>();
            // The "[b]" prefix is NGUI bold markup, and the digits after it are the amount the
            // catch paid.
            Assert.Matches(@"^\[b\]\d+$", pile.GetComponentInChildren<UILabel>().text);
            Assert.Same(Singleton<Game_Piles>.Instance.transform, pile.transform.parent);
            // After Recycle, 1.5 s of frames lets the pile fade out and return to the pool
            // inactive.
            pile.Recycle();
            Run(1.5f, 1f / 30f);
            Assert.False(pile.gameObject.activeSelf);
            // the row hidden and shown again reuses its piles where they stand; the newest goes last, behind the others
            Game_Piles row = Singleton<Game_Piles>.Instance;
            row.AddPile(10, "2");
            row.AddPile(20, "2");
            row.gameObject.SetActive(false);
            row.gameObject.SetActive(true);
            row.AddPile(30, "2");
            Transform last = row.transform.GetChild(row.transform.childCount - 1);
            Assert.Equal("[b]30", last.GetComponentInChildren<UILabel>().text);
            // Neighbouring piles stand exactly row.distance apart along x, whichever side the
            // newest pile is placed on.
            Assert.Equal(row.distance, Mathf.Abs(last.localPosition.x - row.transform.GetChild(row.transform.childCount - 2).localPosition.x));
        }
    }
}
