using System;
using DG.Tweening;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// --lua: starts Lua as Startup does with isLua on, runs a few lines of Lua of its own that call
    /// each bound class through its wrap (and read an unwrapped object's properties) and print what
    /// comes back, and lets the game's calls into Lua (a fish animation event, a bullet hit, a net
    /// trigger) reach a Lua module of its own.
    /// </summary>
    static class LuaDemo
    {
        /// <summary>
        /// The script reads the Lua globals tween, bullet and fish, so it must run after the
        /// function that sets them. It also defines the FKBYMaster handlers that the calls at the
        /// end of Run reach.
        /// </summary>
        const string Script = @"
FKBYMaster = {}
function FKBYMaster.SetFishAni(key, name, on) print('lua got SetFishAni', key, name, on) end
function FKBYMaster.OnTriggerEnter2D(bullet, fish) print('lua got OnTriggerEnter2D', bullet, fish) end
function FKBYMaster.OnTriggerEnter(net, fish) print('lua got OnTriggerEnter', net, fish) end
print('zlib:', ZlibCompress.DecompressString(ZlibCompress.CompressString('进入 a string compressed and back')))
ForSounds.instance:Play('coin', 0)
MtaService.TrackCustomKVEvent('catch', 'fish 17')
local clip = CurveClip.New() clip.startTime = 1 clip.length = 2 clip:Init()
print('cutscene clip value at 2s:', clip:GetValue(2))
tween.endValue = {r = 0, g = 0, b = 1}
print('colour tween now to', tween.endValue.r, tween.endValue.g, tween.endValue.b)
local cs = Cutscene.Find('intro') local curve = cs:AddCurveClip(0) curve.length = 0.5 curve:Init()
curve.callback = function(v) cutsceneValue = v end cs:Play()
ForAudioMixer.instance:Play('bgm')
print('mixer bgm playing:', ForAudioMixer.instance:FindAudioSource('bgm').isPlaying)
bullet.speed = 2.5 bullet.target = fish
print('bullet speed', bullet.speed, 'target', bullet.target) bullet:TargetMiss() print('target after TargetMiss:', bullet.target)
S1Util.OnS('s1 进入')";

        public static void Run()
        {
            // Lua is switched on before the manager is made and started.
            Global.useLua = true;
            LuaScriptMgr lua = new LuaScriptMgr();
            lua.Start();
            var material = new Material();
            ForSounds sounds = null;
            Event_setAni ani = null;
            ForBullet bullet = null;
            Game_TriggerCollider net = null;
            CircleCollider2D fish = null, fish2D = null;
            EngineHost.Build(() =>
            {
                // Named FKBYMaster, like the Lua table the script defines.
                new GameObject("FKBYMaster").AddComponent<GameLua>();
                sounds = new GameObject("sounds").AddComponent<ForSounds>();
                sounds.sounds = new[] { new MySound { name = "coin", clip = new AudioClip { name = "coin", samples = 44100 }, volume = 0.8f, loop = true } };
                ani = new GameObject("fishAni").AddComponent<Event_setAni>();
                new GameObject("17").transform.SetParent(ani.transform);
                bullet = new GameObject("bullet").AddComponent<ForBullet>();
                bullet.gameObject.AddComponent<Rigidbody2D>();
                net = new GameObject("net").AddComponent<Game_TriggerCollider>();
                // fish2D is on layer Fish2D and fish on layer Fish. The bullet is handed fish2D
                // and the net is handed fish.
                fish2D = new GameObject("fish17") { layer = LayerMask.NameToLayer("Fish2D") }.AddComponent<CircleCollider2D>();
                fish = new GameObject("fish18") { layer = LayerMask.NameToLayer("Fish") }.AddComponent<CircleCollider2D>();
                new GameObject("cutscene").AddComponent<Cutscene>().cutsceneName = "intro";
                var bgm = new GameObject("bgm").AddComponent<AudioSource>();
                bgm.clip = new AudioClip { name = "bgm", samples = 44100 };
                bgm.transform.SetParent(new GameObject("mixer").transform);
                bgm.transform.parent.gameObject.AddComponent<ForAudioMixer>();
            });
            // One frame runs before any Lua, so the new components have had a frame before Lua
            // reaches them through their instances. The first value DoString returns is the Lua
            // setter, and calling it sets the globals. The Lua fish is fish2D's GameObject, not
            // the fish collider.
            EngineHost.RunFrame(1f / 30f);
            ((LuaInterface.LuaFunction)lua.DoString("return function(t, b, f) tween, bullet, fish = t, b, f end")[0]).Call(material.DOColor(Color.red, 0.5f), bullet, fish2D.gameObject);
            lua.DoString(Script);
            Console.WriteLine("sound coin playing: " + sounds.sounds[0].source.isPlaying);
            lua.DoString("ForSounds.instance:Stop('coin', 0)");
            Console.WriteLine("sound coin playing after Stop: " + sounds.sounds[0].source.isPlaying);
            Console.WriteLine("analytics recorded: " + string.Join("; ", MtaService.reported));
            // Twenty frames of 1/30 s make about 0.67 s, which is past both the 0.5 s colour tween
            // and the 0.5 s curve clip.
            for (int i = 0; i < 20; i++) EngineHost.RunFrame(1f / 30f);
            Console.WriteLine("tweened colour: " + material.color);
            lua.DoString("print('cutscene clip value', cutsceneValue, 'finished', Cutscene.Find('intro').isFinish)");
            Console.WriteLine("S1Util given: " + string.Join("; ", S1Util.given));
            // These calls reach Lua handlers only because the script has already defined them.
            ani.SetAniBool("swim", true);
            bullet.SendMessage("OnTriggerEnter2D", fish2D);
            net.SendMessage("OnTriggerEnter2D", fish);
            VoiceWebDemo.Run(lua);
            // Destroyed last, after VoiceWebDemo has used the same manager.
            lua.Destroy();
        }
    }
}
