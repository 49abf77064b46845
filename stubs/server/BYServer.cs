// Stand-in for the game's server (placeholder until the server stand-in lands).
using UnityEngine;

public class BYServer : MonoBehaviour
{
    public SocketListener socketListener;

    public new void SendMessage(string message)
    {
    }
}
