using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UI_Select_ScrollViewTests : EngineTest
    {
        [Fact]
        public void Panels_ScaleByScreenDistanceAndOnlyTheNearOnesAreLive()
        {
            // Sets up an orthographic camera and three room panels, each with an Animator and a
            // button. It checks that every panel scales by its screen distance from the centre,
            // that only the centred panel is live, and how both change when the list shifts.
            var cam = new GameObject("UI Camera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            cam.transform.position = new Vector3(0, 0, -10);
            var root = new GameObject("UI Root").AddComponent<UIRoot>();
            var view = new GameObject("rooms").AddComponent<UI_Select_ScrollView>();
            view.transform.parent = root.transform;
            view.uiCamera = cam;
            view.pannel_list = new GameObject[3];
            view.ani_list = new Animator[3];
            for (int i = 0; i < 3; i++)
            {
                view.pannel_list[i] = new GameObject("room" + i);
                view.pannel_list[i].transform.parent = view.transform;
                view.ani_list[i] = view.pannel_list[i].AddComponent<Animator>();
                new GameObject("button").AddComponent<UIButton>().transform.parent = view.pannel_list[i].transform;
            }
            // One frame is enough for the view to place and scale the panels.
            EngineHost.RunFrame(0.02f);
            // 380 UI units off centre are 380 pixels on the 720-high screen: 1.1 - 380/1280
            float[] scales = { 0.803f, 1.1f, 0.803f };
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(scales[i], view.pannel_list[i].transform.localScale.x, 2);
                Assert.Equal(i == 1, view.ani_list[i].enabled);
                Assert.Equal(i == 1, view.pannel_list[i].GetComponentInChildren<UIButton>().enabled);
            }

            // Shifting the view by 380 centres room 0. Room 2 then sits 760 off centre, so its
            // scale is 1.1 - 760/1280 = 0.506.
            view.transform.localPosition = new Vector3(380, 0, 0);
            EngineHost.RunFrame(0.02f);
            Assert.Equal(1.1f, view.pannel_list[0].transform.localScale.x, 2);
            Assert.True(view.ani_list[0].enabled && !view.ani_list[1].enabled && !view.ani_list[2].enabled);
            Assert.Equal(0.506f, view.pannel_list[2].transform.localScale.x, 2);
        }
    }
}
