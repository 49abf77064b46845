/*
 * Checks that WindowsProcess relays messages through a process host to a socket server. Both
 * listen on port 0 so free ports are picked and read back through port; the host forwards to the
 * server. The bridge is pointed at the host, sends a ready package and records each reply's tag.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WindowsProcessTests : EngineTest
    {
        [Fact]
        public void WindowsProcess_RelaysTheTableThroughTheHostProcess()
        {
            BYSocketServer server = BYSocketServer.Listen(new SocketConnectInfo("127.0.0.1:0"), true);
            BYProcessHost host = BYProcessHost.Listen(new SocketConnectInfo("127.0.0.1:0"), new SocketConnectInfo("127.0.0.1:" + server.port));
            WindowsProcess bridge = new GameObject("bridge").AddComponent<WindowsProcess>();
            bridge.host.port = host.port;
            List<string> tags = new List<string>();
            bridge.init();
            bridge.messageListener = message => tags.Add(new JSONObject(message)["tag"].str);

            bridge.SendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
            // Keeps running until the newfish tag arrives, since replies come back asynchronously.
            SocketManagerTests.RunUntil(() => tags.Contains("newfish"));

            Assert.Equal(ZentezaUser.Instance.uid, bridge.uid);
            Assert.Equal("enter", tags[0]);
            Assert.Contains("newfish", tags);
        }
    }
}
