/*
 * Feeds GameDebug its server debug messages and checks the shapes it keeps for drawing and how it
 * ages them. The Overlay component calls the debug object's Update each frame, and that call is
 * what removes explosions from ExplodeList as time passes.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GameDebugTests : EngineTest
    {
        /// <summary>Draws the overlay every frame, as a gizmo callback would.</summary>
        class Overlay : MonoBehaviour
        {
            public GameDebug debug = new GameDebug();
            void Update() { debug.Update(); }
        }

        [Fact]
        public void GameDebug_KeepsServerShapesAndDropsOldOnes()
        {
            var debug = new GameObject("overlay").AddComponent<Overlay>().debug;
            // One message carries one fish and one bullet. The expected lists hold two fish
            // entries, the second with ID 7, with the server's numbers turned into scene positions
            // and radii.
            debug.ShowDebugOnGizmos(new JSONObject(
                "{\"type\":\"game_debug\",\"tag\":\"debug\",\"body\":{\"fishes\":[[7,2,[[2130,0,213],[4260,2130,426]]]],\"bullets\":[[3,2130,0,21.3]]}}"));
            // ShootList is filled by hand; the test later checks that ageing leaves it alone.
            debug.ShootList.Add(new DebugInfo { ID = 3, Radius = 0.05f });
            debug.AddExplode(3, 4260, 0);

            Assert.Equal(2, debug.FishList.Count);
            Assert.Equal(7, debug.FishList[1].ID);
            Assert.Equal(new Vector3(1.7f, 1.827f, -9.7f), debug.FishList[1].GetVector3());
            Assert.Equal(0.2f, debug.FishList[1].Radius, 4);
            Assert.Equal(new Vector3(0.7f, 0.827f, -9.7f), debug.BulletList[0].GetVector3());
            Assert.Equal(0.01f, debug.BulletList[0].Radius, 4);
            Assert.Equal(1.7f, debug.ExplodeList[0].X, 4);

            // The explosion is still listed at 1.5 s and gone by 2.1 s.
            Run(1.5f);
            Assert.Single(debug.ExplodeList);
            Run(0.6f);
            Assert.Empty(debug.ExplodeList);
            Assert.Single(debug.ShootList);

            // A message with no fishes and a null bullet marks the old entries Deleted instead of
            // removing them.
            debug.ShowDebugOnGizmos(new JSONObject("{\"body\":{\"fishes\":[],\"bullets\":[null]}}"));
            Assert.True(debug.FishList.TrueForAll(i => i.Deleted));
            Assert.True(debug.BulletList[0].Deleted);
        }
    }
}
