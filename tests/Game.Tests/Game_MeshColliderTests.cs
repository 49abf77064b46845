/*
 * Checks that Game_MeshCollider passes a trigger entry to its TriggerEnter subscribers, with its
 * own GameObject and the collider that entered. The test calls OnTriggerEnter by SendMessage, so
 * no physics step takes part.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class Game_MeshColliderTests : EngineTest
    {
        [Fact]
        public void Game_MeshCollider_ReportsTriggerToListeners()
        {
            var go = new GameObject("bullet");
            var listener = go.AddComponent<Game_MeshCollider>();
            GameObject owner = null;
            Collider hit = null;
            listener.TriggerEnter += (e, other) => { owner = e; hit = other; };
            var fish = new GameObject("fish").AddComponent<BoxCollider>();
            EngineHost.RunFrame(0.02f);

            go.SendMessage("OnTriggerEnter", fish);
            Assert.Same(go, owner);
            Assert.Same(fish, hit);
        }
    }
}
