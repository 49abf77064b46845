/*
 * Tests AudioRecord against a microphone whose input the constructor sets as a function of time,
 * with a running Lua state for the script test. Each test starts a recording, moves the engine
 * clock on with Run, then checks the seconds reported, the raw and zlib-packed samples, or what
 * the Lua side sees. The static MaxTime and SamplingRate are set before each test, and the Lua
 * state is torn down before the base reset.
 */
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Recording from the microphone, fed a tone by the test, from C# and from a Lua script.</summary>
    public class AudioRecordTests : EngineTest
    {
        readonly LuaScriptMgr lua = new LuaScriptMgr();

        public AudioRecordTests()
        {
            lua.Start();
            // Each sample is sin(1000·t)/2, so with the 8000 Hz rate below the sample at index
            // 8000 falls at t = 1 s.
            Microphone.input = t => Mathf.Sin(t * 1000f) / 2;
            AudioRecord.MaxTime = 5;
            AudioRecord.SamplingRate = 8000;
        }

        public override void Dispose()
        {
            lua.Destroy();
            base.Dispose();
        }

        [Fact]
        public void Recording_RoundTripsThroughCompressedBytes()
        {
            Assert.True(AudioRecord.StartRecording());
            Run(2.5f);
            // 2.5 s of recording is expected to report 3 seconds, which is why 24000 samples (3 ×
            // 8000) are compared.
            Assert.Equal(3, AudioRecord.EndRecording());
            // the clip's 5 s of samples, 4 bytes each
            Assert.Equal(40000 * 4, AudioRecord.recordData.Length);
            AudioClip clip = AudioRecord.GetAudioClipZlib("voice", 8000, 3, AudioRecord.RecordDataZlib());
            float[] recorded = new float[24000], rebuilt = new float[clip.samples];
            AudioRecord.clip.GetData(recorded, 0);
            clip.GetData(rebuilt, 0);
            Assert.Equal(recorded, rebuilt);
            Assert.Equal(Mathf.Sin(1000f) / 2, recorded[8000]);
            // Index 20100 is 2.5125 s, past the end of the 2.5 s recorded, so it holds silence.
            Assert.Equal(0f, recorded[20100]);
        }

        [Fact]
        public void Recording_UnderASecondGivesZero()
        {
            AudioRecord.StartRecording();
            Run(0.9f);
            Assert.Equal(0, AudioRecord.EndRecording());
            // ended with no recording ever begun
            AudioRecord.clip = null;
            Assert.Equal(0, AudioRecord.EndRecording());
        }

        [Fact]
        public void BaseAudioRecordLua_PollsTheVolumeAndEndsAtTheMaximumTimeAsFull()
        {
            Microphone.input = t => 0.5f;
            ((LuaFunction)lua.DoString("return function(v) rec = v end")[0]).Call(new GameObject("Rec").AddComponent<BaseAudioRecordLua>());
            // Rec is named like the component's GameObject and holds the callback that stores what
            // EndRecording returns; MaxTime is set to 2 from Lua itself.
            lua.DoString("Rec = { EndRecordingMaxTime = function() Rec.seconds = rec:EndRecording() end } AudioRecord.MaxTime = 2 rec:StartRecording()");
            Run(1f);
            Assert.Equal(49.5, (double)lua.DoString("return rec.Volume")[0], 3);
            Run(1.1f);
            // After 2.1 s the 2 s maximum has passed: the callback has stored 3 seconds and Volume
            // is back to 0.
            Assert.Equal(new object[] { 3.0, 0.0 }, lua.DoString("return Rec.seconds, rec.Volume"));
        }
    }
}
