/*
 * Plays the table's special events end to end on a TableTest. These cover a boss after its
 * countdown, rage and its weapons, a bomb's sweep and cup, the ice freeze, the prize pools with
 * the timed task, and a finished task's award. ShootAt sends hit shots for the local player at
 * whatever fish its selector returns until a condition holds. Swimming finds a live, visible fish
 * of a given type, and Label finds an active label by name. Most tests wait with Until, then
 * advance fixed time with Run at 30 frames a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The table's special events as the server stand-in sends them by its own rules.</summary>
    public class SpecialsTests : TableTest
    {
        /// <summary>The local player shoots at the fish, each shot hitting it, until the condition holds.</summary>
        void ShootAt(Func<Game_Fish> fish, Func<bool> done)
        {
            // The selector is called again on each step. Once the target is killed it can return
            // null; shooting then stops, but the wait goes on until done holds. Each shot is sent
            // as player "10000" with the target's ID as its only hit.
            Until(() => { Game_Fish f = fish(); if (f != null) master.SendNpcShoot("10000", 1, "10", new List<int> { f.ID }); return done(); });
        }

        /// <summary>
        /// Null entries in FishList are skipped, and a killed fish or one outside the camera's view
        /// doesn't count.
        /// </summary>
        Game_Fish Swimming(int fishId) { return master.FishList.FirstOrDefault(f => f != null && f.fishId == fishId && !f.IsKilled && f.isViewInCam()); }

        static UILabel Label(string name) { return UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.name == name && l.gameObject.activeInHierarchy); }

        [Fact]
        public void Boss_ComesAfterItsCountdownPaysItsRewardWithABulletinAndLeaves()
        {
            EnterTable();
            // The first countdown value shown below ten seconds must be 00:05.
            Until(() => Label("time") != null && Label("time").text.StartsWith("00:0"));
            Assert.Equal("00:05", Label("time").text);
            Until(() => UnityEngine.Object.FindObjectOfType<Boss_zhangyu>() != null);
            Boss_zhangyu boss = UnityEngine.Object.FindObjectOfType<Boss_zhangyu>();
            Assert.Contains(boss, master.FishList);
            ShootAt(() => boss, () => Label("num") != null);
            Assert.Equal("500", Label("num").text);
            // 0.2 s after the reward shows, the boss must be destroyed and gone from FishList;
            // Unity's overloaded == makes a destroyed object compare equal to null.
            Run(0.2f, 1f / 30f);
            Assert.True(boss == null);
            Assert.DoesNotContain(boss, master.FishList);
            Run(1.5f, 1f / 30f);
            // The bulletin names the player, the boss type and the reward of 500.
            Assert.Equal("player0 caught the zhangyu for 500", master.noticeLabel.text);
        }

        [Fact]
        public void BossCountdown_ShowsMinutesAndSecondsFollowingTheClock()
        {
            EnterTable();
            // 125 s shows as 02:05. After 65.1 s of frames, 59.9 s remain and the label reads
            // 00:59, so seconds are cut down, not rounded.
            master.SpwanCountDown(125);
            UILabel label = master.bossGrid.GetComponentInChildren<UILabel>();
            Assert.Equal("02:05", label.text);
            Run(65.1f, 0.1f);
            Assert.Equal("00:59", label.text);
        }

        [Fact]
        public void Crazy_FullEnergyStartsTheRageAndItsCountdownPanelEndsWithIt()
        {
            EnterTable();
            // Holding the button at 60% of the screen keeps firing until the energy fills and the
            // cannon turns crazy.
            Input.mousePosition = new Vector3(Screen.width * 0.6f, Screen.height * 0.6f, 0);
            Input.SetMouseButton(0, true);
            Game_Gun gun = master.self.player.kCannon;
            Until(() => gun.isCrazy);
            Input.SetMouseButton(0, false);
            GameObject panel = UnityEngine.Object.FindObjectsOfType<UIPanel>().First(p => p.name.StartsWith("Panel_rageCountDown")).gameObject;
            Assert.True(master.effect_crazyBg.activeSelf);
            // CrazyTime plus half a second covers the whole rage; by then its panel must be hidden
            // and the gun back to normal.
            Run(BYServer.CrazyTime + 0.5f, 1f / 30f);
            Assert.False(panel.activeSelf);
            Assert.False(gun.isCrazy);
        }

        /// <summary>The piranhas (gun 2's rage) and the launcher (gun 11's) attack the fish by themselves, each hit a crazy hit.</summary>
        [Theory]
        [InlineData(2)]
        [InlineData(11)]
        public void Crazy_ThePiranhasAndTheLauncherAttackOnTheirOwn(int weapon)
        {
            EnterTable();
            var sent = new List<string>();
            FieldInfo send = typeof(BYMaster).GetField("DoSendPackage", BindingFlags.NonPublic | BindingFlags.Instance);
            Action<string> server = (Action<string>)send.GetValue(master);
            // The private DoSendPackage delegate is wrapped, so every outgoing package is recorded
            // and still forwarded to the previous sender, and play goes on.
            send.SetValue(master, (Action<string>)(m => { sent.Add(m); server(m); }));
            UICamera.Click(master.self.player.gameObject);
            Run(0.1f, 1f / 30f);
            // Clicking the player, then, after 0.1 s, the weapon button named by the index under
            // Sprite_bg/gun switches the cannon to that gun.
            UICamera.Click(master.self.panel_weapon.transform.Find("Sprite_bg/gun/" + weapon).gameObject);
            Input.mousePosition = new Vector3(Screen.width * 0.6f, Screen.height * 0.6f, 0);
            Input.SetMouseButton(0, true);
            // The touch ends with the rage's request, so no shot of it is a crazy one.
            Until(() => sent.Any(m => m.Contains("\"crazy\"")));
            Input.SetMouseButton(0, false);
            Assert.Equal(weapon, master.self.player.kCannon.gun.index);
            // After the rage request, the weapon's own attacks must send crazyhit packages;
            // piranha bullets or the launcher must then exist.
            Until(() => sent.Any(m => m.Contains("\"crazyhit\"")));
            if (weapon == 2)
                Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<bullet_piranha>());
            else
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<crazy_launcher>());
        }

        [Fact]
        public void Bomb_SweepsFishAroundItAndItsCupShowsTheWholeCatchWithADrop()
        {
            EnterTable();
            Until(() => Swimming(10) != null);
            Game_Fish bomb = Swimming(10);
            Global.Test = true;
            try
            {
                ShootAt(() => bomb.IsKilled ? null : bomb, () => UnityEngine.Object.FindObjectsOfType<UI_Cup>().Any());
            }
            finally { Global.Test = false; }
            Run(0.1f, 1f / 30f);
            // The score label must show the score held for player 10000, grouped by "N0".
            Assert.Equal(server.playersInfo[10000].nScore.ToString("N0"), master.self.lab_score.text);
            int total = int.Parse(UnityEngine.Object.FindObjectOfType<UI_Cup>().win_number.text);
            // A total above 200 means the cup counts the swept fish as well as the bomb.
            Assert.True(total > 200, "the cup shows only the bomb");
            Assert.Equal("stone_fish", UnityEngine.Object.FindObjectOfType<Game_Drop>().sp_stoneIcon.spriteName);
        }

        [Fact]
        public void Ice_CatchingTheIceFishFreezesTheTableUntilTheLockTimesOut()
        {
            EnterTable();
            Until(() => Swimming(BYServer.IceFish) != null);
            Game_Fish ice = Swimming(BYServer.IceFish);
            ShootAt(() => ice.IsKilled ? null : ice, () => UnityEngine.Object.FindObjectsOfType<UIPanel>().Any(p => p.name.StartsWith("panel_Ice")));
            // Any live fish taken after the freeze must stay in place for IceTime minus one
            // second, then move again 1.5 s later, once the ice panel is gone.
            Game_Fish fish = master.FishList.First(f => f != null && !f.IsKilled);
            Vector3 frozen = fish.transform.position;
            Run(BYServer.IceTime - 1, 1f / 30f);
            Assert.Equal(frozen, fish.transform.position);
            Run(1.5f, 1f / 30f);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIPanel>(), p => p.name.StartsWith("panel_Ice"));
            Assert.NotEqual(frozen, fish.transform.position);
        }

        [Fact]
        public void PoolsAndTask_ShotsFeedThePoolsAndTheTaskTimerShowsWholeSecondsUntilItFails()
        {
            EnterTable();
            UI_Match match = UI_Match.Instance;
            Until(() => match.panel_task.activeSelf);
            // The task text must show a count of 0 out of 3 and a numeric award.
            Assert.Matches(@"^捕获\w+ 0/3 奖励\d+$", match.label_task.text);
            Run(2.5f, 1f / 30f);
            // Whole seconds are shown: 2.5 s into the task, the label reads 37.
            Assert.Equal("37", match.label_taskTime.text);
            // Three shots with no fish hit each add to the player's pool, shown as 3; the table
            // pool must equal the total kept on the server side.
            for (int i = 0; i < 3; i++) master.SendNpcShoot("10000", 1, "10", new List<int>());
            Run(0.1f, 1f / 30f);
            Assert.Equal("3", match.label_myPool.text);
            Assert.Equal(server.tablePool.ToString(), match.label_totalPool.text);
            Until(() => !match.panel_task.activeSelf);
        }

        [Fact]
        public void TaskFinish_PaysTheAwardOnScreenWithItsCoins()
        {
            EnterTable();
            Player me = master.self.player;
            long score = me.Score;
            // A taskfinish handed straight to SocketReceiveMessage must add the award of 60 at
            // once, show "60" on screen and spawn five coins.
            master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"taskfinish\",\"body\":{\"fishid\":1,\"name\":\"xiaohuangyu\",\"count\":3,\"caught\":3,\"finishtime\":0,\"award\":60}}");
            Assert.Equal(score + 60, me.Score);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "60");
            Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Game_Coin>().Length);
        }
    }
}
