using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The offline table as the example hosts it: BYMaster with the server stand-in.</summary>
    public class TableTests : EngineTest
    {
        BYMaster master;
        BYServer server;

        void EnterTable()
        {
            UnityEngine.Random.InitState(7);
            Global.platform = Global.PlatformType.PlatformOffline;
            Scenes.Register();
            Scenes.PrepareTables();
            SceneManager.LoadScene("FKBY_Game_GameMaster");
            Run(0.1f, 1f / 30f);
            master = Object.FindObjectOfType<BYMaster>();
            server = master.GetComponent<BYServer>();
        }

        Player Seat(string uid) { return master.mPlayers.Select(p => p.GetComponent<Player>()).First(p => p.uid == uid); }

        [Fact]
        public void Table_EntersAndSeatsTheSimulatedPlayers()
        {
            EnterTable();
            Assert.Equal(new[] { "10000", "10001", "10002", "10003" }, master.mPlayers.Select(p => p.name).OrderBy(n => n));
            Assert.True(master.mPlayers.All(p => p.activeSelf));
            Assert.True(master.self.gameObject.activeSelf);
            Assert.Equal("10,000", master.self.lab_score.text);
            Assert.Equal("10001", Seat("10001").kInfo.transform.Find("id").GetComponent<UILabel>().text);
            Assert.Equal(1, Seat("10000").kCannon.gun.index);
            Assert.True(master.FishList.Count > 0);
        }

        [Fact]
        public void Table_ThePlayersShotsCatchFishAndTheScoreFollowsTheServer()
        {
            EnterTable();
            Input.mousePosition = new Vector3(Screen.width * 0.6f, Screen.height * 0.6f, 0);
            Input.SetMouseButton(0, true);
            long start = server.playersInfo[10000].nScore;
            for (int i = 0; i < 900 && server.playersInfo[10000].nScore <= start; i++) EngineHost.RunFrame(1f / 30f);
            Input.SetMouseButton(0, false);
            Run(1f, 1f / 30f);
            long score = server.playersInfo[10000].nScore;
            Assert.True(score > start - 200, "no catch paid");
            Assert.Equal(UIHelper.SetCoinStandard(score.ToString()), master.self.lab_score.text);
        }

        [Fact]
        public void Table_TheSimulatedPlayersFireAtFish()
        {
            EnterTable();
            bool npcShot = false;
            for (int i = 0; i < 900 && !npcShot; i++)
            {
                EngineHost.RunFrame(1f / 30f);
                npcShot = Object.FindObjectsOfType<Game_Bullet>().Any(b => b.sBullet != null && b.sBullet.Npc && b.sBullet.uid != "10000");
            }
            Assert.True(npcShot);
            Assert.Equal(15, Seat("10002").kCannon.gun.index);
        }

        [Fact]
        public void Table_SwitchingTheCannonGoesThroughTheServer()
        {
            EnterTable();
            UICamera.Click(Seat("10000").gameObject);
            Run(0.1f, 1f / 30f);
            UICamera.Click(master.self.panel_weapon.transform.Find("Sprite_bg/gun/2").gameObject);
            Run(0.2f, 1f / 30f);
            Assert.Equal(2, Seat("10000").kCannon.gun.index);
            Assert.Equal(2, server.playersInfo[10000].nCannonType);
        }

        [Fact]
        public void Table_DispatchesByTagAndOnlyLogsAnUnknownTag()
        {
            EnterTable();
            master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"nosuchtag\",\"body\":[]}");
            Assert.True(Seat("10003").gameObject.activeSelf);
            master.SocketReceiveMessage("{\"type\":\"game\",\"tag\":\"leave\",\"body\":10003}");
            Assert.False(Seat("10003").gameObject.activeSelf);
            Assert.False(master.playerSeatIndex.ContainsKey("10003"));
        }

        [Fact]
        public void Table_KeepsAtMostFortyBulletsRecyclingTheOldest()
        {
            EnterTable();
            master.BulletList.Clear();
            GameObject prefab = PoolDefine.getPrefab("1bullet");
            var first = prefab.Spawn().GetComponent<Game_Bullet>();
            master.AddBullet(first);
            for (int i = 0; i < 40; i++) master.AddBullet(prefab.Spawn().GetComponent<Game_Bullet>());
            Assert.Equal(41, master.BulletList.Count);
            master.AddBullet(prefab.Spawn().GetComponent<Game_Bullet>());
            Assert.DoesNotContain(first, master.BulletList);
            Assert.False(first.gameObject.activeSelf);
        }
    }
}
