// Stand-in for the game's server: the offline room's desk settings, which BYServer sends on enter.
using UnityEngine;

public class BYRoomServer
{
    public static int minMultiple = 10;
    public static int maxMultiple = 1000;
    /// <summary>Score per coin.</summary>
    public static float unitMoney = 100;
    public static int levelType;
    /// <summary>The gun the simulated players fire: the tracking gun, whose bullets settle their own catches.</summary>
    public static int npcCannonType = 15;
    /// <summary>How long a simulated player stays at the table, and how long its seat stays empty.</summary>
    public static float npcStayMin = 20f, npcStayMax = 40f, seatWait = 3f;

    /// <summary>Draws the room's level for the next table.</summary>
    public static void randomRoom()
    {
        levelType = Random.Range(0, 3);
    }
}
