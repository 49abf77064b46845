// Stand-in for the game's server: its rules for the match, the game-debug requests, the assist
// effects and the fish groups. A match (Global.gameMode MATCH) has two timed stages, the second
// at a new table: the ranks go out now and then, the base points grow on a clock, the first
// stage's end sends the player's rank and the second's the award. Points are the base plus the
// score won at the table, and are carried into the second stage.
using DateTime = System.DateTime;
using Math = System.Math;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public partial class BYServer
{
    /// <summary>The match's stages and clocks in seconds, and the fish sent between fish groups and how many swim in one.</summary>
    public static float matchStage1 = 30f, matchStage2 = 30f, rankEvery = 5f, unitgrowEvery = 20f, unitgrowTip = 5f;
    public static int groupWave = 40, groupSize = 8;
    /// <summary>How long the scene change wave takes to cross the table before the group comes.</summary>
    public const float CutWaveTime = 7f;

    /// <summary>The match, kept across the tables it is played at.</summary>
    public class MatchState : MonoBehaviour
    {
        public int stage;
        public float end, nextRank, nextGrow;
        public bool tipSent;
        public int baseIntegral;
        public Dictionary<int, long> carried = new Dictionary<int, long>();
    }

    /// <summary>Per fish type in a fish-rate test: caught, won, and the share of the shots that hit it.</summary>
    class FishTest
    {
        public int killed;
        public long win;
        public double cost;
    }

    private MatchState matchState;
    private int groupFrom, recordsFrom;
    /// <summary>When the fish group now swimming is through: no boss comes before.</summary>
    private float groupEnd;
    private bool testing;
    private int testSeen;
    private long testCost, testWin, crazyCost, crazyWin;
    private SortedDictionary<int, FishTest> fishTests = new SortedDictionary<int, FishTest>();

    /// <summary>What a message sets off besides its own answer.</summary>
    private void ReceiveMore(string tag, JSONObject body)
    {
        switch (tag)
        {
            case "ready":
                recordsFrom = BYServerRecord.records.Count;
                break;
            case "effects":
                Send("effects", "[" + localUid + "," + string.Join(",", body.list.Select(b => b.ToString()).ToArray()) + "]");
                break;
            case "lockon":
                // A simulated player's lock is its lock on the big fish, while it is at the table.
                if ((int)body[0].n != localUid && playersInfo.ContainsKey((int)body[0].n))
                    Send("effects", "[" + body[0] + ",0,0,0," + body[2] + "]");
                break;
            case "hit":
            case "shoot":
                TestHit(tag == "hit" ? body : null, tag == "shoot" && body[6].list != null ? body : null);
                break;
            case "hit_x":
                for (int i = 0; i < body.Count; i++)
                    TestHit(body[i], null);
                break;
            case "control_info":
                List<string> infos = new List<string>();
                foreach (PlayerInfo player in playersInfo.Values)
                {
                    List<BYServerRecord> mine = BYServerRecord.records.Skip(recordsFrom).Where(r => r.uid == player.nUID).ToList();
                    long cost = mine.Sum(r => r.bet), win = mine.Sum(r => r.win);
                    infos.Add("{\"step\":" + (matchState != null ? matchState.stage : 0) + ",\"level\":" + BYRoomServer.levelType + ",\"bullet_num\":" + mine.Count(r => r.fishType == 0)
                        + ",\"cost_money\":" + cost + ",\"win_money\":" + win + ",\"reward_value\":1,\"real_reward\":" + Number(Rate(win, cost))
                        + ",\"bullet_score\":" + player.nCannonLevel + ",\"bomb_pool\":" + tablePool + ",\"newbee\":0,\"desk_state_bonus\":0,\"control_level_bonus\":0"
                        + ",\"desk_member_bonus\":0,\"begin_bonus\":0,\"newbee_bonus\":0,\"rate_bonus\":0,\"desk_state\":" + playersInfo.Count + "}");
                }
                Send("control_info", "[" + string.Join(",", infos.ToArray()) + "]", "game_debug");
                break;
            case "test_fishrate":
                testing = true;
                testSeen = BYServerRecord.records.Count;
                testCost = testWin = crazyCost = crazyWin = 0;
                fishTests.Clear();
                break;
            case "debugresult":
                StringBuilder fishes = new StringBuilder();
                foreach (KeyValuePair<int, FishTest> fish in fishTests)
                    fishes.Append(fishes.Length > 0 ? "," : "").Append("[" + fish.Key + "," + fish.Value.killed + "," + fish.Value.win + "," + Number(fish.Value.cost) + "]");
                Send("debugresult", "{\"cost_money\":" + testCost + ",\"win_money\":" + testWin + ",\"reward\":1,\"real_reward\":" + Number(Rate(testWin + crazyWin, testCost + crazyCost))
                    + ",\"crazy_win\":" + crazyWin + ",\"crazy_cost\":" + crazyCost + ",\"fishes\":[" + fishes + "]}", "game_debug");
                break;
        }
    }

    private static double Rate(long win, long cost)
    {
        return cost > 0 ? Math.Round(win / (double)cost, 4) : 0;
    }

    /// <summary>In a fish-rate test, a hit [bullet, [fish]] of the local player's shares the shot's cost among the fish it hit.</summary>
    private void TestHit(JSONObject hit, JSONObject npcShot)
    {
        Shot shot = null;
        if (!testing || hit == null && npcShot == null || hit != null && (!shots.TryGetValue((int)hit[0].n, out shot) || shot.player.nUID != localUid)
            || npcShot != null && (int)npcShot[0].n != localUid)
            return;
        JSONObject fishIds = hit != null ? hit[1] : npcShot[6];
        int multiple = hit != null ? shot.multiple : (int)npcShot[5].n;
        for (int i = 0; i < fishIds.Count; i++)
        {
            FishesInfo fish;
            if (mapFishInfo.TryGetValue((int)fishIds[i].n, out fish))
                Tested(fish.nFishType).cost += multiple / (double)fishIds.Count;
        }
    }

    private FishTest Tested(int fishType)
    {
        FishTest test;
        if (!fishTests.TryGetValue(fishType, out test))
            fishTests[fishType] = test = new FishTest();
        return test;
    }

    /// <summary>The timed rules: the fish-rate test's count (in or out of crazy mode), the match, the fish groups.</summary>
    private void More(float now)
    {
        PlayerInfo me;
        playersInfo.TryGetValue(localUid, out me);
        for (; testing && testSeen < BYServerRecord.records.Count; testSeen++)
        {
            BYServerRecord record = BYServerRecord.records[testSeen];
            if (record.uid != localUid)
                continue;
            bool crazy = me != null && me.nCrazyID > 0;
            if (crazy) { crazyCost += record.bet; crazyWin += record.win; }
            else { testCost += record.bet; testWin += record.win; }
            if (record.fishType == 0)
                continue;
            FishTest test = Tested(record.fishType);
            test.killed++;
            test.win += record.win;
        }
        if (Global.gameMode == Global.GameMode.MATCH)
            Match(now);
        if (lastFishId - groupFrom >= groupWave && boss == null && bossComingEnd == 0 && king == null && kingComingEnd == 0 && freezeEnd <= now)
            FishGroup(now);
    }

    /// <summary>A fish group clears the table: the wave crosses it, then the group swims the array's path one fish a second.</summary>
    private void FishGroup(float now)
    {
        CSVReader csv = new CSVReader("Configer/FishPathArray.csv", false);
        int row = Random.Range(0, csv.getRowCount());
        float duration = csv.getFloat(row, 1) + groupSize;
        foreach (int id in mapFishInfo.Keys.Where(id => !sweeps.ContainsKey(id)).ToList())
            mapFishInfo.Remove(id);
        List<string> fishes = new List<string>();
        for (int i = 0; i < groupSize; i++)
        {
            FishesInfo fish = new FishesInfo { nFishID = ++lastFishId, nFishType = fishTypes[Random.Range(0, fishTypes.Count)], fLeaveTime = now + CutWaveTime + duration };
            mapFishInfo[fish.nFishID] = fish;
            fishes.Add("[" + fish.nFishID + "," + fish.nFishType + "]");
        }
        groupFrom = lastFishId;
        groupEnd = now + CutWaveTime + duration;
        for (int i = 0; i < paths.Count; i++)
            paths[i].nextSpawn = now + CutWaveTime + duration;
        Send("fish_group", "[1," + Number(CutWaveTime) + "]");
        Send("newfish", "[[" + string.Join(",", fishes.ToArray()) + "],-1," + csv.getInt(row, 0) + "]");
    }

    private void Match(float now)
    {
        if (matchState == null)
        {
            matchState = FindObjectOfType<MatchState>();
            if (matchState == null || matchState.stage != 2 || matchState.end <= now)
            {
                if (matchState == null)
                {
                    matchState = new GameObject("BYServer match").AddComponent<MatchState>();
                    DontDestroyOnLoad(matchState.gameObject);
                }
                matchState.stage = 1;
                matchState.end = now + matchStage1;
                matchState.baseIntegral = BYRoomServer.minMultiple;
                matchState.carried.Clear();
            }
            matchState.nextRank = now;
            matchState.nextGrow = now + unitgrowEvery;
            matchState.tipSent = false;
            Send("unitgrow_start", "[" + Number(unitgrowEvery) + "," + matchState.baseIntegral + "]");
        }
        if (matchState.stage > 2)
            return;
        if (!matchState.tipSent && matchState.nextGrow - now <= unitgrowTip)
        {
            matchState.tipSent = true;
            Send("unitgrowtip", Mathf.CeilToInt(matchState.nextGrow - now).ToString());
        }
        if (matchState.nextGrow <= now)
        {
            matchState.baseIntegral *= 2;
            matchState.nextGrow = now + unitgrowEvery;
            matchState.tipSent = false;
            Send("unitgrow_start", "[" + Number(unitgrowEvery) + "," + matchState.baseIntegral + "]");
        }
        List<PlayerInfo> ranks = playersInfo.Values.OrderByDescending(Point).ToList();
        int rank = ranks.FindIndex(p => p.nUID == localUid) + 1;
        if (matchState.nextRank <= now)
        {
            matchState.nextRank = now + rankEvery;
            Send("newranks", "{\"ranks\":[" + string.Join(",", ranks.Select(p => "[\"player" + p.nPosition + "\",1," + Point(p) + "," + p.nUID + "]").ToArray()) + "],\"cn\":" + ranks.Count + "}");
        }
        if (matchState.end > now)
            return;
        if (matchState.stage == 1)
        {
            foreach (PlayerInfo player in ranks)
                matchState.carried[player.nUID] = Point(player) - matchState.baseIntegral;
            matchState.stage = 2;
            matchState.end = now + matchStage2;
            Send("waitingstep2", "[" + rank + "," + Number(matchStage2) + "]");
            // The player leaves this table for the second stage's: it sends nothing more.
            socketListener = null;
            return;
        }
        matchState.stage = 3;
        long award = (ranks.Count - rank + 1) * (long)matchState.baseIntegral;
        Send("sendaward", "{\"item\":" + BYRoomServer.dropItem + ",\"reason\":\"match over\",\"award\":\"" + award + "\",\"cn\":" + ranks.Count + ",\"gotticket\":" + (rank == 1 ? "true" : "false")
            + ",\"top10\":[" + string.Join(",", ranks.Take(10).Select(p => "[\"player" + p.nPosition + "\"," + Point(p) + "]").ToArray()) + "],\"rank\":" + rank
            + ",\"datetime\":\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\"}");
    }

    /// <summary>A player's points: the base, the score won at this table, and what the first stage carried.</summary>
    private long Point(PlayerInfo player)
    {
        long carried;
        matchState.carried.TryGetValue(player.nUID, out carried);
        return matchState.baseIntegral + player.nScore - StartScore + carried;
    }
}
