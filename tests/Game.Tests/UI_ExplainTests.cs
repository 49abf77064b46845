/*
 * Builds a UI_Explain with two inactive item templates, three fish grids, a gun grid, a next
 * button and a page tween. It then checks how the fish are split into grids by kind, how the king
 * item looks, that the guns are listed once, and that the next button pages forward and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UI_ExplainTests : EngineTest
    {
        /// <summary>
        /// Creates a named child under the parent, so that Find and the template lookups can reach
        /// it by name.
        /// </summary>
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// Each template gets an Expitem with a board, image, name, price label, description and
        /// two inactive stars. The templates stay inactive, so only the copies placed in the grids
        /// are counted. The page tween moves to x = -1000 over 0.5 s.
        /// </summary>
        static UI_Explain BuildExplain()
        {
            var explain = new GameObject("Explain").AddComponent<UI_Explain>();
            foreach (string template in new[] { "Item_fish", "Item_weapon" })
            {
                GameObject item = Child(explain.gameObject, template);
                var exp = item.AddComponent<Expitem>();
                exp.board = item.AddComponent<UISprite>();
                exp.fishimg = Child(item, "img").AddComponent<UISprite>();
                exp.name = Child(item, "name").AddComponent<UILabel>();
                exp.price = Child(Child(item, "price"), "label").AddComponent<UILabel>();
                exp.desc = Child(item, "desc").AddComponent<UILabel>();
                Child(item, "star1").SetActive(false);
                Child(item, "star2").SetActive(false);
                item.SetActive(false);
            }
            explain.vFish_normal = Child(explain.gameObject, "normal").AddComponent<UIGrid>();
            explain.vFish_special = Child(explain.gameObject, "special").AddComponent<UIGrid>();
            explain.vFish_king = Child(explain.gameObject, "king").AddComponent<UIGrid>();
            explain.vGun = Child(explain.gameObject, "guns").AddComponent<UIGrid>();
            explain.button_next = Child(explain.gameObject, "button_next");
            explain.tweenP = Child(explain.gameObject, "pages").AddComponent<TweenPosition>();
            explain.tweenP.to = new Vector3(-1000, 0, 0);
            explain.tweenP.duration = 0.5f;
            explain.tweenP.enabled = false;
            return explain;
        }

        static string[] Names(UIGrid grid)
        {
            // GetComponentsInChildren skips inactive objects, so only the items placed in the grid
            // are read, each as its name and price.
            return grid.GetComponentsInChildren<Expitem>().Select(e => e.name.text + " " + e.price.text).ToArray();
        }

        [Fact]
        public void Explain_ListsTheFishByKindAndTheGunsOnce()
        {
            UI_Explain explain = BuildExplain();
            // One short run lets the component start and fill the grids from the fish data.
            Run(0.05f);
            Assert.Equal(new[] { "xiaohuangyu ×2", "xiaochouyu ×5" }, Names(explain.vFish_normal));
            Assert.Equal(new[] { "shayu ×10" }, Names(explain.vFish_special));
            Expitem king = explain.vFish_king.GetComponentInChildren<Expitem>();
            Assert.Equal("yu_w", king.board.spriteName);
            Assert.True(king.transform.Find("star2").gameObject.activeSelf);
            // The king fish uses the "yu_w" board and its second star, and its image is set 256
            // wide.
            Assert.Equal(256, king.fishimg.width);

            // Clicking twice before reading makes sure the guns are not added again, so each of
            // the three appears exactly once.
            explain.OnButtonClick();
            explain.OnButtonClick();
            Expitem[] guns = explain.vGun.GetComponentsInChildren<Expitem>();
            Assert.Equal(new[] { "gun_1", "gun_2", "gun_3" }, guns.Select(g => g.name.text).ToArray());
            Assert.Equal(new[] { "", "", "Fires lightning" }, guns.Select(g => g.desc.text).ToArray());
        }

        [Fact]
        public void Explain_NextPagesForwardThenBack()
        {
            UI_Explain explain = BuildExplain();
            Run(0.05f);
            UICamera.Click(explain.button_next);
            // 0.6 s is longer than the 0.5 s tween, so the pages have reached -1000. The button is
            // mirrored to x scale -1 to point back.
            Run(0.6f);
            Assert.Equal(-1000f, explain.tweenP.transform.localPosition.x, 1);
            Assert.Equal(-1f, explain.button_next.transform.localScale.x);
            UICamera.Click(explain.button_next);
            Run(0.6f);
            Assert.Equal(0f, explain.tweenP.transform.localPosition.x, 1);
            Assert.Equal(1f, explain.button_next.transform.localScale.x);
        }
    }
}
