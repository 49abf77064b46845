/*
 * Exercises the game socket layer through Table, a Game subclass that keeps each message's tag and
 * the reason it was cut off. Connect points the shared SocketConnectInfo at a local port and
 * starts the socket. RunUntil alternates engine frames with real sleeps, so the socket's I/O and
 * the frame-driven dispatch both make progress. The tests cover a full BYSocketServer session, a
 * message split across TCP reads, a refused port, and BYMaster's pause countdown ending in a
 * timeout disconnect.
 */
extern alias GameScripts;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SocketManagerTests : EngineTest
    {
        /// <summary>A table as BYMaster is one: sends ready when the socket is up, keeps the tags it hears and why it was cut off.</summary>
        class Table : GameScripts::Game
        {
            public List<string> tags = new List<string>();
            public string lost;

            public override void SocketReady() { SendPackage("{\"type\":\"game\", \"tag\":\"ready\"}"); }
            /// <summary>
            /// Each message is parsed as JSON and only its "tag" string is kept, so tests compare
            /// tags in arrival order.
            /// </summary>
            public override void SocketReceiveMessage(string message) { tags.Add(new JSONObject(message)["tag"].str); }
            public override void SocketDisconnect(string disconnectInfo) { lost = disconnectInfo; }
        }

        /// <summary>Runs frames until done, as real time passes for the sockets, for at most five seconds.</summary>
        internal static void RunUntil(Func<bool> done)
        {
            // The deadline uses wall-clock time, not engine time, so a condition that never holds
            // still ends the loop and leaves the failure to the assertion that follows.
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
            {
                EngineHost.RunFrame(0.02f);
                Thread.Sleep(5);
            }
        }

        static Table Connect(int port)
        {
            SocketConnectInfo.Instance.host = "127.0.0.1";
            SocketConnectInfo.Instance.port = port;
            // Connect reads host and port from the shared SocketConnectInfo.Instance, so each test
            // sets both before adding the table.
            Table table = new GameObject("table").AddComponent<Table>();
            table.StartGameSocket();
            return table;
        }

        [Fact]
        public void SocketManager_PlaysTheServersTableAndHearsItStop()
        {
            BYSocketServer server = BYSocketServer.Listen(new SocketConnectInfo("127.0.0.1:0"), true);
            Table table = Connect(server.port);
            RunUntil(() => table.tags.Contains("newfish"));

            // The first tag the table hears must be "enter", which comes before any fish.
            Assert.Equal("enter", table.tags[0]);
            Assert.Contains("newfish", table.tags);
            // Once the server's object is destroyed, the table must receive a disconnect.
            UnityEngine.Object.Destroy(server.gameObject);
            RunUntil(() => table.lost != null);
            Assert.NotNull(table.lost);
        }

        [Fact]
        public void SocketManager_HandsOnMessagesWholeHoweverTheyAreRead()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            List<string> got = new List<string>();
            Table table = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
            // Swapping in a local list sends this test's tags into got.
            table.tags = got;
            using (TcpClient peer = listener.AcceptTcpClient())
            {
                NetworkStream stream = peer.GetStream();
                // These 10 bytes are an unterminated JSON fragment; after a frame, nothing may be
                // handed on yet.
                stream.Write(Encoding.UTF8.GetBytes("{\"tag\":\"sp"), 0, 10);
                Thread.Sleep(100);
                EngineHost.RunFrame(0.02f);
                Assert.Empty(got);
                // The rest completes "split" and adds a second newline-ended message. Both must
                // come out whole and in order.
                byte[] rest = Encoding.UTF8.GetBytes("lit\"}\n{\"tag\":\"two\"}\n");
                stream.Write(rest, 0, rest.Length);
                RunUntil(() => got.Count == 2);
            }
            listener.Stop();
            Assert.Equal(new[] { "split", "two" }, got);
        }

        [Fact]
        public void SocketManager_ReportsARefusedConnection()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener right after binding leaves the port closed, so the connect is
            // refused: lost gets a reason and no tag arrives.
            listener.Stop();
            Table table = Connect(port);
            RunUntil(() => table.lost != null);
            Assert.NotNull(table.lost);
            Assert.Empty(table.tags);
        }

        [Fact]
        public void BYMaster_PauseCountdownEndsInADisconnect()
        {
            GameObject go = new GameObject("master");
            go.SetActive(false);
            BYMaster master = go.AddComponent<BYMaster>();
            Table table = new GameObject("table").AddComponent<Table>();
            // With the table as the listener, BYMaster's disconnect reaches Table.SocketDisconnect
            // and is recorded in lost.
            SocketManager.Instance.socketListener = table;

            master.State = BYMaster.GameState.Stop;
            // Shortened to the countdown's last second.
            typeof(BYMaster).GetField("countDown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(master, 1);
            RunUntil(() => table.lost != null);

            // The reason must be exactly "Connect time out", and the master must end in TimeOut.
            Assert.Equal("Connect time out", table.lost);
            Assert.Equal(BYMaster.GameState.TimeOut, master.State);
        }
    }
}
