/*
 * Checks that a MsgServer, once the shared message socket manager is pointed at a local lobby
 * server, connects and writes each message it receives to the Unity log. The test captures log
 * lines, broadcasts one notice and polls until that exact text is logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MsgServerTests : EngineTest
    {
        [Fact]
        public void MsgServer_LogsTheLobbysMessages()
        {
            // Port 0 lets the OS pick a free port, and lobby.port reports the one that was bound.
            BYSocketServer lobby = BYSocketServer.Listen(new SocketConnectInfo("127.0.0.1:0"), false);
            MsgSocketManager.MsgInstance.info.port = lobby.port;
            new GameObject("LobbyMsgReceiver").AddComponent<MsgServer>();
            // Startup turns the log off.
            Altelix.Debuger.Debuger.enableLog = true;
            List<string> log = new List<string>();
            Application.LogCallback keep = (text, stack, type) => log.Add(text);
            Application.logMessageReceived += keep;

            // Both sides must be ready before the broadcast: the server must count the client, and
            // the listener must be set to hear it.
            SocketManagerTests.RunUntil(() => lobby.clients == 1 && MsgSocketManager.MsgInstance.socketListener != null);
            string notice = "{\"type\":\"lobby\", \"tag\":\"notice\", \"body\":\"welcome\"}";
            lobby.Broadcast(notice);
            SocketManagerTests.RunUntil(() => log.Contains(notice));
            Application.logMessageReceived -= keep;

            Assert.Contains(notice, log);
        }
    }
}
