// Stand-in for the game's server: its record of the play, kept across tables. BYServer reports
// each shot's cost and each catch's pay; a record carries the room entered (SocketConnectInfo's
// roomId, 0 when not a number) and the desk, one per server that reported.
using System.Collections.Generic;
using System.Linq;

public class BYServerRecord
{
    public int roomId;
    public int desk;
    public int uid;
    /// <summary>The fish caught; 0 for a shot.</summary>
    public int fishType;
    public long bet;
    public long win;

    public static readonly List<BYServerRecord> records = new List<BYServerRecord>();
    private static readonly List<BYServer> desks = new List<BYServer>();

    public static void Shot(BYServer server, int uid, int multiple)
    {
        Add(server, new BYServerRecord { uid = uid, bet = multiple });
    }

    public static void Caught(BYServer server, int uid, int fishType, long money)
    {
        Add(server, new BYServerRecord { uid = uid, fishType = fishType, win = money });
    }

    /// <summary>The records of a room; -1 for all rooms.</summary>
    public static List<BYServerRecord> InRoom(int roomId)
    {
        return records.Where(r => roomId == -1 || r.roomId == roomId).ToList();
    }

    public static void Clear()
    {
        records.Clear();
        desks.Clear();
    }

    private static void Add(BYServer server, BYServerRecord record)
    {
        if (!desks.Contains(server))
            desks.Add(server);
        record.desk = desks.IndexOf(server) + 1;
        int.TryParse(SocketConnectInfo.Instance.roomId, out record.roomId);
        records.Add(record);
    }
}
