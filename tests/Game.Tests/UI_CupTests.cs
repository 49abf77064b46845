/*
 * Builds a cup prefab by hand, with an atlas, a label, a pingpong rotation and six inactive
 * lights, and spawns it from the pool. It then shows a win first for another uid and then for the
 * player's own uid, checking the label, the sprite size, the lit lights, the scale and the return
 * to the pool.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UI_CupTests : EngineTest
    {
        [Fact]
        public void Cup_ShowsTheWinMovingThenHidesBackToThePool_AndTheSelfWheelStaysThenHides()
        {
            var prefab = new GameObject("cup");
            // The prefab is inactive so it serves only as the pool template, and Spawn hands out
            // the active copies.
            prefab.SetActive(false);
            var cup = prefab.AddComponent<UI_Cup>();
            var atlas = new GameObject("atlas").AddComponent<UIAtlas>();
            // The fish sprite is expected to take this atlas entry's 200 by 96 size.
            atlas.spriteList.Add(new UISpriteData { name = "shayu", width = 200, height = 96 });
            cup.winning_fish = prefab.AddComponent<UISprite>();
            cup.winning_fish.atlas = atlas;
            cup.win_number = prefab.AddComponent<UILabel>();
            var pingpong = new GameObject("pingpong");
            pingpong.transform.parent = prefab.transform;
            pingpong.AddComponent<TweenRotation>().enabled = false;
            var lights = new GameObject("deng");
            lights.transform.parent = pingpong.transform;
            for (int i = 0; i < 6; i++)
            {
                var light = new GameObject("light" + i);
                light.AddComponent<UISprite>();
                light.transform.parent = lights.transform;
                light.SetActive(false);
            }
            // Index 3 of the loaded fish table is the fish passed to both wins.
            FishInfo shark = FishDefine.loadFishTextrue()[3];

            GameObject shown = prefab.Spawn();
            shown.GetComponent<UI_Cup>().ShowWinning("20000", 2, shark, 400, new Vector3(0.35f, 0, 0));
            Run(0.35f);
            Assert.Equal("400", shown.GetComponent<UILabel>().text);
            Assert.Equal(new Vector2(200, 96), new Vector2(shown.GetComponent<UISprite>().width, shown.GetComponent<UISprite>().height));
            // Three of the six lights are lit 0.35 s into a win for uid "20000".
            Assert.Equal(3, shown.GetComponentsInChildren<UISprite>().Count(s => s.name.StartsWith("light")));
            Run(3f);
            Assert.False(shown.activeSelf);
            // GetComponentsInChildren(true) also returns inactive lights, so this check shows all
            // six were switched off when the cup hid.
            Assert.Equal(0, shown.GetComponentsInChildren<UISprite>(true).Count(s => s.name.StartsWith("light") && s.gameObject.activeSelf));

            GameObject wheel = prefab.Spawn();
            // The same object comes back from the pool, so the second win runs on the recycled
            // cup.
            Assert.Same(shown, wheel);
            wheel.GetComponent<UI_Cup>().ShowWinning(EginUser.Instance.uid, 3, shark, 9000, Vector3.one);
            Run(2.9f);
            // For the player's own uid, the cup is still shown at 2.9 s with its scale at 1.2, and
            // it hides by 3.5 s.
            Assert.Equal(1.2f, wheel.transform.localScale.x, 3);
            Assert.Equal("9000", wheel.GetComponent<UILabel>().text);
            Run(0.6f);
            Assert.False(wheel.activeSelf);
        }
    }
}
