/*
 * Runs BYClient against the BYServer on its own GameObject, through a relay that records every
 * server message as JSON and forwards those its filter passes. The first test lets a full table
 * play for 5 s and then rebuilds each player's score from the recorded shoot, explode and sweep
 * messages. The theory stages one bomb fish among chosen others and checks which fish a hit on it
 * sweeps and the score it reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BYClientTests : EngineTest
    {
        /// <summary>The line between server and client: keeps what the server sends and passes on what it lets through.</summary>
        class Relay : SocketListener
        {
            public SocketListener to;
            /// <summary>
            /// Passes every tag by default; a test can replace it to keep messages from the client
            /// while they are still recorded.
            /// </summary>
            public Func<string, bool> pass = tag => true;
            public List<JSONObject> got = new List<JSONObject>();

            public void SocketReceiveMessage(string message)
            {
                JSONObject obj = new JSONObject(message);
                // Kept before the filter runs, so Bodies also returns messages the client never
                // received.
                got.Add(obj);
                if (pass(obj["tag"].str)) to.SocketReceiveMessage(message);
            }

            public List<JSONObject> Bodies(string tag) { return got.Where(m => m["tag"].str == tag).Select(m => m["body"]).ToList(); }
            public void SocketDisconnect(string disconnectInfo) { }
            public void OnSocketDisconnect(string message) { }
            public void OnSocketManagerDisconnect(string errMsg) { }
            public void OnSocketManagerTimeOut(string errMsg) { }
        }

        /// <summary>
        /// Runs one frame, then makes the relay the listener of the BYServer on the client's
        /// GameObject, with the client as its onward target.
        /// </summary>
        static Relay Connect(BYClient client)
        {
            Run(0.02f);
            var relay = new Relay { to = client };
            client.GetComponent<BYServer>().socketListener = relay;
            return relay;
        }

        [Fact]
        public void BYClient_SeatsFortyPlayersWhoFireAndWhoseCatchesAddUp()
        {
            var client = new GameObject("client").AddComponent<BYClient>();
            Relay relay = Connect(client);
            Run(5f);

            BYServer server = client.GetComponent<BYServer>();
            Assert.Equal(40, server.playersInfo.Count);
            Assert.Equal(40, relay.Bodies("enter")[0]["memberinfos"].Count);
            Assert.True(relay.Bodies("shoot").Count >= 40 * 9);
            Assert.Contains(relay.Bodies("explode"), b => !b["fish"][0].IsNull);
            foreach (BYServer.PlayerInfo player in server.playersInfo.Values)
            {
                long score = BYServer.StartScore;
                // A shoot body has the shooter's uid at index 1 and the amount taken at index 6;
                // each caught fish in explode, catchsweep and catchsweepresult adds its index-1
                // value.
                score -= relay.Bodies("shoot").Where(b => (int)b[1].n == player.nUID).Sum(b => (long)b[6].n);
                score += relay.Bodies("explode").Where(b => (int)b["uid"].n == player.nUID && !b["fish"][0].IsNull)
                    .Sum(b => b["fish"].list.Sum(f => (long)f[1].n));
                score += relay.Bodies("catchsweep").Where(b => (int)b["uid"].n == player.nUID).Sum(b => (long)b["fishid"][1].n);
                // Sweep results name the player at index 0 and list fish at index 2, and are
                // skipped when the first fish entry is null.
                score += relay.Bodies("catchsweepresult").Where(b => (int)b[0].n == player.nUID && !b[2][0].IsNull)
                    .Sum(b => b[2].list.Sum(f => (long)f[1].n));
                Assert.Equal(score, player.nScore);
            }
        }

        // A king sweeps the fish of its pair, 49 all others, 31 up to 20 random ones, an unknown bomb none.
        [Theory]
        [InlineData(40, new[] { 2, 2, 1 }, new[] { 101, 102 })]
        [InlineData(49, new[] { 1, 2 }, new[] { 101, 102 })]
        [InlineData(31, new[] { 1, 1, 2, 2 }, new[] { 101, 102, 103, 104 })]
        [InlineData(50, new[] { 1 }, null)]
        public void BYClient_SweepsTheFishItsBombTypeKills(int bomb, int[] others, int[] swept)
        {
            WriteData("Configer/FishPathSolo0.csv", "id,duration,speed,nextFishTime,points\n");
            WriteData("Configer/FishSetting.csv", "id,name,prefab,type,kind,detailedKind,rate\n1,a,F1,1,0,WeiXingYu,2\n"
                + "2,b,F2,2,0,XiaoXingYu,5\n31,c,F31,31,3,ZhaDan,1\n40,d,F40,2,3,YuWang,1\n49,e,F49,49,3,ZhaDan,1\n50,f,F50,50,3,ZhaDan,1\n");
            var client = new GameObject("client").AddComponent<BYClient>();
            Relay relay = Connect(client);
            // Shoot replies are still recorded, so the bullet id can be read from them below.
            relay.pass = tag => tag != "shoot";
            Run(0.02f);
            // With the client disabled once connected, the test sends the shot and the hit itself.
            client.enabled = false;
            BYServer server = client.GetComponent<BYServer>();
            // Fish 100 is the bomb; for bomb 40 with others {2, 2, 1}, fish 101 and 102 are type 2
            // and 103 is type 1, so only 101 and 102 share type 2 with row 40 of the settings.
            server.mapFishInfo[100] = new BYServer.FishesInfo { nFishID = 100, nFishType = bomb, fLeaveTime = 100 };
            for (int i = 0; i < others.Length; i++)
                server.mapFishInfo[101 + i] = new BYServer.FishesInfo { nFishID = 101 + i, nFishType = others[i], fLeaveTime = 100 };

            server.SendMessage("{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[10001,1,0,0,0,10,0,0]}");
            Run(0.02f);
            // The server's shoot reply carries the bullet id at index 0, which the hit then names
            // together with target fish 100.
            int bullet = (int)relay.Bodies("shoot").Single()[0].n;
            server.SendMessage("{\"type\":\"fish\", \"tag\":\"hit\", \"body\":[" + bullet + ",[100]]}");
            Run(0.06f);

            JSONObject result = relay.Bodies("catchsweepresult").SingleOrDefault();
            if (swept == null)
            {
                Assert.Null(result);
                return;
            }
            // Swept ids are entry 0 of each fish in result[2], sorted to match; the bomb itself
            // must be gone from the map and result[3] must equal the shooter's score.
            Assert.Equal(swept, result[2].list.Select(f => (int)f[0].n).OrderBy(id => id));
            Assert.DoesNotContain(100, server.mapFishInfo.Keys);
            Assert.Equal(server.playersInfo[10001].nScore, (long)result[3].n);
        }
    }
}
