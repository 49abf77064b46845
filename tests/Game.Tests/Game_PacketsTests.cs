/*
 * Plays a rain of packets on a desktop platform and a mobile one. It builds a UI root with an
 * orthographic UICamera and a packet prefab, taps one falling packet, and checks that the packet
 * opens, shows its money and drops one coin, and that the rain removes itself once all packets are
 * gone. Application.platform is static, so Dispose sets it back to LinuxPlayer.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Game_PacketsTests : EngineTest
    {
        public override void Dispose()
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
            base.Dispose();
        }

        [Theory]
        [InlineData(RuntimePlatform.WindowsPlayer)]
        [InlineData(RuntimePlatform.IPhonePlayer)]
        public void Packets_RainDownATapOpensOneAndTheRainFadesWhenAllAreGone(RuntimePlatform platform)
        {
            Application.platform = platform;
            // A fixed seed keeps the packet layout the same on every run.
            UnityEngine.Random.InitState(3);
            Game_Packets rain = null;
            EngineHost.Build(() =>
            {
                var root = new GameObject("UI Root").AddComponent<UIRoot>();
                var cam = new GameObject("Camera").AddComponent<Camera>();
                cam.orthographic = true;
                cam.orthographicSize = 1f;
                cam.transform.SetParent(root.transform, false);
                cam.transform.localPosition = new Vector3(0, 0, -500);
                cam.gameObject.AddComponent<UICamera>();
                rain = new GameObject("packets").AddComponent<Game_Packets>();
                rain.transform.SetParent(root.transform, false);
                rain.tweenA = rain.gameObject.AddComponent<TweenAlpha>();
                rain.count = 50;
                // Equal min and max values leave no spread in delay, speed or scale.
                rain.delayMin = rain.delayMax = 0.01f;
                rain.speedMin = rain.speedMax = 1f;
                rain.scaleMin = rain.scaleMax = 1f;
                Packet packet = new GameObject("packet").AddComponent<Packet>();
                packet.gameObject.SetActive(false);
                packet.gameObject.AddComponent<UISprite>();
                // The Packet layer and a 100 × 100 box let the UI camera's raycast hit the packet.
                packet.gameObject.layer = LayerMask.NameToLayer("Packet");
                packet.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 10);
                packet.ps = packet.gameObject.AddComponent<ParticleSystem>();
                packet.addCoin = new GameObject("addCoin").AddComponent<UILabel>();
                packet.addCoin.transform.SetParent(packet.transform, false);
                packet.addCoin.gameObject.SetActive(false);
                packet.kCoinPrefab = new GameObject("coin").AddComponent<Game_Coin>();
                packet.kCoinPrefab.gameObject.SetActive(false);
                rain.packetPrefab = packet;
            });
            Run(0.6f);
            // Picks a packet that has fallen below y 0.9, inside the size-1 orthographic view.
            Packet first = rain.GetComponentsInChildren<Packet>().First(p => p.transform.position.y < 0.9f);
            Input.mousePosition = UICamera.mainCamera.WorldToScreenPoint(first.transform.position);
            // Holding the button for exactly one frame makes a tap at the packet's screen point.
            Input.SetMouseButton(0, true);
            EngineHost.RunFrame(0.02f);
            Input.SetMouseButton(0, false);
            Run(0.1f);
            // The opened packet takes no more taps, shows its money and drops a coin.
            Packet opened = Object.FindObjectsOfType<Packet>().Single(p => !p.GetComponent<BoxCollider>().enabled);
            Assert.Equal("+" + opened.money, opened.addCoin.text);
            Assert.Equal("hong_bao_kai", opened.GetComponent<UISprite>().spriteName);
            Assert.Single(Object.FindObjectsOfType<Game_Coin>());
            // 8 s covers the fall and the fade, after which the rain object is destroyed.
            Run(8f);
            Assert.True(rain == null);
        }
    }
}
