// Stand-in for the game's server: the offline table. It queues what the client sends through
// SendMessage and answers in Update through socketListener: it seats the players, sends fish along
// the shipped paths, echoes shots, decides catches from the fish's rate and keeps every score.
// Its special events follow rules of their own: a boss after a number of fish, a freeze when the
// ice fish is caught, pools fed by the shots, a task on a fish type on the table, a bulletin for a
// big catch, an item drop now and then.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public partial class BYServer : MonoBehaviour
{
    public const int NeedEnergy = 20;
    public const float CrazyTime = 10f;
    public const float BulletTimeOut = 10f;
    public const long StartScore = 10000;
    public const double StartMoney = 10000;
    /// <summary>The ice fish, how long its freeze holds the table, and the catch (times the multiple) that makes a bulletin.</summary>
    public const int IceFish = 43;
    public const float IceTime = 8f;
    public const int BulletinRate = 30;

    public class CrazyInfo
    {
        public int nowEnergy;
        public int needEnergy = NeedEnergy;
    }

    public class PlayerInfo
    {
        public int nUID;
        public int nPosition;
        public int nCannonType;
        public int nCannonLevel;
        public long nScore = StartScore;
        public double fMoney = StartMoney;
        public int nCrazyID;
        public float fCrazyEnd;
        /// <summary>When a simulated player leaves the table.</summary>
        public float fLeaveTime = float.MaxValue;
        private Dictionary<int, CrazyInfo> crazyInfos = new Dictionary<int, CrazyInfo>();

        /// <summary>The rage energy gathered with one weapon.</summary>
        public CrazyInfo getCrazyInfo(int weaponId)
        {
            CrazyInfo info;
            if (!crazyInfos.TryGetValue(weaponId, out info))
            {
                info = new CrazyInfo();
                crazyInfos[weaponId] = info;
            }
            return info;
        }
    }

    public class FishesInfo
    {
        public int nFishID;
        public int nFishType;
        public float fLeaveTime;
    }

    class Shot
    {
        public PlayerInfo player;
        public int multiple;
        public float time;
    }

    class FishPathInfo
    {
        public int id;
        public float duration;
        public float nextFishTime;
        public float nextSpawn;
    }

    /// <summary>Fish kings (fish ids) and, at the same index, the fish id each one sweeps.</summary>
    public static int[] _fish_king = new int[0];
    public static int[] _fish_king_pair = new int[0];

    public SocketListener socketListener;
    /// <summary>The uid of the player who sends ready, the signed-in one; the others get the uids after it.</summary>
    public int localUid = 10000;
    /// <summary>Players at the table, the local one included.</summary>
    public int playerCount = 4;
    public Dictionary<int, PlayerInfo> playersInfo = new Dictionary<int, PlayerInfo>();
    public Dictionary<int, FishesInfo> mapFishInfo = new Dictionary<int, FishesInfo>();

    private List<string> inbox = new List<string>();
    private Dictionary<int, int> fishRates = new Dictionary<int, int>();
    private HashSet<int> bombTypes = new HashSet<int>();
    private List<int> fishTypes = new List<int>();
    private List<FishPathInfo> paths = new List<FishPathInfo>();
    private Dictionary<int, Shot> shots = new Dictionary<int, Shot>();
    // Caught bombs waiting for the client's catchsweep.
    private Dictionary<int, Shot> sweeps = new Dictionary<int, Shot>();
    private bool running;
    private int lastBulletId;
    private int lastFishId;
    /// <summary>Seats left by a simulated player, and when the next one takes them.</summary>
    private Dictionary<int, float> emptySeats = new Dictionary<int, float>();
    private int newcomers;
    private int lastCrazyId;
    private int fishSent;
    private float bossComingEnd;
    private FishesInfo boss;
    private float freezeEnd;
    /// <summary>The table's handsel pool, fed by every shot.</summary>
    public long tablePool;
    private float nextPoolTime;
    private long myPool;
    private int taskFish, taskCaught;
    private float taskEnd, nextTaskTime = BYRoomServer.taskWait;
    private long sentPool;
    private int bossSkill;
    private Dictionary<int, string> fishNames = new Dictionary<int, string>();

    void Start()
    {
        CSVReader fish = new CSVReader("Configer/FishSetting.csv", false);
        List<int> kings = new List<int>();
        List<int> pairs = new List<int>();
        for (int row = 0; row < fish.getRowCount(); row++)
        {
            int id = fish.getInt(row, 0);
            string kind = fish.getString(row, 5);
            fishTypes.Add(id);
            fishRates[id] = fish.getInt(row, 6);
            fishNames[id] = fish.getString(row, 1);
            if (kind == "ZhaDan" || kind == "YuWang")
                bombTypes.Add(id);
            if (kind != "YuWang")
                continue;
            // A king sweeps the fish of its own type.
            for (int other = 0; other < fish.getRowCount(); other++)
            {
                if (fish.getString(other, 3) == fish.getString(row, 3) && fish.getString(other, 5) != "YuWang")
                {
                    kings.Add(id);
                    pairs.Add(fish.getInt(other, 0));
                    break;
                }
            }
        }
        _fish_king = kings.ToArray();
        _fish_king_pair = pairs.ToArray();
        fishTypes.Remove(BYRoomServer.bossFish);

        CSVReader path = new CSVReader("Configer/FishPathSolo0.csv", false);
        for (int row = 0; row < path.getRowCount(); row++)
        {
            paths.Add(new FishPathInfo { id = path.getInt(row, 0), duration = path.getFloat(row, 1), nextFishTime = path.getFloat(row, 3) });
        }
    }

    /// <summary>Takes one message from the client; it is answered in the next Update.</summary>
    public new void SendMessage(string message)
    {
        inbox.Add(message);
    }

    void Update()
    {
        // Only what arrived before this frame: answers the client sends back wait for the next one.
        List<string> messages = inbox;
        inbox = new List<string>();
        for (int i = 0; i < messages.Count; i++)
        {
            Receive(new JSONObject(messages[i]));
        }
        if (!running)
            return;

        float now = Time.time;
        List<int> gone = new List<int>();
        foreach (FishesInfo fish in mapFishInfo.Values)
        {
            if (fish.fLeaveTime <= now && !sweeps.ContainsKey(fish.nFishID))
                gone.Add(fish.nFishID);
        }
        for (int i = 0; i < gone.Count; i++)
            mapFishInfo.Remove(gone[i]);
        // Shots never reported as hits (as in crazy mode) are dropped after a while.
        List<int> oldShots = new List<int>();
        foreach (KeyValuePair<int, Shot> shot in shots)
        {
            if (now - shot.Value.time > BulletTimeOut)
                oldShots.Add(shot.Key);
        }
        for (int i = 0; i < oldShots.Count; i++)
            shots.Remove(oldShots[i]);

        foreach (PlayerInfo player in playersInfo.Values)
        {
            if (player.nCrazyID > 0 && player.fCrazyEnd <= now)
                player.nCrazyID = 0;
        }

        Seats(now);
        Specials(now);
        Dntg(now);
        More(now);

        for (int i = 0; i < paths.Count; i++)
        {
            FishPathInfo path = paths[i];
            if (path.nextSpawn > now || fishTypes.Count == 0 || freezeEnd > now)
                continue;
            fishSent++;
            path.nextSpawn = now + path.nextFishTime;
            FishesInfo fish = new FishesInfo { nFishID = ++lastFishId, nFishType = fishTypes[Random.Range(0, fishTypes.Count)], fLeaveTime = now + path.duration };
            mapFishInfo[fish.nFishID] = fish;
            // a fish record: id, type, offset x and y, path type and id, delay, server time
            Send("newfish", "[[[" + fish.nFishID + "," + fish.nFishType + ",0,0,0," + path.id + ",0," + (int)now + "]],0," + path.id + "]");
        }
    }

    private void Receive(JSONObject message)
    {
        JSONObject body = message["body"];
        PlayerInfo me;
        playersInfo.TryGetValue(localUid, out me);
        ReceiveMore(message["tag"].str, body);
        switch (message["tag"].str)
        {
            case "ready":
                Ready();
                break;
            case "shoot":
                List<JSONObject> hits = new List<JSONObject>();
                string shot = Shoot(body, hits);
                if (shot != null)
                    Send("shoot", shot);
                for (int i = 0; i < hits.Count; i++)
                    Hit(hits[i]);
                break;
            case "shoot_x":
                List<JSONObject> hitsX = new List<JSONObject>();
                List<string> bodies = new List<string>();
                for (int i = 0; i < body.Count; i++)
                {
                    string one = Shoot(body[i], hitsX);
                    if (one != null)
                        bodies.Add(one);
                }
                Send("shoot_x", "[" + string.Join(",", bodies.ToArray()) + "]");
                for (int i = 0; i < hitsX.Count; i++)
                    Hit(hitsX[i]);
                break;
            case "hit":
                Hit(body);
                break;
            case "hit_x":
                for (int i = 0; i < body.Count; i++)
                    Hit(body[i]);
                break;
            case "crazy":
                Crazy(body);
                break;
            case "crazyhit":
                PlayerInfo crazy;
                if (playersInfo.TryGetValue((int)body[0].n, out crazy) && crazy.nCrazyID > 0 && crazy.nCrazyID == (int)body[1].n)
                    Catch(crazy, crazy.nCannonLevel, body[2]);
                break;
            case "catchsweep":
                Sweep(body);
                break;
            case "lockon":
                // A simulated player's lock goes to the table, for the clients that do not drive the simulated players.
                Send("lockon", body.ToString());
                break;
            case "switch_cannon":
                me.nCannonType = (int)body[0].n;
                me.nCannonLevel = (int)body[1].n;
                Send("switch_cannon", "[" + me.nUID + "," + me.nCannonLevel + "," + me.nCannonType + "]");
                CrazyInfo weapon = me.getCrazyInfo(me.nCannonType);
                Send("energy", "[" + me.nUID + "," + weapon.nowEnergy + "," + weapon.nowEnergy + "," + weapon.needEnergy + "]");
                break;
            case "buy":
                double cost = body.n / BYRoomServer.unitMoney;
                // -1, or more than the coins cover, buys with all coins.
                if (body.n < 0 || cost > me.fMoney)
                    cost = me.fMoney;
                me.fMoney -= cost;
                me.nScore += (long)(cost * BYRoomServer.unitMoney);
                Send("buy", "[" + me.nUID + "," + me.nScore + "," + Number(me.fMoney) + "]");
                break;
            case "sell":
                me.fMoney += me.nScore / (double)BYRoomServer.unitMoney;
                me.nScore = 0;
                Send("sell", "[" + me.nUID + "," + Number(me.fMoney) + "]");
                break;
            default: Dntg(message["tag"].str, body); break;
        }
    }

    private void Ready()
    {
        running = true;
        if (playersInfo.Count == 0)
        {
            localUid = int.Parse(ZentezaUser.Instance.uid);
            for (int i = 0; i < playerCount; i++)
            {
                PlayerInfo player = i == 0 ? new PlayerInfo { nUID = localUid, nCannonLevel = BYRoomServer.minMultiple } : Simulated(localUid + i, i);
                playersInfo[player.nUID] = player;
            }
        }
        string desk = "{\"exchange_count\":1,\"unit_money\":" + Number(BYRoomServer.unitMoney)
            + ",\"max_bullet_multiple\":" + BYRoomServer.maxMultiple + ",\"min_bullet_multiple\":" + BYRoomServer.minMultiple
            + ",\"level_type\":" + BYRoomServer.levelType + "}";
        // The enter tells the whole table: the player first, then who is already seated.
        StringBuilder members = new StringBuilder(Member(playersInfo[localUid]));
        foreach (PlayerInfo player in playersInfo.Values)
        {
            if (player.nUID != localUid)
                members.Append(",").Append(Member(player));
        }
        Send("enter", "{\"deskinfo\":" + desk + ",\"memberinfos\":[" + members + "]}", "game");
        // The only client at the table drives the simulated players.
        Send("npc_control", "1");
    }

    private PlayerInfo Simulated(int uid, int position)
    {
        return new PlayerInfo
        {
            nUID = uid, nPosition = position, nCannonLevel = BYRoomServer.minMultiple, nCannonType = BYRoomServer.npcCannonType,
            fLeaveTime = Time.time + Random.Range(BYRoomServer.npcStayMin, BYRoomServer.npcStayMax)
        };
    }

    /// <summary>A simulated player leaves when its time at the table is up; another takes the seat a little later.</summary>
    private void Seats(float now)
    {
        foreach (PlayerInfo player in new List<PlayerInfo>(playersInfo.Values))
        {
            if (player.fLeaveTime > now)
                continue;
            playersInfo.Remove(player.nUID);
            emptySeats[player.nPosition] = now + BYRoomServer.seatWait;
            Send("leave", player.nUID.ToString(), "game");
        }
        foreach (KeyValuePair<int, float> seat in new List<KeyValuePair<int, float>>(emptySeats))
        {
            if (seat.Value > now)
                continue;
            emptySeats.Remove(seat.Key);
            int uid = localUid + playerCount + ++newcomers;
            PlayerInfo player = Simulated(uid, seat.Key);
            playersInfo[uid] = player;
            Send("come", "{\"memberinfo\":" + Member(player) + "}", "game");
        }
    }

    private string Member(PlayerInfo player)
    {
        return "{\"uid\":" + player.nUID + ",\"position\":" + player.nPosition + ",\"nickname\":\"player" + player.nPosition
            + "\",\"level\":1,\"vip_level\":0,\"avatar_no\":" + (player.nPosition % 16 + 1) + ",\"money\":" + Number(player.fMoney)
            + ",\"score\":" + player.nScore + ",\"cannon_level\":" + player.nCannonLevel + ",\"cannon_type\":" + player.nCannonType
            + ",\"is_dummy\":" + (player.nUID != localUid ? "true" : "false") + "}";
    }

    /// <summary>
    /// A shot [uid, client id, type, x, y, multiple, lock fish, flag] costs its multiple. The answer
    /// is the bullet id and the shot as sent, then the rage energy of the weapon, now and needed,
    /// and no crystal (-1, 0). A list in the lock slot is the fish the shot already hit: that hit
    /// goes to hits, to be settled after the answer.
    /// </summary>
    private string Shoot(JSONObject body, List<JSONObject> hits)
    {
        PlayerInfo player;
        int multiple = (int)body[5].n;
        if (!playersInfo.TryGetValue((int)body[0].n, out player) || player.nScore < multiple)
            return null;
        player.nScore -= multiple;
        // A share of every shot feeds the table's pool and the shooter's own.
        tablePool += multiple / BYRoomServer.poolShare;
        if (player.nUID == localUid && multiple / BYRoomServer.poolShare > 0)
            Send("mypool", (myPool += multiple / BYRoomServer.poolShare).ToString());
        BYServerRecord.Shot(this, player.nUID, multiple);
        CrazyInfo energy = player.getCrazyInfo((int)body[2].n);
        if (player.nCrazyID == 0 && energy.nowEnergy < energy.needEnergy)
            energy.nowEnergy++;
        int bulletId = ++lastBulletId;
        StringBuilder answer = new StringBuilder("[" + bulletId);
        for (int i = 0; i < 8; i++)
            answer.Append(",").Append(i < body.Count ? body[i].ToString() : "0");
        answer.Append("," + energy.nowEnergy + "," + energy.needEnergy + ",-1,0]");
        shots[bulletId] = new Shot { player = player, multiple = multiple, time = Time.time };
        if (body[6].list != null)
            hits.Add(new JSONObject("[" + bulletId + "," + body[6] + "]"));
        return answer.ToString();
    }

    private void Hit(JSONObject body)
    {
        Shot shot;
        int bulletId = (int)body[0].n;
        if (!shots.TryGetValue(bulletId, out shot))
            return;
        shots.Remove(bulletId);
        Catch(shot.player, shot.multiple, body[1]);
    }

    /// <summary>
    /// Each fish hit is caught with a chance of one in its rate and pays rate times the multiple.
    /// Caught bombs stay on the table until the client tells what they swept.
    /// </summary>
    private void Catch(PlayerInfo player, int multiple, JSONObject fishIds)
    {
        List<string> caught = new List<string>();
        List<string> bombs = new List<string>();
        for (int i = 0; i < fishIds.Count; i++)
        {
            FishesInfo fish;
            int id = (int)fishIds[i].n;
            if (!mapFishInfo.TryGetValue(id, out fish) || sweeps.ContainsKey(id))
                continue;
            int rate = fishRates[fish.nFishType];
            if (DntgCatch(player, multiple, fish, rate)) continue;
            if (Random.value * rate >= 1)
            {
                if (fish == boss)
                    Send("boss_shoot", "[" + fish.nFishType + "," + (++bossSkill % 3) + "]");
                continue;
            }
            player.nScore += rate * multiple;
            BYServerRecord.Caught(this, player.nUID, fish.nFishType, rate * multiple);
            string entry = "[" + id + "," + rate * multiple + "]";
            Caught(player, fish, rate, multiple);
            if (fish == boss)
            {
                mapFishInfo.Remove(id);
                Send("boss_reward", "[" + player.nUID + ",0," + rate * multiple + "," + id + "]");
            }
            else if (bombTypes.Contains(fish.nFishType))
            {
                sweeps[id] = new Shot { player = player, multiple = multiple };
                bombs.Add(entry);
            }
            else
            {
                mapFishInfo.Remove(id);
                caught.Add(entry);
            }
        }
        Send("explode", "{\"uid\":" + player.nUID + ",\"score\":" + player.nScore + ",\"fish\":[" + (caught.Count > 0 ? string.Join(",", caught.ToArray()) : "null") + "]}");
        for (int i = 0; i < bombs.Count; i++)
            Send("catchsweep", "{\"uid\":" + player.nUID + ",\"fishid\":" + bombs[i] + ",\"score\":" + player.nScore + "}");
    }

    /// <summary>What a catch sets off: the ice fish's freeze, the local player's task and drop, a bulletin for a big catch.</summary>
    private void Caught(PlayerInfo player, FishesInfo fish, int rate, int multiple)
    {
        float now = Time.time;
        if (fish.nFishType == IceFish && freezeEnd <= now)
        {
            // The fish stop on the table for the freeze, so they leave that much later.
            freezeEnd = now + IceTime;
            foreach (FishesInfo other in mapFishInfo.Values)
                other.fLeaveTime += IceTime;
        }
        if (rate >= BulletinRate)
            Send("bulletin", "{\"content\":\"player" + player.nPosition + " caught the " + fishNames[fish.nFishType] + " for " + rate * multiple + "\"}");
        if (player.nUID != localUid)
            return;
        // Each fish worth ten or more drops a fish stone.
        if (rate >= 10)
            Send("itemdrop", "[" + fish.nFishID + "," + BYRoomServer.dropItem + ",\"\",1]");
        if (taskEnd <= now || fish.nFishType != taskFish)
            return;
        if (++taskCaught < BYRoomServer.taskCount)
        {
            Send("taskupdate", Task(now));
            return;
        }
        player.nScore += TaskAward();
        Send("taskfinish", Task(now));
        taskEnd = 0;
        nextTaskTime = now + BYRoomServer.taskWait;
    }

    /// <summary>
    /// The timed events: a boss announced after bossWave fish, coming when its countdown ends and
    /// leaving when caught or when its time is up; the end of a freeze; the table's pool when it
    /// changed; and a task on a fish type swimming at the table, failed when its time is up.
    /// </summary>
    private void Specials(float now)
    {
        if (boss == null && bossComingEnd == 0 && fishSent >= BYRoomServer.bossWave && groupEnd <= now)
        {
            bossComingEnd = now + BYRoomServer.bossComing;
            Send("boss_coming", BYRoomServer.bossComing.ToString());
        }
        if (bossComingEnd > 0 && bossComingEnd <= now)
        {
            bossComingEnd = 0;
            boss = new FishesInfo { nFishID = ++lastFishId, nFishType = BYRoomServer.bossFish, fLeaveTime = now + BYRoomServer.bossStay };
            mapFishInfo[boss.nFishID] = boss;
            Send("boss", "[" + boss.nFishType + "," + boss.nFishID + ",0,[]," + BYRoomServer.bossStay + ",0]");
        }
        if (boss != null && !mapFishInfo.ContainsKey(boss.nFishID))
        {
            boss = null;
            fishSent = 0;
            Send("boss_leave", "0");
        }
        if (freezeEnd > 0 && freezeEnd <= now)
        {
            freezeEnd = 0;
            Send("locktimeout", "0");
        }
        if (tablePool != sentPool)
        {
            sentPool = tablePool;
            Send("pool", "{\"money\":" + tablePool + ",\"msg\":\"\"}");
        }
        if (taskEnd > 0 && taskEnd <= now)
        {
            taskEnd = 0;
            nextTaskTime = now + BYRoomServer.taskWait;
            Send("taskfail", Task(now));
        }
        if (taskEnd > 0 || nextTaskTime > now)
            return;
        foreach (FishesInfo fish in mapFishInfo.Values)
        {
            if (fish == boss || fish == king || fish.nFishType == IceFish || bombTypes.Contains(fish.nFishType))
                continue;
            taskFish = fish.nFishType;
            taskCaught = 0;
            taskEnd = now + BYRoomServer.taskTime;
            Send("newtask", Task(now));
            return;
        }
    }

    private int TaskAward()
    {
        return fishRates[taskFish] * BYRoomServer.minMultiple * BYRoomServer.taskCount;
    }

    private string Task(float now)
    {
        return "{\"fishid\":" + taskFish + ",\"name\":\"" + fishNames[taskFish] + "\",\"count\":" + BYRoomServer.taskCount + ",\"caught\":" + taskCaught
            + ",\"finishtime\":" + Number(Mathf.Max(0, taskEnd - now)) + ",\"award\":" + TaskAward() + "}";
    }

    /// <summary>[uid, bomb id, [fish]]: every listed fish still on the table is caught at the bomb's multiple.</summary>
    private void Sweep(JSONObject body)
    {
        Shot bomb;
        int bombId = (int)body[1].n;
        if (!sweeps.TryGetValue(bombId, out bomb))
            return;
        sweeps.Remove(bombId);
        mapFishInfo.Remove(bombId);
        List<string> caught = new List<string>();
        JSONObject fishIds = body[2];
        for (int i = 0; i < fishIds.Count; i++)
        {
            FishesInfo fish;
            int id = (int)fishIds[i].n;
            if (!mapFishInfo.TryGetValue(id, out fish) || sweeps.ContainsKey(id))
                continue;
            int money = fishRates[fish.nFishType] * bomb.multiple;
            bomb.player.nScore += money;
            BYServerRecord.Caught(this, bomb.player.nUID, fish.nFishType, money);
            mapFishInfo.Remove(id);
            caught.Add("[" + id + "," + money + "]");
        }
        Send("catchsweepresult", "[" + bomb.player.nUID + "," + bombId + ",[" + (caught.Count > 0 ? string.Join(",", caught.ToArray()) : "null") + "]," + bomb.player.nScore + "]");
    }

    /// <summary>[uid, weapon]: a player whose energy with the weapon is full goes crazy for a while.</summary>
    private void Crazy(JSONObject body)
    {
        PlayerInfo player;
        if (!playersInfo.TryGetValue((int)body[0].n, out player) || player.nCrazyID > 0)
            return;
        int weapon = (int)body[1].n;
        CrazyInfo energy = player.getCrazyInfo(weapon);
        if (energy.nowEnergy < energy.needEnergy)
            return;
        energy.nowEnergy = 0;
        player.nCrazyID = ++lastCrazyId;
        player.fCrazyEnd = Time.time + CrazyTime;
        Send("crazy", "[" + player.nCrazyID + "," + player.nUID + "," + weapon + "," + Number(CrazyTime) + "]");
    }

    private static string Number(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    private void Send(string tag, string body, string type = "fish")
    {
        if (socketListener != null)
            socketListener.SocketReceiveMessage("{\"type\":\"" + type + "\", \"tag\":\"" + tag + "\", \"body\":" + body + "}");
    }
}
