using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DelayTests : EngineTest
    {
        [Fact]
        public void Delay_HidesAtStartAndShowsAfterItsTime()
        {
            var go = new GameObject("tip");
            go.AddComponent<Delay>().delayTime = 0.5f;
            EngineHost.RunFrame(0.02f);
            Assert.False(go.activeSelf);
            Run(0.4f);
            Assert.False(go.activeSelf);
            Run(0.2f);
            Assert.True(go.activeSelf);
        }
    }
}
