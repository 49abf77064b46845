/*
 * Checks Fish: the static FishType read from a server array, and on a live fish, where it is
 * placed from its path and when it is removed after capture.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FishTests : EngineTest
    {
        [Fact]
        public void Fish_ReadsItsTypeAndIsRemovedAfterCapture()
        {
            // The expected types are 5 for the nine-element array and 3 for the two-element one.
            Assert.Equal(5, Fish.FishType(new JSONObject("[\"f1\",22,0,0,0,0,0,0,5]")));
            Assert.Equal(3, Fish.FishType(new JSONObject("[\"f2\",3]")));

            EngineHost.RegisterAsset("Resources/Fish/Fish22", () => new GameObject("Fish22"));
            var go = new GameObject("fish");
            var fish = go.AddComponent<Fish>();
            fish.type = 3;
            fish.item = true;
            // The spawner that gives a fish its path is not among the game's files.
            typeof(Fish).GetField("mPath", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(fish, new[] { new Vector3(10, 20, 90) });
            EngineHost.RunFrame(0.02f);
            // After one frame the fish stands at its one path point, with z 90 expected as 30, and
            // its first child at (0, 0, 1).
            Assert.Equal(new Vector3(10, 20, 30), go.transform.localPosition);
            Assert.Equal(new Vector3(0, 0, 1), go.transform.GetChild(0).localPosition);

            fish.BeCaptured();
            // Removal after capture comes between 0.9 s and 1.1 s. The bool checks use the
            // engine's conversion, which is false once the object is destroyed.
            Run(0.9f);
            Assert.True(go);
            Run(0.2f);
            Assert.False(go);
        }
    }
}
