using System.IO;
using UnityEngine;

/// <summary>
/// The room the player connects to: its id and whether the seat is kept on re-entering, and the
/// server's host and port (the game server's from the first line of Configer/GameHosts.txt).
/// </summary>
public class SocketConnectInfo
{
    private static SocketConnectInfo instance;

    public static SocketConnectInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SocketConnectInfo(File.ReadAllLines(Path.Combine(Application.dataPath, "Configer/GameHosts.txt"))[0]);
            }
            return instance;
        }
    }

    /// <summary>The server named host:port by a setting of Configer/Platform.txt.</summary>
    public static SocketConnectInfo FromPlatform(string key)
    {
        return new SocketConnectInfo(PlatformGameDefine.ReadSettings("Configer/Platform.txt")[key]);
    }

    public SocketConnectInfo(string address)
    {
        string[] hostPort = address.Split(':');
        host = hostPort[0];
        port = int.Parse(hostPort[1]);
    }

    public string roomId = "1";
    public string roomType = "0";
    public bool roomFixseat = false;
    public string host;
    public int port;
}
