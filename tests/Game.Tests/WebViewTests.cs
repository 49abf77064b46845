/*
 * Tests drive a web view from C# and from Lua and check what each side records. The constructor
 * starts a Lua script manager, writes a small HTML page to the temp folder and subscribes to
 * Unity's log callback so each logged message lands in a list. Dispose undoes these steps. The
 * first test loads the page, a custom-scheme URL and a missing file, then compares the logged
 * lines. The second test hands a ULuaWebView to Lua, defines a callback table and reads back what
 * the callbacks stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The web view opened from C# (TestWebView) and from Lua (ULuaWebView).</summary>
    public class WebViewTests : EngineTest
    {
        readonly LuaScriptMgr lua = new LuaScriptMgr();
        readonly List<string> log = new List<string>();
        /// <summary>
        /// Kept as a file URI for loading; the constructor turns it back into a local path with
        /// LocalPath to write the file.
        /// </summary>
        readonly string page = new Uri(Path.Combine(Path.GetTempPath(), "webview-test.html")).AbsoluteUri;

        public WebViewTests()
        {
            lua.Start();
            File.WriteAllText(new Uri(page).LocalPath, "<html></html>");
            Application.logMessageReceived += Keep;
        }

        void Keep(string text, string stack, LogType type) { log.Add(text); }

        public override void Dispose()
        {
            // The log event is static, so the handler must be removed or it would keep collecting
            // messages from later tests into this list.
            Application.logMessageReceived -= Keep;
            lua.Destroy();
            base.Dispose();
        }

        [Fact]
        public void TestWebView_LogsTheLoadsAndMessagesOfItsView()
        {
            EngineHost.Build(() => new GameObject("test").AddComponent<TestWebView>());
            // One short frame lets TestWebView run before the object named WebView is looked up.
            Run(0.02f);
            UniWebView view = GameObject.Find("WebView").GetComponent<UniWebView>();
            view.Load(page);
            view.Load("uniwebview://comein?username=guest");
            view.Load(page + ".missing");
            // The first logged line is skipped; the next three come from the page load and the two
            // message lines of the custom-scheme URL.
            Assert.Equal(new[] { "OnLoadComplete:进入", "OnReceivedMessage：comein", "OnReceivedMessage:进入==guest" }, log.Skip(1).Take(3));
            Assert.StartsWith("Something wrong in webview loading: Could not find file", log.Last());
        }

        [Fact]
        public void ULuaWebView_PassesMessagesScriptResultsAndOrientationToLua()
        {
            var web = new GameObject("Web").AddComponent<ULuaWebView>();
            ((LuaFunction)lua.DoString("return function(v) web = v end")[0]).Call(web);
            // The global table is named Web to match the name passed to InitWebView; each callback
            // stores its argument on the table so it can be read back.
            lua.DoString(@"Web = { OnReceivedMessage = function(name, m) Web.message, Web.path = m, m.path end,
  OnEvalJavaScriptFinished = function(name, r) Web.result = r end,
  InsetsForScreenOreitation = function(name, o) Web.orientation = tostring(o) end }
web:InitWebView('Web', 'page') web:SetInsets(1, 2, 3, 4, false) web:Show()
web.m_webView:Load('uniwebview://comein?username=guest') web.m_webView:EvaluatingJavaScript('6 * 7')");
            Assert.Equal(new UniWebViewEdgeInsets(1, 2, 3, 4), web.m_webView.insets);
            object[] got = lua.DoString("return Web.message, Web.path, Web.result, Web.orientation");
            Assert.Equal("guest", ((UniWebViewMessage)got[0]).args["username"]);
            // The script result of 6 * 7 arrives as the string 42, and the orientation is turned
            // into a string by tostring.
            Assert.Equal(new object[] { "comein", "42", "LandScape" }, got.Skip(1));
        }
    }
}
