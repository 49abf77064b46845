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

    protected static T Create<T>(string name) where T : SocketManager
    {
        GameObject go = new GameObject(name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }
}
