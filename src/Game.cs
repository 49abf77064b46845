using UnityEngine;

/// <summary>
/// The base of a game's table: it listens to the game server's socket (online play) and sends
/// the table's messages on it.
/// </summary>
public class Game : MonoBehaviour, SocketListener
{
    public static SocketManager socketManager;

    /// <summary>Connects the game socket with this table as its listener.</summary>
    public void StartGameSocket()
    {
        socketManager = SocketManager.Instance;
        socketManager.socketListener = this;
        socketManager.Connect(SocketConnectInfo.Instance, this, false);
    }

    public void SendPackage(string message)
    {
        socketManager.SendPackage(message);
    }

    /// <summary>Called when the socket is connected.</summary>
    public virtual void SocketReady()
    {
    }

    public virtual void SocketReceiveMessage(string message)
    {
    }

    public virtual void SocketDisconnect(string disconnectInfo)
    {
    }

    public virtual void OnSocketDisconnect(string message)
    {
    }

    public virtual void OnSocketManagerDisconnect(string errMsg)
    {
        SocketDisconnect(errMsg);
    }

    public virtual void OnSocketManagerTimeOut(string errMsg)
    {
        SocketDisconnect(errMsg);
    }

    /// <summary>Leaves the table for the room select.</summary>
    public virtual void OnClickBack()
    {
        if (socketManager != null)
        {
            socketManager.socketListener = null;
            socketManager.Disconnect("Exit from the game.");
        }
        BYResourceManager.LoadLevel("FKBY_Select");
    }
}
