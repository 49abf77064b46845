/*
 * Drives a Lua script through LuaScriptMgr: it feeds the microphone a 440 Hz sine and puts a
 * recorder and a web view into Lua globals, then runs frames of 1/30 s through EngineHost. It
 * checks that the clip rebuilt from the compressed data gives the same samples as the recorded
 * clip, and it then lets a second recording run past AudioRecord.MaxTime. The web view is used
 * from Lua first, and then replaced by one that TestWebView makes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Part of --lua: a Lua script records a tone that the host gives the microphone, ends it,
    /// compresses it and rebuilds the clip; a recording left running reaches the script at the
    /// maximum time. Then it opens a web view on a page on this machine, and TestWebView does so from C#.
    /// </summary>
    static class VoiceWebDemo
    {
        /// <summary>
        /// The Lua callbacks print what they receive, and Rec.EndRecordingMaxTime ends the
        /// recording through the global rec.
        /// </summary>
        const string Script = @"
Rec = {}
function Rec.EndRecordingMaxTime() print('lua got EndRecordingMaxTime; EndRecording gives', rec:EndRecording()) end
Web = {}
function Web.OnLoadComplete(name, ok, err) print('lua got OnLoadComplete', name, ok, err) end
function Web.OnReceivedMessage(name, message) print('lua got OnReceivedMessage', name, message.path, message.rawMessage) end
function Web.InsetsForScreenOreitation(name, orientation) print('lua got InsetsForScreenOreitation', name, orientation) end
function Web.OnEvalJavaScriptFinished(name, result) print('lua got OnEvalJavaScriptFinished', name, '[' .. result .. ']') end";

        public static void Run(LuaScriptMgr lua)
        {
            // The microphone input is 0.5 * sin(2π * 440 * t), a tone of half amplitude for any
            // time t in seconds.
            Microphone.input = t => 0.5f * Mathf.Sin(2 * Mathf.PI * 440 * t);
            // DoString returns an array of results. Element 0 is a Lua function that stores any
            // value under a global name.
            var set = (LuaInterface.LuaFunction)lua.DoString("return function(k, v) _G[k] = v end")[0];
            EngineHost.Build(() =>
            {
                set.Call("rec", new GameObject("Rec").AddComponent<BaseAudioRecordLua>());
                set.Call("web", new GameObject("Web").AddComponent<ULuaWebView>());
            });
            // MaxTime is 5 s and the first run lasts only 3.2 s, so this recording is ended by
            // hand below.
            lua.DoString(Script + "\nAudioRecord.MaxTime = 5 rec:StartRecording()");
            EngineHost.RunFor(3.2f, 1f / 30f);
            var clip = (AudioClip)lua.DoString(@"print('lua: volume', rec.Volume) local seconds = rec:EndRecording()
return AudioRecord.GetAudioClipZlib('voice', AudioRecord.SamplingRate, seconds, AudioRecord.RecordDataZlib())")[0];
            // Both arrays are sized to the rebuilt clip. SequenceEqual is true only if every
            // sample read back matches.
            float[] recorded = new float[clip.samples], rebuilt = new float[clip.samples];
            AudioRecord.clip.GetData(recorded, 0);
            clip.GetData(rebuilt, 0);
            Console.WriteLine("recorded {0} s into {1} bytes, compressed to {2}; rebuilt clip {3} samples, {4} s; samples match: {5}",
                AudioRecord.audioLength, AudioRecord.recordData.Length, AudioRecord.recordDataZlib.Length, clip.samples, clip.length, recorded.SequenceEqual(rebuilt));
            lua.DoString("rec:StartRecording()");
            // Running for 5.1 s passes MaxTime 5, so the Lua callback ends this recording.
            EngineHost.RunFor(5.1f, 1f / 30f);

            string page = Path.Combine(Path.GetTempPath(), "webview-page.html");
            File.WriteAllText(page, "<html><body><a href=\"uniwebview://comein?username=guest\">come in</a></body></html>");
            set.Call("page", new Uri(page).AbsoluteUri);
            lua.DoString(@"web:InitWebView('Web', page) web:Load() web:Show()
web.m_webView:Load('uniwebview://comein?username=guest') web.m_webView:EvaluatingJavaScript('document.title')
web.m_webView:EvaluatingJavaScript('[1, 2, 3].map(function (n) { return n * n }).join()')
web:SetUrl(page .. '.missing') web:Load()");

            // Object.Destroy takes effect after the frame, so the frame below is run before
            // TestWebView makes its own WebView, which GameObject.Find then returns.
            UnityEngine.Object.Destroy(GameObject.Find("WebView"));
            EngineHost.RunFrame(1f / 30f);
            EngineHost.Build(() => new GameObject("TestWebView").AddComponent<TestWebView>());
            EngineHost.RunFrame(1f / 30f);
            UniWebView view = GameObject.Find("WebView").GetComponent<UniWebView>();
            view.Load(new Uri(page).AbsoluteUri);
            view.Load("uniwebview://comein?username=guest");
            view.Load(new Uri(page).AbsoluteUri + ".missing");
            view.EvaluatingJavaScript("'进入' + ' ' + (6 * 7)");
        }
    }
}
