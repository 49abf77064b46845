/*
 * Plays the offline table with BYServer.dntg on and follows the boss king the server sends: its
 * arrival, clones, forms, skills, weak point and reward. Until runs 1/30 s frames, at most 1800 of
 * them, so each awaited state must come within a minute of play. King, CatchKing and Cannons read
 * the table through the BYMaster that EnterTable finds. The last two tests build a bare king with
 * four forms and a break point and call its methods directly.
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
    /// <summary>The DNTG boss mode: the table's DNTGManager fed by the server stand-in's king rules.</summary>
    public class DNTGManagerTests : TableTest
    {
        /// <summary>
        /// The flag is static, so Dispose turns it off again before the next test.
        /// </summary>
        public DNTGManagerTests() { BYServer.dntg = true; }

        public override void Dispose()
        {
            BYServer.dntg = false;
            base.Dispose();
        }


        /// <summary>The king on the table (its clones come after it in the fish list).</summary>
        Boss_dasheng King() { return master.FishList.OfType<Boss_dasheng>().FirstOrDefault(b => !b.IsKilled); }

        /// <summary>The local player's shots hit the king until it is caught.</summary>
        void CatchKing()
        {
            Boss_dasheng king = King();
            // Each frame while the king lives, player 10000 fires a type-1 shot at multiple 10 at
            // it; the wait ends once the king has left the fish list, not merely when it is
            // killed.
            Until(() => { if (!king.IsKilled) master.SendNpcShoot("10000", 1, "10", new List<int> { king.ID }); return !master.FishList.Contains(king); });
        }

        /// <summary>
        /// Only active labels match, so a hidden label with the same name is ignored.
        /// </summary>
        static UILabel Label(string name) { return UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.name == name && l.gameObject.activeInHierarchy); }

        IEnumerable<Game_Gun> Cannons() { return master.mPlayers.Select(p => p.GetComponent<Player>().kCannon); }

        [Fact]
        public void Dasheng_ComesSplitsChangesAndLeavesWithItsReward()
        {
            EnterTable();
            Until(() => King() != null);
            Boss_dasheng king = King();
            Assert.Equal(Boss_dasheng.BossType.NONE, king.bossType);
            Assert.Contains(master.bossGrid.GetComponentsInChildren<UILabel>(), l => l.text == "00:36");
            // The king first becomes itself plus BYServer.Clones copies, then goes back to one.
            Until(() => master.FishList.OfType<Boss_dasheng>().Count() == 1 + BYServer.Clones);
            Until(() => master.FishList.OfType<Boss_dasheng>().Count() == 1);
            Until(() => king.aniId != 0);
            Assert.Equal(Boss_dasheng.SkillBreakState.OPEN, king.BreakState);
            // While the weak point is open, only the form numbered by aniId is active; form 0
            // returns once the skill ends.
            Assert.Equal(new[] { king.aniId }, Enumerable.Range(0, 4).Where(i => king.forms[i].activeSelf));
            Until(() => king.skillId < 0);
            Assert.True(king.forms[0].activeSelf);
            CatchKing();
            Assert.Equal("2000", Label("New Text").text);
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Boss_dasheng>(), b => b.skillId > 0);
        }

        [Fact]
        public void Niumo_ComesSecondAndItsStopHoldsTheStruckCannonsUntilTheSkillIsOver()
        {
            EnterTable();
            Until(() => King() != null);
            CatchKing();
            Until(() => King() != null);
            Assert.Equal(Boss_dasheng.BossType.NIUMOWANG, King().bossType);
            Assert.Contains(master.bossGrid.GetComponentsInChildren<UISprite>(), s => s.spriteName == "boss_niu");
            // Skill 2 pauses at least one cannon, and no cannon stays paused once skillId goes
            // negative.
            Until(() => King().skillId == 2);
            Assert.Contains(Cannons(), c => c.IsPauseFire);
            Until(() => King().skillId < 0);
            Assert.DoesNotContain(Cannons(), c => c.IsPauseFire);
        }

        [Fact]
        public void Break_AHitOnTheOpenWeakPointBreaksTheSkillAndPaysAndAHitWhenClosedIsAnError()
        {
            EnterTable();
            Until(() => King() != null && King().BreakState == Boss_dasheng.SkillBreakState.OPEN);
            Boss_dasheng king = King();
            long score = server.playersInfo[10000].nScore;
            // the player's bullet, shot at the weak point, reaches it
            var shot = new Server_Bullet { uid = "10000", ID = 1, Type = 1, Multiple = "10" };
            // The table is told of the bullet before the spawned Game_Bullet is given it as
            // sBullet.
            master.AddBullet(shot);
            var bullet = PoolDefine.getPrefab("1bullet").Spawn(king.GetBreakPoint(), Quaternion.identity).GetComponent<Game_Bullet>();
            bullet.sBullet = shot;
            bullet.Target = king;
            bullet.attackPart = Game_Bullet.AttackPart.BREAK;
            Run(0.1f, 1f / 30f);
            Assert.Equal(Boss_dasheng.SkillBreakState.CLOSE, king.BreakState);
            Assert.Equal(-1, king.skillId);
            Assert.True(king.forms[0].activeSelf);
            // The payout is BreakRate times the bullet's multiple of 10, and the score label shows
            // the same total in coin format.
            Assert.Equal(score + BYServer.BreakRate * 10, server.playersInfo[10000].nScore);
            Assert.Equal(UIHelper.SetCoinStandard((score + BYServer.BreakRate * 10).ToString()), master.self.lab_score.text);
            // A second break report while the weak point is closed leaves the score unchanged.
            master.SendSkillBreak("is_break", "10000", "2");
            Run(0.1f, 1f / 30f);
            Assert.Equal(score + BYServer.BreakRate * 10, server.playersInfo[10000].nScore);
        }

        static Boss_dasheng BuildKing()
        {
            Boss_dasheng king = null;
            // The king gets four form children and a BreakPoint child before initStart runs.
            EngineHost.Build(() =>
            {
                king = new GameObject("king").AddComponent<Boss_dasheng>();
                king.forms = Enumerable.Range(0, 4).Select(i => TableScene.Child(king.gameObject, "form" + i)).ToArray();
                king.breakPoint = TableScene.Child(king.gameObject, "BreakPoint").transform;
            });
            king.initStart();
            return king;
        }

        [Fact]
        public void Change72_TakesItsFormUntilItsOwnSkillIsOver()
        {
            Boss_dasheng king = BuildKing();
            king.Change72(2, 5f);
            Assert.Equal(new[] { 2 }, Enumerable.Range(0, 4).Where(i => king.forms[i].activeSelf));
            // Ending skill 3 leaves form 2 in place; ending skill 1 brings back form 0.
            king.SkillOver(3);
            Assert.True(king.forms[2].activeSelf);
            king.SkillOver(1);
            Assert.Equal(new[] { 0 }, Enumerable.Range(0, 4).Where(i => king.forms[i].activeSelf));
        }

        [Fact]
        public void BreakState_OpensForItsTimeThenCloses()
        {
            Boss_dasheng king = BuildKing();
            Assert.False(king.breakPoint.gameObject.activeSelf);
            king.OpenBreak(true, 3f);
            Assert.Equal(Boss_dasheng.SkillBreakState.OPEN, king.BreakState);
            Assert.True(king.breakPoint.gameObject.activeSelf);
            // 29 frames of 0.1 s keep the 3 s opening open; two more frames pass 3 s, close it and
            // hide the break point.
            Run(2.9f, 0.1f);
            Assert.Equal(Boss_dasheng.SkillBreakState.OPEN, king.BreakState);
            Run(0.2f, 0.1f);
            Assert.Equal(Boss_dasheng.SkillBreakState.CLOSE, king.BreakState);
            Assert.False(king.breakPoint.gameObject.activeSelf);
        }
    }
}
