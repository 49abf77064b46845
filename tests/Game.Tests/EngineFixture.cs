using System;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Each test starts from an empty world with the clock at zero.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() { EngineHost.Reset(); }

        public void Dispose() { EngineHost.Reset(); }

        /// <summary>Runs frames of the given length until the given time has passed.</summary>
        protected static void Run(float seconds, float frame = 0.02f) { EngineHost.RunFor(seconds, frame); }
    }
}
