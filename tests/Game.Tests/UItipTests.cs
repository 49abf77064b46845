/*
 * Builds a tip prefab that rises to y = 100 while fading from 1 to 0 over one second, spawns it,
 * and checks it halfway through, then hidden and handed back by the pool.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UItipTests : EngineTest
    {
        [Fact]
        public void UItip_TweensInAndOutThenGoesBackToThePool()
        {
            var prefab = new GameObject("tip");
            prefab.SetActive(false);
            var tip = prefab.AddComponent<UItip>();
            tip.label = prefab.AddComponent<UILabel>();
            tip.tweenP = prefab.AddComponent<TweenPosition>();
            tip.tweenP.to = new Vector3(0, 100, 0);
            tip.tweenA = prefab.AddComponent<TweenAlpha>();
            tip.tweenA.from = 1f;
            tip.tweenA.to = 0f;
            // Init sets the text and a one-second duration on the template, and each spawned copy
            // shows them.
            tip.Init("Not enough coins", 1f);

            GameObject shown = prefab.Spawn();
            Run(0.5f);
            Assert.Equal("Not enough coins", shown.GetComponent<UILabel>().text);
            // At 0.5 s of a 1 s tween, the height and the alpha are both near halfway, and the
            // ranges allow for frame timing.
            Assert.InRange(shown.transform.localPosition.y, 40f, 60f);
            Assert.InRange(shown.GetComponent<UILabel>().alpha, 0.4f, 0.6f);
            Run(0.6f);
            Assert.False(shown.activeSelf);
            // Once the tip has hidden, the next Spawn returns the same object.
            Assert.Same(shown, prefab.Spawn());
        }
    }
}
