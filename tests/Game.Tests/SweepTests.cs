/*
 * Checks the fish list BYMaster reports back when a caught bomb sweeps. Seven fish with IDs 901 to
 * 907 are spawned on path Solo0, the first of the bomb's type. A catchsweep for 901 is then fed
 * in. Outgoing packages are captured by replacing the private DoSendPackage, and the single
 * catchsweep report's body is read: index 1 holds the bomb and index 2 the swept IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The fish a caught bomb sweeps, per bomb type, as BYMaster reports them to the server.</summary>
    public class SweepTests : TableTest
    {
        [Theory]
        [InlineData(11)]
        [InlineData(10)]
        public void Sweep_AKingTakesItsOwnTypeAndTheBombFourToSixFish(int bomb)
        {
            EnterTable();
            var sent = new List<string>();
            // The delegate is replaced outright, so packages are only recorded and never sent on.
            typeof(BYMaster).GetField("DoSendPackage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(master, (Action<string>)sent.Add);
            var records = new List<JSONObject>();
            foreach (int[] fish in new[] { new[] { 901, bomb }, new[] { 902, 1 }, new[] { 903, 1 }, new[] { 904, 2 }, new[] { 905, 3 }, new[] { 906, 2 }, new[] { 907, 1 } })
                records.Add(new JSONObject("[" + fish[0] + "," + fish[1] + ",0,0,0,1,0,0]"));
            FishPathManager.getPathWithID("Solo0", 6, records, go => { });
            // Three seconds of frames let the spawned fish swim in before the catch.
            Run(3f, 1f / 30f);

            master.SocketReceiveMessage("{\"type\":\"fish\",\"tag\":\"catchsweep\",\"body\":{\"uid\":10000,\"fishid\":[901,400],\"score\":10400,\"fish\":[]}}");
            JSONObject report = new JSONObject(sent.Single(m => m.Contains("\"catchsweep\"")))["body"];
            List<int> swept = report[2].list.Select(f => (int)f.n).ToList();
            Assert.Equal(901, (int)report[1].n);
            Assert.DoesNotContain(901, swept);
            // No ID may be reported twice, and the bomb itself is never among the swept.
            Assert.Equal(swept.Count, swept.Distinct().Count());
            // Bomb 11 must sweep only fish whose info type is "1", at least three of them; bomb 10
            // sweeps four to six.
            if (bomb == 11)
                Assert.True(swept.All(id => FishDefine.getFishInfo(master.FishWithId(id.ToString()).fishId).type == "1") && swept.Count >= 3);
            else
                Assert.InRange(swept.Count, 4, 6);
        }
    }
}
