/*
 * Each test runs a few lines of Lua against a LuaScriptMgr that is started in the constructor and
 * destroyed in Dispose, so no Lua globals carry over between tests. Lua runs a chunk and returns
 * its results, and Global hands a C# object to Lua as a global by calling a Lua setter with it.
 * The tests cover the wrap classes' fields and methods, calls from C# components into Lua tables
 * such as FKBYMaster, errors raised on bad calls, and the ZlibCompress and ForSounds code called
 * directly.
 */
using System.IO;
using DG.Tweening;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Lua state as the program starts it, every wrap bound; each test gives its own few lines of Lua.</summary>
    public class LuaTests : EngineTest
    {
        readonly LuaScriptMgr lua = new LuaScriptMgr();

        public LuaTests() { lua.Start(); }

        public override void Dispose()
        {
            lua.Destroy();
            base.Dispose();
        }

        /// <summary>
        /// Lua numbers come back as double, hence the 3.0 and 8000.0 expected below.
        /// </summary>
        object[] Lua(string chunk) { return lua.DoString(chunk); }

        /// <summary>
        /// Builds a Lua function that assigns its argument to the global, then calls it with value,
        /// because a chunk of Lua text cannot hold a C# object.
        /// </summary>
        void Global(string name, object value) { ((LuaFunction)Lua("return function(v) " + name + " = v end")[0]).Call(value); }

        [Fact]
        public void AudioRecordWrap_RecordsForTheTimeGivenThroughTruncatedFields()
        {
            // SamplingRate given 8000.9 reads back as 8000, and StartRecording reports true.
            Assert.Equal(new object[] { true, 8000.0 }, Lua("AudioRecord.MaxTime = 30 AudioRecord.SamplingRate = 8000.9 return AudioRecord.StartRecording(), AudioRecord.SamplingRate"));
            Run(2.01f);
            // After 2.01 s, EndRecording and audioLength are both expected to give 3.
            Assert.Equal(new object[] { 3.0, 3.0 }, Lua("return AudioRecord.EndRecording(), AudioRecord.audioLength"));
        }

        [Fact]
        public void BaseAudioRecordLuaWrap_RecordingPastMaxTimeCallsTheScript()
        {
            var rec = new GameObject("Rec").AddComponent<BaseAudioRecordLua>();
            Global("rec", rec);
            // A MaxTime of 1 s ends the recording without a call; the script's
            // Rec.EndRecordingMaxTime sets the flag the test reads after 1.1 s.
            Lua("Rec = { EndRecordingMaxTime = function() Rec.ended = true end } AudioRecord.MaxTime = 1 rec:StartRecording()");
            Run(1.1f);
            Assert.Equal(true, Lua("return Rec.ended")[0]);
        }

        [Fact]
        public void CurveClipWrap_ClipValueAtATime()
        {
            // A clip that starts at 1 with length 2 is halfway at time 2: (2 − 1) / 2 = 0.5.
            Assert.Equal(0.5, (double)Lua("local c = CurveClip.New() c.startTime = 1 c.length = 2 c:Init() return c:GetValue(2)")[0], 3);
        }

        [Fact]
        public void CutsceneWrap_PlaysAClipIntoALuaCallback()
        {
            new GameObject("cs").AddComponent<Cutscene>().cutsceneName = "intro";
            // One frame lets the cutscene register under its name before Cutscene.Find looks it
            // up.
            Run(0.02f);
            Lua("cs = Cutscene.Find('intro') local c = cs:AddCurveClip(0) c.length = 1 c:Init() c.callback = function(v) last = v end cs:Play()");
            Run(0.5f);
            // Halfway through the 1 s curve the callback's last value is near 0.5; after 1.1 s in
            // all the cutscene reports finished.
            Assert.InRange((double)Lua("return last")[0], 0.45, 0.55);
            Run(0.6f);
            Assert.Equal(true, Lua("return cs.isFinish")[0]);
        }

        [Fact]
        public void ForAudioMixerWrap_PlaysTheNamedSource()
        {
            var mixer = new GameObject("mixer");
            var source = new GameObject("bgm").AddComponent<AudioSource>();
            source.clip = new AudioClip { name = "bgm", samples = 44100 };
            source.transform.SetParent(mixer.transform);
            mixer.AddComponent<ForAudioMixer>();
            Lua("ForAudioMixer.instance:Play('bgm')");
            Assert.True(source.isPlaying);
        }

        [Fact]
        public void ForBulletWrap_FieldsAndTargetMiss()
        {
            var bullet = new GameObject("b").AddComponent<ForBullet>();
            Global("b", bullet);
            Global("fish", new GameObject("fish"));
            // TargetMiss clears target to nil and leaves speed as set.
            Assert.Equal(new object[] { 2.5, null }, Lua("b.speed = 2.5 b.target = fish assert(b.target == fish) b:TargetMiss() return b.speed, b.target"));
        }

        [Fact]
        public void ForSoundsWrap_PlaysAndStopsANamedSound()
        {
            var sounds = MakeSounds(new MySound { name = "shot", clip = new AudioClip(), volume = 0.8f, loop = true });
            Lua("ForSounds.instance:Play('shot', 0)");
            // The sound named shot is sounds[0], whose source plays and then stops.
            Assert.True(sounds.sounds[0].source.isPlaying);
            Lua("ForSounds.instance:Stop('shot', 0)");
            Assert.False(sounds.sounds[0].source.isPlaying);
        }

        [Fact]
        public void MtaServiceWrap_RecordsAnEvent()
        {
            Lua("MtaService.TrackCustomKVEvent('fire', 'gun1')");
            Assert.Contains("TrackCustomKVEvent(fire, gun1)", MtaService.reported);
        }

        [Fact]
        public void S1UtilWrap_KeepsWhatItIsGiven()
        {
            Lua("S1Util.OnS('s1')");
            Assert.Contains("s1", S1Util.given);
        }

        [Fact]
        public void TweenerCoreCoCoCOWrap_ChangedEndValueIsTweenedTo()
        {
            var mat = new Material();
            Global("t", mat.DOColor(Color.red, 1f));
            // A Lua table with r, g and b is taken as the tween's new end colour; once the 1 s
            // tween is over, the material is blue.
            Lua("t.endValue = {r = 0, g = 0, b = 1}");
            Run(1.1f);
            Assert.Equal(Color.blue, mat.color);
        }

        [Fact]
        public void ULuaWebViewWrap_LoadCompleteReachesTheScript()
        {
            Global("w", new GameObject("web").AddComponent<ULuaWebView>());
            // Loads the test assembly's own file URI, so the load succeeds; OnLoadComplete on the
            // Web table gets the name and true.
            Lua("Web = { OnLoadComplete = function(name, ok) Web.done = name .. tostring(ok) end } w:InitWebView('Web', '" + new System.Uri(typeof(LuaTests).Assembly.Location).AbsoluteUri + "') w:Load()");
            Assert.Equal("webtrue", Lua("return Web.done")[0]);
        }

        [Fact]
        public void UniWebViewWrap_GoesBackThroughItsHistory()
        {
            Global("w", new GameObject("web").AddComponent<ULuaWebView>().InitWebView("Web", "a"));
            // Loading a, then b, then going back leaves a current, with b ahead to go forward to.
            Assert.Equal(new object[] { "a", true }, Lua("local v = w.m_webView v:Load('a') v:Load('b') v:GoBack() return v.currentUrl, v:CanGoForward()"));
        }

        [Fact]
        public void ZlibCompressWrap_StringRoundTrip()
        {
            // Non-ASCII characters come back unchanged through compression and decompression.
            Assert.Equal("进入 hello fish", Lua("return ZlibCompress.DecompressString(ZlibCompress.CompressString('进入 hello fish'))")[0]);
        }

        [Fact]
        public void Event_setAni_SendsTheFishAnimationToTheMaster()
        {
            var ani = new GameObject("ani").AddComponent<Event_setAni>();
            // The child's name, 17, is sent as the fish key along with the animation name and
            // flag.
            new GameObject("17").transform.SetParent(ani.transform);
            Lua("FKBYMaster = { SetFishAni = function(key, name, on) got = key .. name .. tostring(on) end }");
            ani.SetAniBool("swim", true);
            Assert.Equal("17swimtrue", Lua("return got")[0]);
        }

        [Fact]
        public void ForBullet_HitOnAFishGoesToTheGameLuaModule()
        {
            // A GameLua named FKBYMaster must exist for the bullet to reach Lua; the frame lets
            // the components start.
            new GameObject("FKBYMaster").AddComponent<GameLua>();
            var bullet = new GameObject("bullet").AddComponent<ForBullet>();
            bullet.gameObject.AddComponent<Rigidbody2D>();
            var fish = new GameObject("fish") { layer = LayerMask.NameToLayer("Fish2D") }.AddComponent<CircleCollider2D>();
            // The hit passes the bullet's and the fish's names; the fish is on the Fish2D layer.
            Lua("FKBYMaster = { OnTriggerEnter2D = function(b, f) got = b .. f end }");
            Run(0.02f);
            bullet.SendMessage("OnTriggerEnter2D", fish);
            Assert.Equal("bulletfish", Lua("return got")[0]);
        }

        [Fact]
        public void Game_TriggerCollider_FishHitGoesToTheMaster()
        {
            var trigger = new GameObject("net").AddComponent<Game_TriggerCollider>();
            var fish = new GameObject("fish") { layer = LayerMask.NameToLayer("Fish") }.AddComponent<CircleCollider2D>();
            Lua("FKBYMaster = { OnTriggerEnter = function(n, f) got = n .. f end }");
            // The trigger forwards a hit from the Fish layer to FKBYMaster.OnTriggerEnter with
            // both names.
            trigger.SendMessage("OnTriggerEnter2D", fish);
            Assert.Equal("netfish", Lua("return got")[0]);
        }

        [Fact]
        public void WrongArgumentCount_RaisesTheWrapsLuaError()
        {
            // pcall catches the wrap's error, giving false and the message.
            object[] r = Lua("return pcall(ZlibCompress.CompressString, 'a', 'b')");
            Assert.Equal(false, r[0]);
            Assert.Contains("invalid arguments count", (string)r[1]);
        }

        [Fact]
        public void NewWithArguments_IsRefused()
        {
            // Calling New with an argument throws out of DoString as a LuaException.
            var e = Assert.Throws<LuaException>(() => Lua("S1Util.New(1)"));
            Assert.Contains("invalid arguments to method: S1Util.New", e.Message);
        }

        [Fact]
        public void ZlibCompress_RoundTripsEachKindAndEmptyInput()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(new string('x', 10000));
            byte[] packed = ZlibCompress.CompressBytes(data);
            // 10000 repeated bytes shrink below 100, and an empty input comes back empty.
            Assert.True(packed.Length < 100);
            Assert.Equal(data, ZlibCompress.DecompressBytes(packed));
            Assert.Empty(ZlibCompress.DecompressBytes(ZlibCompress.CompressBytes(new byte[0])));
            Assert.Equal(data, ((MemoryStream)ZlibCompress.DecompressStream(ZlibCompress.CompressStream(new MemoryStream(data)))).ToArray());
            Assert.Equal("", ZlibCompress.DecompressString(ZlibCompress.CompressString("")));
            string dir = Path.Combine(Path.GetTempPath(), "zlib-" + System.Guid.NewGuid());
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "a"), data);
            Assert.True(ZlibCompress.CompressFile(Path.Combine(dir, "a"), Path.Combine(dir, "b")));
            Assert.True(ZlibCompress.DecompressFile(Path.Combine(dir, "b"), Path.Combine(dir, "c")));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(dir, "c")));
            // A missing source file gives false instead of an exception.
            Assert.False(ZlibCompress.CompressFile(Path.Combine(dir, "missing"), Path.Combine(dir, "d")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ForSounds_MaximumCountAndMinimumInterval()
        {
            var clip = new AudioClip { samples = 44100 };
            var sounds = MakeSounds(new MySound { name = "coin", clip = clip, max = 2 }, new MySound { name = "boom", clip = clip, minInterval = 0.5f });
            // The per-sound voice record is private, so it is read by reflection as a dictionary
            // of name to list of floats.
            var coins = typeof(ForSounds).GetField("voices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // With max 2, three plays of coin keep two voices; boom, with minInterval 0.5, is
            // refused at 0.3 s and taken at 0.6 s.
            for (int i = 0; i < 3; i++) sounds.Play("coin", 0);
            sounds.Play("boom", 0);
            Run(0.3f);
            sounds.Play("boom", 0);
            var voices = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<float>>)coins.GetValue(sounds);
            Assert.Equal(2, voices["coin"].Count);
            Assert.Single(voices["boom"]);
            Run(0.3f);
            sounds.Play("boom", 0);
            Assert.Equal(2, voices["boom"].Count);
        }

        /// <summary>
        /// Kept inactive while sounds is set, so the list is in place when ForSounds is enabled.
        /// </summary>
        static ForSounds MakeSounds(params MySound[] list)
        {
            var go = new GameObject("sounds");
            go.SetActive(false);
            go.AddComponent<ForSounds>().sounds = list;
            go.SetActive(true);
            return go.GetComponent<ForSounds>();
        }
    }
}
