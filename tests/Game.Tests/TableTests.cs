/*
 * Covers the basic table: seating, the player's shots and the score sync, shots from simulated
 * seats, a cannon switch, message dispatch by tag, the bullet cap and timeout, auto-fire, remote
 * shots with and without a lock, the tracking shell's explosion, and a self seat beyond the
 * fourth. Every test starts from EnterTable and then reads master, its seats, and
 * server.playersInfo to see what the client shows and what the server settled. Seat looks up a
 * player by uid and throws if that uid is not seated.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The offline table as the example hosts it: BYMaster with the server stand-in.</summary>
    public class TableTests : TableTest
    {
        Player Seat(string uid) { return master.mPlayers.Select(p => p.GetComponent<Player>()).First(p => p.uid == uid); }

        [Fact]
        public void Table_EntersAndSeatsTheSimulatedPlayers()
        {
            EnterTable();
            Assert.Equal(new[] { "10000", "10001", "10002", "10003" }, master.mPlayers.Select(p => p.name).OrderBy(n => n));
            Assert.True(master.mPlayers.All(p => p.activeSelf));
            Assert.True(master.self.gameObject.activeSelf);
            // The 10000 starting score is shown with a thousands separator.
            Assert.Equal("10,000", master.self.lab_score.text);
            Assert.Equal("10001", Seat("10001").kInfo.transform.Find("id").GetComponent<UILabel>().text);
            Assert.Equal(1, Seat("10000").kCannon.gun.index);
            Assert.True(master.FishList.Count > 0);
        }

        [Fact]
        public void Table_ThePlayersShotsCatchFishAndTheScoreFollowsTheServer()
        {
            EnterTable();
            // A held mouse button at 60% of the screen makes the player fire continuously toward
            // that point.
            Input.mousePosition = new Vector3(Screen.width * 0.6f, Screen.height * 0.6f, 0);
            Input.SetMouseButton(0, true);
            long start = server.playersInfo[10000].nScore;
            // Runs at most 900 frames of 1/30 s, which is 30 s, and stops as soon as the server
            // score rises above the starting score.
            for (int i = 0; i < 900 && server.playersInfo[10000].nScore <= start; i++) EngineHost.RunFrame(1f / 30f);
            Input.SetMouseButton(0, false);
            Run(1f, 1f / 30f);
            long score = server.playersInfo[10000].nScore;
            // The bound tolerates a net drop of less than 200 below the start, because bullets
            // fired after the catch are still charged.
            Assert.True(score > start - 200, "no catch paid");
            // The seat label must show the server's score as formatted by the same helper, so it
            // compares exactly.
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
                // Counts only bullets marked as coming from a simulated seat and owned by a uid
                // other than the player's 10000.
                npcShot = Object.FindObjectsOfType<Game_Bullet>().Any(b => b.sBullet != null && b.sBullet.Npc && b.sBullet.uid != "10000");
            }
            Assert.True(npcShot);
            Assert.Equal(15, Seat("10002").kCannon.gun.index);
        }

        [Fact]
        public void Table_SwitchingTheCannonGoesThroughTheServer()
        {
            EnterTable();
            // Clicking the player's own seat opens the weapon panel. The gun/2 button in that
            // panel then asks for cannon 2, which both the seat and the server record have to
            // show.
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
            // An unknown tag must leave the table unchanged. Seat 10003 still being active is what
            // shows that nothing was dispatched.
            master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"nosuchtag\",\"body\":[]}");
            Assert.True(Seat("10003").gameObject.activeSelf);
            // A "leave" body is the bare uid, and it both hides the seat and removes the uid from
            // playerSeatIndex.
            master.SocketReceiveMessage("{\"type\":\"game\",\"tag\":\"leave\",\"body\":10003}");
            Assert.False(Seat("10003").gameObject.activeSelf);
            Assert.False(master.playerSeatIndex.ContainsKey("10003"));
        }

        [Fact]
        public void Table_KeepsAtMostFortyBulletsRecyclingTheOldest()
        {
            EnterTable();
            // The list is emptied first so the count below depends only on the bullets this test
            // adds.
            master.BulletList.Clear();
            GameObject prefab = PoolDefine.getPrefab("1bullet");
            var first = prefab.Spawn().GetComponent<Game_Bullet>();
            master.AddBullet(first);
            for (int i = 0; i < 40; i++) master.AddBullet(prefab.Spawn().GetComponent<Game_Bullet>());
            // One bullet plus forty more leave 41 in the list. Only the next add evicts the oldest
            // one, and that bullet is also deactivated.
            Assert.Equal(41, master.BulletList.Count);
            master.AddBullet(prefab.Spawn().GetComponent<Game_Bullet>());
            Assert.DoesNotContain(first, master.BulletList);
            Assert.False(first.gameObject.activeSelf);
        }
        [Fact]
        public void Table_ASimulatedPlayersCatchIsSettledByTheServerAndPaysCoins()
        {
            EnterTable();
            Game_Fish fish = master.FishList[0];
            long before = server.playersInfo[10001].nScore;
            for (int shots = 0; shots < 30 && !fish.IsKilled; shots++)
            {
                // A type-15 shot at multiple "10" from simulated seat 10001 lists the fish as hit.
                // Hit then reports it, and up to 30 such shots are tried until the fish dies.
                var shot = new Server_Bullet { uid = "10001", Npc = true, Type = 15, Multiple = "10" };
                shot.ShootedFishs.Add(fish.ID);
                master.AddBullet(shot);
                master.Hit();
                Run(0.1f, 1f / 30f);
            }
            Assert.True(fish.IsKilled);
            Assert.NotEqual(before, server.playersInfo[10001].nScore);
            bool coins = false;
            // Waits up to 60 frames, which is 2 s, for the catch's flying coins to appear.
            for (int i = 0; i < 60 && !coins; i++)
            {
                EngineHost.RunFrame(1f / 30f);
                coins = Object.FindObjectsOfType<Game_Coin>().Length > 0;
            }
            Assert.True(coins);
            // the seat shows the settled score once the coins have flown to it
            Run(2.1f, 1f / 30f);
            Assert.Equal(UIHelper.SetCoinStandard(server.playersInfo[10001].nScore.ToString()), Seat("10001").kScore.text);
        }

        [Fact]
        public void Table_TheAutoFireSkillShootsWithoutATouchUntilPressedAgain()
        {
            // The flag is set so that the guide does not get in the way of the skill buttons. The
            // finally block below clears it even if an assertion fails.
            Global.CompleteGuide = true;
            try
            {
                EnterTable();
                // Shots are counted from the server records for uid 10000 whose fishType is 0.
                System.Func<int> shots = () => BYServerRecord.records.Count(r => r.uid == 10000 && r.fishType == 0);
                int before = shots();
                UICamera.Click(GameObject.Find("skill_auto"));
                Run(2f, 1f / 30f);
                // More than three new records in 2 s show that the skill fires with no mouse
                // input.
                Assert.True(shots() > before + 3);
                UICamera.Click(GameObject.Find("skill_auto"));
                // Half a second is allowed for shots already in flight to be recorded. After that
                // the count must not move over a further second.
                Run(0.5f, 1f / 30f);
                int after = shots();
                Run(1f, 1f / 30f);
                Assert.Equal(after, shots());
            }
            finally { Global.CompleteGuide = false; }
        }

        [Fact]
        public void Table_ARemotePlayersShotFliesAtTheFishItLocksAndAShotWithoutALockAtNone()
        {
            EnterTable();
            Game_Gun gun = Seat("10001").kCannon;
            // With Npc off, the seat is handled as a remote player whose shots arrive only as
            // socket messages.
            gun.Npc = false; // a remote player's seat, as online
            Game_Fish fish = master.FishList.First(f => !f.IsKilled && f.isViewInCam(1, 1));
            System.Func<int, int, Game_Bullet> shoot = (id, lockId) =>
            {
                // The eighth value in the body is the lock id, and the gun index is taken from the
                // seat so the shot matches its cannon. Single throws unless exactly one bullet
                // carries the given id.
                master.SocketReceiveMessage("{\"type\":\"game\",\"tag\":\"shoot\",\"body\":[" + id + ",10001,0," + gun.gun.index + ",0.5,0.5,0," + lockId + ",0,0,100,-1,0]}");
                return Object.FindObjectsOfType<Game_Bullet>().Single(b => b.bulletID == id);
            };
            Assert.Same(fish, shoot(901, fish.ID).Target);
            // A lock id of 0 leaves the bullet with no target.
            Assert.Null(shoot(902, 0).Target);
        }

        [Fact]
        public void Table_TheTrackingShellsExplosionTakesOnlyTheFishNearItAndReportsTheHit()
        {
            EnterTable();
            // Cannon 15 fires bullet_normal_06 shells. Fire is held until one of the player's
            // shells with an ID above zero exists.
            master.self.player.kCannon.ChangeGun(15);
            Input.mousePosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.7f, 0);
            Input.SetMouseButton(0, true);
            bullet_normal_06 shell = null;
            Until(() => (shell = Object.FindObjectsOfType<bullet_normal_06>().FirstOrDefault(b => b.sBullet.uid == "10000" && b.sBullet.ID > 0)) != null);
            Input.SetMouseButton(0, false);
            // the struck fish (one whose kind explodes) and one across the screen; the rest swim out of view
            Game_Fish[] fish = master.FishList.Where(f => !f.IsKilled)
                .OrderBy(f => FishDefine.getFishInfo(f.fishId).detailedKind.ToString().StartsWith("WeiXingYu")).ToArray();
            Camera cam = Camera.main;
            // The fish's current depth from the camera is kept, so moving it in viewport space
            // leaves its distance unchanged.
            float depth = cam.WorldToViewportPoint(fish[0].transform.position).z;
            fish[0].transform.position = cam.ViewportToWorldPoint(new Vector3(0.3f, 0.5f, depth));
            fish[1].transform.position = cam.ViewportToWorldPoint(new Vector3(0.8f, 0.5f, depth));
            // Viewport point (3, 3) lies far outside the 0 to 1 screen range, which puts those
            // fish well out of any blast.
            foreach (Game_Fish f in fish.Skip(2)) f.transform.position = cam.ViewportToWorldPoint(new Vector3(3f, 3f, depth));
            shell.explode(fish[0]);
            // Only the struck fish, at x 0.3, is recorded. The fish at x 0.8 is too far away, and
            // the shell is then marked Deleted.
            Assert.Equal(new[] { fish[0].ID }, shell.sBullet.ShootedFishs);
            Assert.True(shell.sBullet.Deleted);
        }

        [Fact]
        public void Table_DropsUnreportedBulletsAfterTenSeconds()
        {
            EnterTable();
            var old = new Server_Bullet { uid = "10002", Npc = true };
            master.AddBullet(old);
            // 10.5 s in steps of 0.1 s pushes the first bullet past the ten-second limit, while
            // the fresh one added afterwards stays under it.
            Run(10.5f, 0.1f);
            var fresh = new Server_Bullet { uid = "10002", Npc = true };
            master.AddBullet(fresh);
            master.Hit();
            Assert.DoesNotContain(old, master.bulletList);
            Assert.Contains(fresh, master.bulletList);
        }

        [Fact]
        public void Table_ASelfSeatPastTheFourthShowsAtOneOfTheFirstFourUntilReEnter()
        {
            EnterTable();
            // Builds a fifth seat, index 4, and appends it, so mPlayers has a slot beyond the
            // usual four.
            GameObject fifth = TableScene.BuildSeat(GameObject.Find("UI Root/Panel_Game"), master, 4);
            master.mPlayers = master.mPlayers.Concat(new[] { fifth }).ToArray();
            string desk = "{\"exchange_count\":1,\"unit_money\":100,\"max_bullet_multiple\":1000,\"min_bullet_multiple\":10,\"level_type\":0}";
            System.Func<int, string> enter = seat => "{\"type\":\"game\",\"tag\":\"enter\",\"body\":{\"deskinfo\":" + desk + ",\"memberinfos\":[{\"uid\":10000,\"position\":" + seat
                + ",\"nickname\":\"me\",\"level\":1,\"vip_level\":0,\"avatar_no\":1,\"money\":100,\"score\":500,\"cannon_level\":10,\"cannon_type\":0,\"is_dummy\":false}]}}";
            // The self uid 10000 entering at position 4 gets a seat object named 10000 at index 4,
            // and the built fifth seat is moved into the first four.
            master.SocketReceiveMessage(enter(4));
            Assert.NotSame(fifth, master.mPlayers[4]);
            Assert.Equal("10000", master.mPlayers[4].name);
            Assert.Contains(fifth, master.mPlayers.Take(4));
            // Entering again at position 0 puts the fifth seat back at index 4.
            master.SocketReceiveMessage(enter(0));
            Assert.Same(fifth, master.mPlayers[4]);
        }
    }
}
