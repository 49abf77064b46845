/*
 * Checks that ZP_UIButtonColor fades the sprite toward each state's colour instead of jumping.
 * After one setup frame, hovering for 0.1 s leaves a colour between white and yellow, and longer
 * runs reach it. Pressing goes to red, releasing returns to yellow, unhovering to the starting
 * white, and disabling to disabledColor.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ZP_UIButtonColorTests : EngineTest
    {
        [Fact]
        public void Button_FadesToTheColourOfEachState()
        {
            var go = new GameObject("button");
            go.AddComponent<UISprite>().color = Color.white;
            var button = go.AddComponent<ZP_UIButtonColor>();
            button.hover = Color.yellow;
            button.pressed = Color.red;
            UISprite sprite = go.GetComponent<UISprite>();
            EngineHost.RunFrame(0.02f);

            UICamera.Hover(go, true);
            EngineHost.RunFrame(0.1f);
            // Neither the start nor the target colour after 0.1 s shows that the change is a fade
            // still in progress.
            Assert.NotEqual(Color.white, sprite.color);
            Assert.NotEqual(Color.yellow, sprite.color);
            Run(0.2f);
            Assert.Equal(Color.yellow, sprite.color);
            UICamera.Press(go, true);
            Run(0.3f);
            Assert.Equal(Color.red, sprite.color);
            UICamera.Press(go, false);
            Run(0.3f);
            Assert.Equal(Color.yellow, sprite.color);
            UICamera.Hover(go, false);
            Run(0.3f);
            Assert.Equal(Color.white, sprite.color);
            button.isEnabled = false;
            Run(0.3f);
            Assert.Equal(button.disabledColor, sprite.color);
        }
    }
}
