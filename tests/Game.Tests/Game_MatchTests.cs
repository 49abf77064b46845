/*
 * Checks that Game_Match writes the ranking and score it is given into its two labels as plain
 * numbers.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Game_MatchTests : EngineTest
    {
        [Fact]
        public void UpdateInfo_ShowsRankingAndScore()
        {
            var hud = new GameObject("match").AddComponent<Game_Match>();
            hud.lb_ranking = new GameObject("ranking").AddComponent<UILabel>();
            hud.lb_scores = new GameObject("scores").AddComponent<UILabel>();
            EngineHost.RunFrame(0.02f);
            hud.UpdateInfo(3, 1250);
            Assert.Equal("3", hud.lb_ranking.text);
            Assert.Equal("1250", hud.lb_scores.text);
        }
    }
}
