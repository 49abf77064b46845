/*
 * Drives a local BYServer component as an automated client: it creates the server, registers
 * itself as the server's socket listener, and feeds it both timed fire requests and replies to the
 * server's own messages. Incoming JSON text arrives in SocketReceiveMessage, which dispatches on
 * the "tag" field through ProcesserMap. The "shoot" and "catchsweep" handlers pick target fish
 * from the server's mapFishInfo and answer with "hit", "crazyhit" or "catchsweep" messages. Update
 * makes every player in playersInfo fire each half second, and all outgoing text goes through
 * SendPackage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Junfine.Debuger;

/// <summary>
/// Implements SocketListener so that BYServer, once its socketListener is set to this component,
/// can call the Socket* methods below.
/// </summary>
public class BYClient : MonoBehaviour,SocketListener
{
    private BYServer byServer;
    //list of all the callback process
    private Dictionary<string, Action<JSONObject>> ProcesserMap;

    /// <summary>
    /// Static, so the half-second fire timer in Update is shared by every BYClient instance rather
    /// than kept per component.
    /// </summary>
    static float shootTime = 0;

    void Start()
    {
        SocketConnectInfo.Instance.roomId = "1";
        BYRoomServer.randomRoom();
        // AddComponent attaches the server to this same GameObject; its player count and listener
        // are set right after, before the first message is sent.
        byServer = gameObject.AddComponent<BYServer>();
        byServer.playerCount = 40;
        byServer.socketListener = this;
        SendPackage("{\"type\":\"game\", \"tag\":\"ready\"}");
        ProcesserRegister();
    }

    /// <summary>
    /// Single exit for outgoing text; while byServer has not been created the message is dropped
    /// without any error.
    /// </summary>
    public void SendPackage(string message)
    {
        if (byServer != null)
            byServer.SendMessage(message);
    }

    /// <summary>
    /// Parses the raw text into a JSONObject and routes it by its "tag" value alone; a tag with no
    /// entry in ProcesserMap is ignored.
    /// </summary>
    public virtual void SocketReceiveMessage(string message)
    {
        JSONObject messageObj = new JSONObject(message);
        string type = messageObj["type"].str;
        string tag = messageObj["tag"].str;
        Action<JSONObject> processer;
        if (ProcesserMap.TryGetValue(tag, out processer))
        {
            processer(messageObj);
        }
    }

    /// <summary>
    /// The disconnect and timeout callbacks required by SocketListener do nothing here; they are
    /// virtual so a subclass can react to them.
    /// </summary>
    public virtual void SocketDisconnect(string disconnectInfo)
    {
    }

    public virtual void OnSocketDisconnect(string message)
    {
    }

    public virtual void OnSocketManagerDisconnect(string errMsg)
    {
    }

    public virtual void OnSocketManagerTimeOut(string errMsg)
    {
    }

    /// <summary>
    /// Maps each incoming tag to its handler; Dictionary.Add throws on a repeated tag, so each tag
    /// can be registered only once.
    /// </summary>
    private void ProcesserRegister()
    {
        ProcesserMap = new Dictionary<string, Action<JSONObject>>();
        ProcesserMap.Add("shoot", ProcessShoot);
        ProcesserMap.Add("catchsweep", ProcessCatchsweep);
    }
    /// <summary>
    /// Handles a server "shoot" message whose body is the array [bulletId, uid, cannonType, skill].
    /// The skill sets how many fish are hit: any skill up to the energy laser hits one, the
    /// multi-target laser 1–3 (Random.Range excludes its upper bound), any other value 4–9.
    /// </summary>
    private void ProcessShoot(JSONObject messageObj)
    {
        JSONObject body = messageObj["body"];
        int bulletId = (int)body[0].n;
        int uid = (int)body[1].n;
        int nCannonType = (int)body[2].n;
        int nPlaySkill = (int)body[3].n;

        int fishCount = 1;
        if (nPlaySkill <= (int)E_SKILL_TYPE.E_SKILL_TYPE_ENERGY_LASER)
        {
            fishCount = 1;
        }
        else if (nPlaySkill == (int)E_SKILL_TYPE.E_SKILL_TYPE_MULTIPLE_TARGETS_LASER)
        {
            fishCount = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            fishCount = UnityEngine.Random.Range(4,10);
        }
        List<int> fishIDList = getRandomFish(fishCount);
        BYServer.PlayerInfo player;
        // A player with a positive nCrazyID answers with crazyhit; a player missing from
        // playersInfo, or one with no crazy id, gets a normal hit with the bullet id.
        if(byServer.playersInfo.TryGetValue(uid,out player)&&player.nCrazyID > 0)
        {
            SendCrazyHit(uid, player.nCrazyID, fishIDList);
        }
        else
        {
            SendHitMessage(bulletId, fishIDList);
        }
    }

    /// <summary>
    /// Picks nCount distinct fish ids from mapFishInfo at random, capped at the number of fish
    /// present, ordered by their enumeration position in the dictionary. Random positions are kept
    /// sorted by insertion, and a repeated draw decrements i to draw again. Example with 5 fish and
    /// nCount 3: draws 3, 1, 3, 4 give [3], then [1,3], then a retry, then [1,3,4]. An empty map
    /// returns an empty list.
    /// </summary>
    private List<int> getRandomFish(int nCount)
    {
        nCount = Mathf.Min(nCount, byServer.mapFishInfo.Count);
        List<int> fishID = new List<int>();
        //随机取出nCount个数
        for (int i = 0; i < nCount; i++)
        {
            int r = UnityEngine.Random.Range(0, byServer.mapFishInfo.Count);
            int j = 0;
            for (; j < fishID.Count; j++)
            {
                if (fishID[j] == r)
                {
                    i--;
                    // j = -1 marks the duplicate so the insert below is skipped; otherwise j ends
                    // at the first slot holding a larger value, or at the end of the list.
                    j = -1;
                    break;
                }
                else if (fishID[j] > r)
                {
                    break;
                }
            }
            if (j != -1)
            {
                fishID.Insert(j, r);
            }
        }
        //取出已经创建鱼的ID
        Dictionary<int, BYServer.FishesInfo>.Enumerator iter = byServer.mapFishInfo.GetEnumerator();
        // Second pass: walks the dictionary once and, because the positions are sorted, swaps each
        // chosen position for the key found there, e.g. positions [1,3,4] become the 2nd, 4th and
        // 5th keys.
        int index = 0;
        int picked = 0;
        while (picked < nCount && iter.MoveNext())
        {
            if(index == fishID[picked])
            {
                fishID[picked] = iter.Current.Key;
                picked++;
            }
            index++;
        }
        return fishID;
    }
    /// <summary>
    /// Builds a fish/shoot request whose body is [uid, 0, cannonType, 0, 0, cannonLevel, 0]; the
    /// skill and the X and Y values are fixed at zero.
    /// </summary>
    public void SendFire(int uid, int nCannonLevel, int nCannonType)
    {
        string X = "0";
        string Y = "0";
        int skill = 0;
        string message = "{\"type\":\"fish\", \"tag\":\"shoot\", \"body\":[" + uid + "," + skill + "," + nCannonType + "," + X + "," + Y + "," + nCannonLevel + ",0]}";
        SendPackage(message);
    }

    /// <summary>
    /// Sends {"type":"fish","tag":"hit","body":[bulletId,[ids]]} with a comma after every id but
    /// the last, so bullet 7 hitting fish 2 and 5 gives body [7,[2,5]], and an empty list still
    /// sends [7,[]].
    /// </summary>
    public void SendHitMessage(int bulletId, List<int> fishs)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"hit\", \"body\":[" + bulletId + ",[";
        for (int i = 0; i < fishs.Count; i++)
        {
            if (i == fishs.Count - 1)
            {
                message += fishs[i];
            }
            else
            {
                message += (fishs[i] + ",");
            }
        }
        message += "]]}";

        SendPackage(message);
    }


    /// <summary>
    /// 奖励由服务器处理
    /// </summary>
    private void ProcessCatchsweep(JSONObject messageObj)
    {

        // The body is an object holding uid, a fishid array whose first entry is the bomb fish and
        // second the target, and score; the set of hit fish is chosen from the bomb fish's type
        // alone.
        JSONObject body = messageObj["body"];
        int uid = (int)body["uid"].n;
        List<JSONObject> fishid = body["fishid"].list;
        int bombID = (int)fishid[0].n;
        int targetID = (int)fishid[1].n;
        long nScore = (long)body["score"].n;

        BYServer.FishesInfo fish;
        // A bomb id that is no longer in mapFishInfo ends the handler with a warning and no reply.
        if (byServer.mapFishInfo.TryGetValue(bombID, out fish) == false)
        {
            Debuger.LogWarning("can't find Bomb Fish");
            return;
        }
        int bombFishType = fish.nFishType;
        List<int> hitFishIDs = null;
        // When the bomb's type appears in _fish_king, the same index in _fish_king_pair gives the
        // fish type it takes with it, and every other fish of that type is collected.
        int index = Array.IndexOf(BYServer._fish_king, bombFishType);
        if (index != -1)//Search all pairs of fish 
        {
            hitFishIDs = new List<int>();
            Dictionary<int, BYServer.FishesInfo>.Enumerator iter = byServer.mapFishInfo.GetEnumerator();
            while (iter.MoveNext())
            {
                int fishId = iter.Current.Key;
                var fishInfo = iter.Current.Value;
                if (fishId != bombID)
                {
                    if (BYServer._fish_king_pair[index] == fishInfo.nFishType)
                    {
                        hitFishIDs.Add(iter.Current.Key);
                    }

                }
            }
        }
        else if (bombFishType == 49)//kill all fish except the bomb fish
        {
            // Type 49 collects every fish on the map except the bomb itself.
            hitFishIDs = new List<int>();
            Dictionary<int, BYServer.FishesInfo>.Enumerator iter = byServer.mapFishInfo.GetEnumerator();
            while (iter.MoveNext())
            {
                int id = iter.Current.Key;
                var fishInfo = iter.Current.Value;
                if (id != bombID)
                {
                    hitFishIDs.Add(iter.Current.Key);
                }
            }
        }
        else
        {
            // Other bomb types draw a random count through getRandomFish: 10 and 48 give 4–6, 30,
            // 32, 33 and 34 give 8–12, and 31 gives 15–20; any other type logs a warning and sends
            // nothing.
            int hitFishCount = 1;
            if (bombFishType == 10 || bombFishType == 48)
            {
                hitFishCount = UnityEngine.Random.Range(4, 7);
            }
            else if (bombFishType == 30 || bombFishType == 32 || bombFishType == 33 || bombFishType == 34)
            {
                hitFishCount = UnityEngine.Random.Range(8, 13);
            }
            else if (bombFishType == 31)
            {
                hitFishCount = UnityEngine.Random.Range(15, 21);
            }
            else
            {
                Debuger.LogWarning("bomb fish type=" + bombFishType + " is unknown");
                return;
            }
            hitFishIDs = getRandomFish(hitFishCount);
        }

        // SendHitBomb sends nothing when the collected list is empty, e.g. a king type with none
        // of its paired fish on the map.
        SendHitBomb(uid, bombID, hitFishIDs);
    }

    /// <summary>
    /// Sends the catchsweep reply with body [uid, bombID, [ids]], skipping it entirely when there
    /// is no fish to report.
    /// </summary>
    private void SendHitBomb(int uid, int bombID, List<int> fishsID)
    {
        if (fishsID.Count < 1) return;
        string message = "{\"type\":\"fish\", \"tag\":\"catchsweep\", \"body\":[" + uid + "," + bombID + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i];
            if (i != fishsID.Count - 1)
                message += ",";
        }
        message += "]]}";
        SendPackage(message);
    }

    private void SendCrazy(int uid, int _bulletType)
    {
        SendPackage("{\"type\":\"fish\", \"tag\":\"crazy\", \"body\":[" + uid + "," + _bulletType + "]}");
    }

    /// <summary>
    /// Same layout as SendHitBomb but tagged crazyhit, with the player's crazy id in place of the
    /// bomb id, and sent even for an empty list.
    /// </summary>
    private void SendCrazyHit(int uid, int _crazyid, List<int> fishsID)
    {
        string message = "{\"type\":\"fish\", \"tag\":\"crazyhit\", \"body\":[" + uid + "," + _crazyid + ",[";
        for (int i = 0; i < fishsID.Count; i++)
        {
            message += fishsID[i];
            if (i != fishsID.Count - 1)
                message += ",";
        }
        message += "]]}";
        SendPackage(message);
    }



    /// <summary>
    /// Every 0.5 s of accumulated frame time, each player in playersInfo fires once with weapon 0;
    /// a player whose crazy energy for that weapon has reached its requirement first sends a crazy
    /// request. The timer resets to zero rather than subtracting 0.5, so any time past the
    /// threshold is dropped.
    /// </summary>
    void Update()
    {
        shootTime += Time.deltaTime;
        if (shootTime < 0.5f)
            return;
        int weaponId = 0;
        shootTime = 0;
        var enumerator = byServer.playersInfo.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var player = enumerator.Current.Value;
            var crazyInfo = player.getCrazyInfo(weaponId);
            if (crazyInfo.nowEnergy >= crazyInfo.needEnergy)
            {
                SendCrazy(player.nUID, weaponId);
            }
            SendFire(player.nUID, player.nCannonLevel, weaponId);
        }
    }
}
