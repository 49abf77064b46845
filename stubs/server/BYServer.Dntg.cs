// Stand-in for the game's server: the DNTG boss mode of the offline table. The monkey king and the
// bull demon king take turns: one is announced once DntgWave fish have come since the last one left,
// walks its boss paths (Configer/FishPathSolo8.csv) one after another, starts a skill every
// SkillEvery seconds that fits in its path and opens its weak point with it. A hit on the open weak
// point breaks the skill and pays BreakRate times the breaker's cannon level; a skill also ends when a client says its
// time is over. Caught or at the end of its paths, it leaves.
using System.Collections.Generic;
using UnityEngine;

public partial class BYServer
{
    /// <summary>Whether the room plays the DNTG boss mode.</summary>
    public static bool dntg;
    /// <summary>The kings' fish, the fish come before one is announced, its countdown, its clones and forms, and what a break pays (times the cannon level).</summary>
    public const int DashengFish = 50, NiumoFish = 51, DntgWave = 20, DntgComing = 5, Clones = 3, Forms = 3, BreakRate = 10;
    public const float SkillEvery = 8f, SkillTime = 5f, BreakTime = 3f;

    private List<FishPathInfo> kingPaths;
    private Dictionary<int, int> kingPathFish = new Dictionary<int, int>();
    private FishesInfo king;
    private List<FishPathInfo> kingRoute = new List<FishPathInfo>();
    private bool niumo;
    private int kingVisits, kingMark, routeIndex, kingSkill = -1, skillTurn;
    private float kingComingEnd, pathEnd, nextSkill, breakEnd, clonesEnd;
    private List<int> clones = new List<int>();
    private HashSet<int> attackers = new HashSet<int>();

    private void Dntg(float now)
    {
        if (kingPaths == null)
        {
            // The kings walk only their own paths.
            kingPaths = new List<FishPathInfo>();
            CSVReader csv = new CSVReader("Configer/FishPathSolo8.csv", false);
            for (int row = 0; row < csv.getRowCount(); row++)
            {
                kingPaths.Add(new FishPathInfo { id = csv.getInt(row, 0), duration = csv.getFloat(row, 1), nextFishTime = csv.getFloat(row, 3) });
                kingPathFish[csv.getInt(row, 0)] = csv.getInt(row, 2);
                fishTypes.Remove(csv.getInt(row, 2));
            }
        }
        if (!dntg)
            return;
        if (king == null && kingComingEnd == 0 && lastFishId - kingMark >= DntgWave && groupEnd <= now)
        {
            niumo = kingVisits % 2 == 1;
            kingRoute = kingPaths.FindAll(p => kingPathFish[p.id] == (niumo ? NiumoFish : DashengFish));
            kingComingEnd = now + DntgComing;
            Send(King("dasheng_coming"), DntgComing.ToString());
        }
        if (kingComingEnd > 0 && kingComingEnd <= now)
        {
            kingComingEnd = 0;
            float stay = 0;
            foreach (FishPathInfo path in kingRoute)
                stay += path.nextFishTime;
            king = new FishesInfo { nFishID = ++lastFishId, nFishType = kingPathFish[kingRoute[0].id], fLeaveTime = now + stay };
            mapFishInfo[king.nFishID] = king;
            skillTurn = 0;
            nextSkill = now + 1;
            Send(King("dasheng"), "[0," + king.nFishID + "," + (int)now + ",[" + string.Join(",", kingRoute.ConvertAll(p => p.id.ToString()).ToArray()) + "]," + (int)stay + ",0]");
            KingPath(now, 0);
        }
        if (king == null)
            return;
        if (clones.Count > 0 && clonesEnd <= now)
            ClonesOver();
        if (!mapFishInfo.ContainsKey(king.nFishID))
        {
            // Caught, or its time is up: its skill ends first.
            ClonesOver();
            if (kingSkill > 0)
                Send(King("skill_over"), kingSkill.ToString());
            kingSkill = -1;
            king = null;
            kingMark = lastFishId;
            kingVisits++;
            Send(King("dasheng_leave"), "0");
            return;
        }
        if (pathEnd <= now && routeIndex + 1 < kingRoute.Count)
            KingPath(now, routeIndex + 1);
        if (kingSkill < 0 && nextSkill <= now && pathEnd - now > SkillTime + 1)
            KingSkill(now);
    }

