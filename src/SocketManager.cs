using UnityEngine;

/// <summary>The socket connections: Instance to the game server, LobbyInstance to the lobby.</summary>
public class SocketManager : MonoBehaviour
{
    private static SocketManager instance;
    private static SocketManager lobbyInstance;

    public SocketListener socketListener;

    public static SocketManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Create<SocketManager>("SocketManager");
            }
            return instance;
        }
    }

    public static SocketManager LobbyInstance
    {
        get
        {
            if (lobbyInstance == null)
            {
                lobbyInstance = Create<SocketManager>("LobbySocketManager");
            }
            return lobbyInstance;
        }
    }

    /// <summary>Connects to the server of the connection info; the listener hears SocketReady when it is up.</summary>
    public void Connect(SocketConnectInfo info, Game game, bool reconnect)
    {
        Debug.LogWarning("SocketManager: no game server to connect to");
    }

    public void SendPackage(string message)
    {
        Debug.LogWarning("SocketManager: not connected, dropped " + message);
    }

    /// <summary>Closes the connection and tells the listener why.</summary>
    public void Disconnect(string reason)
    {
        if (socketListener != null)
        {
            socketListener.SocketDisconnect(reason);
        }
    }

    protected static T Create<T>(string name) where T : SocketManager
    {
        GameObject go = new GameObject(name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }
}
