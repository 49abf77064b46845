/*
 * Builds the select screen by hand and drives it through the scene registry: the first-run guide,
 * a quick start into the table scene with its room change, a logout back to the login scene, and
 * the register prompt for a guest. It also opens and closes both kinds of select popup with their
 * tweens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UI_SelectTests : EngineTest
    {
        /// <summary>
        /// A Global component is created with an AudioSource on the same object before the screen
        /// is built. The screen gets sixteen buttons named Button0 to Button15, and a guide panel
        /// whose scale tween starts disabled and which holds a Button_close child.
        /// </summary>
        static UI_Select BuildSelect()
        {
            new GameObject("global").AddComponent<AudioSource>().gameObject.AddComponent<Global>();
            var select = new GameObject("Select").AddComponent<UI_Select>();
            select.button = new GameObject[16];
            for (int i = 0; i < 16; i++)
                select.button[i] = new GameObject("Button" + i);
            select.panel_guide = new GameObject("Panel_guide");
            var guide = select.panel_guide.AddComponent<UI_Guide>();
            guide.tween = select.panel_guide.AddComponent<TweenScale>();
            guide.tween.enabled = false;
            guide.button_close = new GameObject("Button_close");
            guide.button_close.transform.parent = select.panel_guide.transform;
            return select;
        }

        [Fact]
        public void Select_ShowsTheGuideThenQuickStartsIntoTheTableAndLogsOutToLogin()
        {
            // Clearing PlayerPrefs and setting NewGuide makes this a first visit, so the guide has
            // to appear.
            PlayerPrefs.DeleteAll();
            Global.NewGuide = true;
            EngineHost.RegisterScene("FKBY_Select", () => BuildSelect());
            EngineHost.RegisterScene(PlatformGameDefine.game.GameName + "_GameMaster", () => new GameObject("GamePanel"));
            EngineHost.RegisterScene("FKBY_Login", () => new GameObject("LoginPanel"));
            EngineHost.RegisterScene(BYResourceManager.LoadingScene, Example.Scenes.BuildLoading);
            SceneManager.LoadScene("FKBY_Select");
            Run(0.1f);
            GameObject guide = GameObject.Find("Panel_guide");
            Assert.True(guide.activeSelf);
            UICamera.Click(guide.transform.Find("Button_close").gameObject);
            // 1.1 s gives the guide's closing tween time to finish before it is checked as hidden.
            Run(1.1f);
            Assert.False(guide.activeSelf);
            Assert.True(Global.CompleteGuide);

            // A room id of "100" is set beforehand so the quick start is seen to replace it with
            // "1".
            SocketConnectInfo.Instance.roomId = "100";
            UICamera.Click(GameObject.Find("Button6"));
            // Button6 loads the game-master scene through the loading scene, and 2.5 s allows that
            // to finish.
            Run(2.5f);
            Assert.Equal(PlatformGameDefine.game.GameName + "_GameMaster", SceneManager.GetActiveScene().name);
            Assert.Equal("1", SocketConnectInfo.Instance.roomId);

            SceneManager.LoadScene("FKBY_Select");
            Run(0.1f);
            // Once the guide is complete, a second visit does not show it again.
            Assert.False(GameObject.Find("Select").GetComponent<UI_Select>().panel_guide.activeSelf);
            ZentezaUser before = ZentezaUser.Instance;
            // Button7 logs out. That loads the login scene and replaces the ZentezaUser instance.
            UICamera.Click(GameObject.Find("Button7"));
            Run(0.1f);
            Assert.Equal("FKBY_Login", SceneManager.GetActiveScene().name);
            Assert.NotSame(before, ZentezaUser.Instance);
        }

        [Fact]
        public void Select_AGuestIsPromptedToRegisterOnTheFirstVisitOnly()
        {
            PlayerPrefs.DeleteAll();
            Global.RegisterPrompt = true;
            ZentezaUser.Instance.Logout();
            Assert.True(ZentezaUser.Instance.isGuest);
            BuildSelect();
            Run(0.05f);
            // On a guest's first visit, RegisterPrompt is stored as 1 and the flag stays on.
            Assert.Equal(1, PlayerPrefs.GetInt("RegisterPrompt"));
            Assert.True(Global.RegisterPrompt);

            // The stored value survives the engine reset, so the second visit finds it and turns
            // the prompt off.
            EngineHost.Reset();
            BuildSelect();
            Run(0.05f);
            Assert.False(Global.RegisterPrompt);
        }

        [Fact]
        public void SelectPopups_OpenAndCloseWithTheirButtons()
        {
            var popup = new GameObject("popup").AddComponent<UI_Select_Popup>();
            // The plain popup opens by rotating its button to 180 over 0.3 s, with its box and
            // buttons starting at zero scale.
            popup.btn_popup = popup.gameObject.AddComponent<TweenRotation>();
            popup.btn_popup.to = new Vector3(0, 0, 180);
            popup.btn_popup.duration = 0.3f;
            popup.btn_popup.enabled = false;
            popup.popupBox = new GameObject("box");
            popup.popupBox.transform.localScale = Vector3.zero;
            popup.btns = new[] { new GameObject("a"), new GameObject("b") };
            foreach (GameObject b in popup.btns) b.transform.localScale = Vector3.zero;

            var farm = new GameObject("farm").AddComponent<UI_SelectFarm_Popup>();
            farm.gameObject.AddComponent<TweenRotation>().enabled = false;
            // The farm popup scales its button instead, and opening it widens its box from 50 to
            // 450.
            farm.btn_popup = farm.gameObject.AddComponent<TweenScale>();
            farm.btn_popup.duration = 0.3f;
            farm.btn_popup.enabled = false;
            farm.popupBox = new GameObject("farmbox").AddComponent<UISprite>();
            farm.popupBox.width = 50;
            farm.btns = new[] { new GameObject("c") };
            farm.btns[0].transform.localScale = Vector3.zero;
            Run(0.05f);

            popup.OnClick();
            farm.OnClick();
            Run(0.6f);
            Assert.Equal(Vector3.one, popup.popupBox.transform.localScale);
            // Opening adds a UIButtonScale to the popup's buttons, and the check uses the second
            // one.
            Assert.NotNull(popup.btns[1].GetComponent<UIButtonScale>());
            Assert.Equal(450, farm.popupBox.width);
            Assert.Equal(Vector3.one, farm.btns[0].transform.localScale);

            popup.OnClick();
            farm.OnClick();
            Run(0.6f);
            Assert.Equal(Vector3.zero, popup.popupBox.transform.localScale);
            Assert.Equal(Vector3.zero, popup.btns[0].transform.localScale);
            Assert.Equal(50, farm.popupBox.width);
            Assert.Equal(Vector3.zero, farm.btns[0].transform.localScale);

            // opened again, its turn read back a hair off 180 still closes it
            popup.OnClick();
            Run(0.6f);
            popup.btn_popup.transform.localEulerAngles = new Vector3(0, 0, 179.9999f);
            popup.OnClick();
            Run(0.6f);
            Assert.Equal(Vector3.zero, popup.popupBox.transform.localScale);
        }
    }
}