    private void KingPath(float now, int index)
    {
        routeIndex = index;
        pathEnd = now + kingRoute[index].nextFishTime;
        Send(King("skill_path"), "[" + kingRoute[index].id + "," + king.nFishID + "]");
    }

    /// <summary>
    /// The next skill in turn: the monkey king's clones, the 72 changes, or the stop, reset and slow
    /// that strike the seated players who hit the king since the last skill (all of them if none did).
    /// </summary>
    private void KingSkill(float now)
    {
        int[] skills = niumo ? new[] { 1, 2, 3, 4 } : new[] { 0, 1, 2, 3, 4 };
        kingSkill = skills[skillTurn++ % skills.Length];
        nextSkill = now + SkillEvery;
        if (kingSkill == 0)
        {
            for (int i = 0; i < Clones; i++)
                clones.Add(++lastFishId);
            clonesEnd = now + SkillTime;
            Send("dasheng_fenshen", "[[" + string.Join(",", clones.ConvertAll(id => id.ToString()).ToArray()) + "]," + SkillTime + "]");
            return;
        }
        if (kingSkill == 1)
        {
            Send(King("dasheng_bianxing"), "[" + (skillTurn % Forms + 1) + "," + SkillTime + "]");
        }
        else
        {
            List<string> uids = new List<string>();
            foreach (PlayerInfo player in playersInfo.Values)
            {
                if (attackers.Contains(player.nUID))
                    uids.Add(player.nUID.ToString());
            }
            if (uids.Count == 0)
            {
                foreach (PlayerInfo player in playersInfo.Values)
                    uids.Add(player.nUID.ToString());
            }
            Send(King(new[] { "dasheng_stop", "dasheng_reset", "dasheng_slow" }[kingSkill - 2]), "[" + SkillTime + ",[" + string.Join(",", uids.ToArray()) + "]]");
        }
        attackers.Clear();
        breakEnd = now + BreakTime;
        Send(King("open_baodian"), "1");
    }

    private void ClonesOver()
    {
        foreach (int id in clones)
            Send("fenshen_over", id.ToString());
        clones.Clear();
        if (kingSkill == 0)
            kingSkill = -1;
    }

    /// <summary>A shot's hit on the king: a miss is its shoot, a catch its reward (it leaves in the next Update).</summary>
    private bool DntgCatch(PlayerInfo player, int multiple, FishesInfo fish, int rate)
    {
        if (king == null || fish != king)
            return false;
        attackers.Add(player.nUID);
        if (Random.value * rate >= 1)
        {
            Send(King("dasheng_shoot"), "[" + player.nUID + "," + fish.nFishID + "]");
            return true;
        }
        player.nScore += rate * multiple;
        BYServerRecord.Caught(this, player.nUID, fish.nFishType, rate * multiple);
        mapFishInfo.Remove(fish.nFishID);
        Send(King("dasheng_reward"), "[" + player.nUID + "," + fish.nFishID + "," + rate * multiple + "," + fish.nFishType + "]");
        return true;
    }

    /// <summary>What a client tells of the king: a skill's time is over ([id]), or a bullet of a player hit the weak point ([uid, bullet id]).</summary>
    private void Dntg(string tag, JSONObject body)
    {
        if (tag == "skill_over" && king != null && (int)body.n == kingSkill && kingSkill > 0)
        {
            kingSkill = -1;
            Send(King("skill_over"), body.ToString());
        }
        if (tag != "is_break")
            return;
        PlayerInfo player;
        if (king == null || breakEnd <= Time.time || kingSkill <= 0 || !playersInfo.TryGetValue(int.Parse(body[0].str), out player))
        {
            Send("break_error", body.ToString());
            return;
        }
        breakEnd = 0;
        kingSkill = -1;
        player.nScore += BreakRate * player.nCannonLevel;
        Send(King("is_break"), "1");
        Send("explode", "{\"uid\":" + player.nUID + ",\"score\":" + player.nScore + ",\"fish\":[null]}");
    }

    /// <summary>The tag for the king at the table: the bull demon king's are named after it.</summary>
    private string King(string tag)
    {
        if (!niumo)
            return tag;
        return tag.StartsWith("dasheng") ? "niumo" + tag.Substring(7) : "niumo_" + tag;
    }
}
