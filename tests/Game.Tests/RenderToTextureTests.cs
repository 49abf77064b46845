/*
 * Builds an orthographic UI camera, a UI root and a 256x128 UITexture card with RenderToTexture.
 * It then checks the render targets and where a press leaves a stroke on the fog mask. After one
 * frame, the mask texture and the component's own camera are sized from the texture. A press
 * writes the pointer's texture position and a brush size into _ViewCenter on the private fog
 * material, which is read by reflection. A second, 512-wide texture checks the brush scale when
 * the screen width over the texture width is not a whole number.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RenderToTextureTests : EngineTest
    {
        [Fact]
        public void PressingTheTexture_WipesTheFogWhereThePointerIs()
        {
            var ui = new GameObject("UI Camera");
            var cam = ui.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = 1f;
            cam.transform.position = new Vector3(0, 0, -10);
            ui.AddComponent<UICamera>();
            var root = new GameObject("UI Root").AddComponent<UIRoot>();
            var card = new GameObject("card");
            card.transform.parent = root.transform;
            card.transform.localPosition = new Vector3(100, 50, 0);
            var tex = card.AddComponent<UITexture>();
            tex.width = 256;
            tex.height = 128;
            var wipe = card.AddComponent<RenderToTexture>();
            EngineHost.RunFrame(0.02f);

            // The mask's width matches the texture's height, 128, not its width of 256.
            var fog = (RenderTexture)tex.material.GetTexture("_Mask");
            Assert.Equal(128, fog.width);
            var rtt = card.GetComponent<Camera>();
            Assert.Equal(256, rtt.pixelWidth);
            // Expected size: the height 128 halved to 64 and scaled by 2/720, about 0.1778,
            // compared to four places.
            Assert.Equal(128 * 0.5f * 2f / 720f, rtt.orthographicSize, 4);

            // the card's centre is at (740, 410) on the 1280x720 screen; press a quarter of its width right of it
            Input.mousePosition = new Vector3(804, 410, 0);
            UICamera.Press(card, true);
            EngineHost.RunFrame(0.02f);
            FieldInfo fogField = typeof(RenderToTexture).GetField("m_fogMaterial", BindingFlags.NonPublic | BindingFlags.Instance);
            var fogMaterial = (Material)fogField.GetValue(wipe);
            Vector4 stroke = fogMaterial.GetVector("_ViewCenter");
            // 804 - 740 = 64 pixels, a quarter of the 256 width, so x is 0.5 + 0.25 = 0.75; the
            // pointer stays at the centre height, so y is 0.5.
            Assert.Equal(0.75f, stroke.x, 3);
            Assert.Equal(0.5f, stroke.y, 3);
            // brush 0.05 times the screen-to-texture width ratio 1280 / 256
            Assert.Equal(0.25f, stroke.z, 3);

            // After release, moving the pointer to the centre must leave the last stroke, 0.75, in
            // place, so strokes only follow the pointer while it is pressed.
            UICamera.Press(card, false);
            Input.mousePosition = new Vector3(740, 410, 0);
            EngineHost.RunFrame(0.02f);
            Assert.Equal(0.75f, fogMaterial.GetVector("_ViewCenter").x, 3);

            // a texture whose width does not divide the screen's: 1280 / 512 is 2.5
            var wide = new GameObject("wide");
            wide.transform.parent = root.transform;
            var wideTex = wide.AddComponent<UITexture>();
            wideTex.width = 512;
            wideTex.height = 128;
            var wideWipe = wide.AddComponent<RenderToTexture>();
            EngineHost.RunFrame(0.02f);
            UICamera.Press(wide, true);
            EngineHost.RunFrame(0.02f);
            var wideMaterial = (Material)fogField.GetValue(wideWipe);
            // 0.05 times 1280/512, which is 2.5, gives 0.125.
            Assert.Equal(0.125f, wideMaterial.GetVector("_ViewCenter").z, 3);
        }
    }
}
