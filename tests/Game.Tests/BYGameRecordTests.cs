/*
 * Tests BYGameRecord, the record panel, against data fed straight into BYServerRecord. BuildRecord
 * wires the panel by hand: three tabs with labels, a breakeven label outside the panel and eight
 * room toggles. The tests click through it with UICamera and read the text each tab shows for the
 * room selected. The room comes from SocketConnectInfo's roomId when the panel opens.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BYGameRecordTests : EngineTest
    {
        /// <summary>
        /// Makes a named child holding a UILabel and the tab component, so each tab's label can be
        /// taken from the same object.
        /// </summary>
        static T Tab<T>(GameObject content, string name) where T : MonoBehaviour
        {
            var go = new GameObject(name);
            go.transform.parent = content.transform;
            go.AddComponent<UILabel>();
            return go.AddComponent<T>();
        }

        static BYGameRecord BuildRecord()
        {
            var record = new GameObject("GameRecord").AddComponent<BYGameRecord>();
            record.btnShowRecord = new GameObject("btnShowRecord").AddComponent<UIButton>();
            record.content = new GameObject("content");
            record.revenueRecord = Tab<RevenueRecord>(record.content, "revenue");
            record.fishRecord = Tab<FishRecord>(record.content, "fish");
            record.deskRecord = Tab<DeskRecord>(record.content, "desk");
            record.revenueRecord.label = record.revenueRecord.GetComponent<UILabel>();
            record.fishRecord.label = record.fishRecord.GetComponent<UILabel>();
            record.deskRecord.label = record.deskRecord.GetComponent<UILabel>();
            // Only the revenue tab starts active.
            record.fishRecord.gameObject.SetActive(false);
            record.deskRecord.gameObject.SetActive(false);
            record.playerBreakeven = Tab<PlayerBreakeven>(new GameObject("breakeven"), "players");
            record.playerBreakeven.label = record.playerBreakeven.GetComponent<UILabel>();
            // Each suffix names a public togRoom field filled by reflection; all eight toggles
            // share group 1, and togRoom_1 starts on, which the second test reads as room -1.
            string[] rooms = { "_1", "100000", "10000", "1000", "100", "10", "1", "0" };
            foreach (string room in rooms)
            {
                var toggle = new GameObject("togRoom" + room).AddComponent<UIToggle>();
                toggle.group = 1;
                typeof(BYGameRecord).GetField("togRoom" + room).SetValue(record, toggle);
            }
            record.togRoom_1.value = true;
            return record;
        }

        [Fact]
        public void Records_ShowPerRoomWhatTheServerRecorded()
        {
            BYServerRecord.Clear();
            FishDefine.load();
            var desk1 = new GameObject("server1").AddComponent<BYServer>();
            var desk2 = new GameObject("server2").AddComponent<BYServer>();
            SocketConnectInfo.Instance.roomId = "10";
            BYServerRecord.Shot(desk1, 10000, 10);
            BYServerRecord.Shot(desk1, 10000, 10);
            BYServerRecord.Caught(desk1, 10000, 11, 400);
            SocketConnectInfo.Instance.roomId = "100";
            BYServerRecord.Shot(desk2, 10001, 100);
            SocketConnectInfo.Instance.roomId = "10";
            BYGameRecord record = BuildRecord();
            Run(0.05f);
            Assert.Same(desk1, record.byServer);
            Assert.Equal("10000: 380\n10001: -100", record.playerBreakeven.label.text);

            UICamera.Click(record.btnShowRecord.gameObject);
            Assert.True(record.content.activeSelf && !record.playerBreakeven.gameObject.activeSelf);
            Assert.Equal(10, record.currentRoomId);
            // Revenue is bet minus won: 20 − 400 = −380 for room 10; with all rooms, the third
            // shot adds 100, so 120 − 400 = −280.
            Assert.Equal("Shots 2\nBet 20\nWon 400\nRevenue -380", record.revenueRecord.label.text);
            UICamera.Click(record.togRoom_1.gameObject);
            Assert.Equal("Shots 3\nBet 120\nWon 400\nRevenue -280", record.revenueRecord.label.text);
            record.revenueRecord.gameObject.SetActive(false);
            record.fishRecord.gameObject.SetActive(true);
            // The fish tab shows the one catch of type 11 by name.
            Assert.Equal("huangyuwang x1 paid 400", record.fishRecord.label.text);
            record.fishRecord.gameObject.SetActive(false);
            record.deskRecord.gameObject.SetActive(true);
            UICamera.Click(record.togRoom100.gameObject);
            Assert.Equal("Desk 2: players 1, bet 100, won 0", record.deskRecord.label.text);

            UICamera.Click(record.btnShowRecord.gameObject);
            Run(0.05f);
            Assert.True(!record.content.activeSelf && record.playerBreakeven.gameObject.activeSelf);
            // Closed again, the breakeven label lists only 10001, the player of room 100, which
            // was the room toggled last.
            Assert.Equal("10001: -100", record.playerBreakeven.label.text);
        }

        [Fact]
        public void Records_OpenOnTheTogglesOfTheRoomEntered()
        {
            BYGameRecord record = BuildRecord();
            Run(0.05f);
            // Each numeric room id selects the matching room; a string that is not a number falls
            // to room 0.
            string[] entered = { "100000", "10000", "1000", "100", "10", "1", "0", "not a number" };
            int[] shown = { 100000, 10000, 1000, 100, 10, 1, 0, 0 };
            for (int i = 0; i < entered.Length; i++)
            {
                SocketConnectInfo.Instance.roomId = entered[i];
                UICamera.Click(record.btnShowRecord.gameObject);
                Assert.Equal(shown[i], record.currentRoomId);
                UICamera.Click(record.btnShowRecord.gameObject);
                // Closing the panel and turning the all-rooms toggle back on returns currentRoomId
                // to -1 before the next id.
                record.togRoom_1.value = true;
                Assert.Equal(-1, record.currentRoomId);
            }
        }
    }
}
