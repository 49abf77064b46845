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
    /// <summary>The boss fish, the fish sent before it is announced, its countdown and how long it stays.</summary>
    public static int bossFish = 40, bossWave = 10, bossComing = 5, bossStay = 20;
    /// <summary>One part in poolShare of each shot goes to the pools.</summary>
    public static int poolShare = 10;
    /// <summary>A task: catch taskCount fish of a type within taskTime seconds, taskWait seconds after the last one.</summary>
    public static int taskCount = 3;
    public static float taskTime = 40f, taskWait = 5f;
    /// <summary>The item a big catch drops.</summary>
    public static int dropItem = 101;

    /// <summary>Draws the room's level for the next table.</summary>
    public static void randomRoom()
    {
        levelType = Random.Range(0, 3);
    }
}
