/*
 * Boots the game from a registered Startup scene and follows it to the scene the platform leads
 * to. Boot sets the platform, registers builders for the Startup, login, loading and table scenes,
 * loads Startup and runs one frame. The PC test steps frames and records each new loading text
 * until the scene changes. It then follows the loading scene's bar to 100% and checks definitions
 * that were loaded on the way. Dispose sets the platform back to offline for later tests, and one
 * test holds the table's bundle open to make the loading scene ask again.
 */
using System.Collections.Generic;
using SimpleFramework.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The boot: from Startup in the first scene to the scene the platform leads to.</summary>
    public class StartupTests : EngineTest
    {
        UILabel label;
        UISlider slider;

        void Boot(Global.PlatformType platform)
        {
            Global.platform = platform;
            // The Startup builder hands Startup its loading label, slider and object pool, and
            // keeps the label and slider in fields for the assertions.
            EngineHost.RegisterScene("Startup", () =>
            {
                new GameObject("GameManager").AddComponent<GameManager>();
                label = new GameObject("loading").AddComponent<UILabel>();
                slider = new GameObject("slider").AddComponent<UISlider>();
                var startup = new GameObject("Startup").AddComponent<Startup>();
                startup.loading = label;
                startup.slider = slider;
                startup.objectPool = new GameObject("ObjectPool");
                new GameObject("keepObj");
            });
            EngineHost.RegisterScene("FKBY_Login", () => new GameObject("login"));
            EngineHost.RegisterScene(BYResourceManager.LoadingScene, Example.Scenes.BuildLoading);
            EngineHost.RegisterScene("FKBY_Game_GameMaster", () => new GameObject("table"));
            SceneManager.LoadScene("Startup");
            EngineHost.RunFrame(1f / 30f);
        }

        public override void Dispose()
        {
            base.Dispose();
            Global.platform = Global.PlatformType.PlatformOffline;
        }

        [Fact]
        public void Boot_ShowsTheProgressClimbingThenLoadsTheTablesAndTheTableThroughTheLoadingScene()
        {
            Boot(Global.PlatformType.PlatformPC);
            // The first entry is the text before any progress frame; after it, only changes are
            // added.
            var shown = new List<string> { label.text };
            // The 200-frame cap keeps a boot that never leaves Startup from hanging the test.
            for (int i = 0; i < 200 && SceneManager.GetActiveScene().name == "Startup"; i++)
            {
                EngineHost.RunFrame(1f / 30f);
                if (shown.Count == 0 || shown[shown.Count - 1] != label.text) shown.Add(label.text);
                // the shown value never passes the real progress
                if (label.text.EndsWith("%")) Assert.True(int.Parse(label.text.TrimEnd('%')) <= BYResourceManager.getProgress() * 100f + 1e-3f);
            }
            Assert.Equal("1%", shown[1]);
            Assert.Equal("100%", shown[shown.Count - 1]);
            // 101 entries: the starting text plus each whole percent from 1% to 100%, so the shown
            // value climbs one step at a time.
            Assert.Equal(101, shown.Count);
            Assert.Equal(1f, slider.value);
            // the loading scene's bar fills (past the 90% that the held scene load reports) before the table comes
            Assert.Equal(BYResourceManager.LoadingScene, SceneManager.GetActiveScene().name);
            UILabel bar = Object.FindObjectOfType<ForLoadScene>().label;
            string last = null;
            // bar.text is read before each frame, so last holds the text of the final frame spent
            // in the loading scene.
            for (int i = 0; i < 150 && SceneManager.GetActiveScene().name == BYResourceManager.LoadingScene; i++)
            {
                last = bar.text;
                EngineHost.RunFrame(1f / 30f);
            }
            Assert.Equal("100%", last);
            Assert.Equal("FKBY_Game_GameMaster", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("table"));
            // Sample entries from definitions read during boot: gun 2's interval, and fish 3's
            // name and coin count.
            Assert.Equal(0.25f, WeaponDefine.getWeaponInfo(2).interval);
            Assert.Equal("shayu", FishDefine.getFishInfo(3).name);
            Assert.Equal(6, FishDefine.getCoinInfo(3).coinNumber);
            // every fish's catch has its coins
            Assert.All(FishDefine.loadFishTextrue().Values, f => Assert.NotNull(FishDefine.getCoinInfo(f.id)));
            Assert.NotNull(PoolDefine.getPrefab("coin"));
            // kept across the load
            Assert.NotNull(GameObject.Find("ObjectPool"));
            // The AudioSource on Global.instance must be playing by the time the table is up.
            Assert.True(Global.instance.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void Loading_AsksForTheTablesBundleAgainUntilItLoads()
        {
            // The bundle name is the game's scene folder and game name plus "_GameMaster",
            // lower-cased.
            string name = (PlatformGameDefine.game.GameScene + "/" + PlatformGameDefine.game.GameName + "_GameMaster").ToLower();
            // The resource manager's copy is unloaded with false, which keeps its loaded assets,
            // so the direct load below can take the bundle.
            SimpleFramework.LuaHelper.GetResManager().LoadAssetBundle(name).Unload(false);
            // held by another load, so the loading scene's first ask gets nothing
            AssetBundle held = AssetBundle.LoadFromFile(name);
            EngineHost.RegisterScene(BYResourceManager.LoadingScene, Example.Scenes.BuildLoading);
            EngineHost.RegisterScene("FKBY_Game_GameMaster", () => new GameObject("table"));
            SceneManager.LoadScene(BYResourceManager.LoadingScene);
            // Two seconds of frames with the bundle held must leave the game still in the loading
            // scene.
            EngineHost.RunFor(2f, 1f / 30f);
            Assert.Equal(BYResourceManager.LoadingScene, SceneManager.GetActiveScene().name);
            // Once the held bundle is released, a later ask succeeds and the table scene is active
            // within 3 s.
            held.Unload(false);
            EngineHost.RunFor(3f, 1f / 30f);
            Assert.Equal("FKBY_Game_GameMaster", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void Boot_LeadsToTheLoginSceneOffThePcAndMobile()
        {
            Boot(Global.PlatformType.PlatformOffline);
            // On the offline platform the boot ends in the login scene, with Global.waterObj set.
            EngineHost.RunFor(5f, 1f / 30f);
            Assert.Equal("FKBY_Login", SceneManager.GetActiveScene().name);
            Assert.NotNull(Global.waterObj);
        }
    }
}
