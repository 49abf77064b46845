/*
 * Starts a coroutine in Start that gets the message socket manager, waits one frame and then
 * registers this object as its listener. Received messages are logged; on disconnect it
 * unregisters itself and logs the reason. The other callbacks are empty virtual hooks for
 * subclasses.
 */
using UnityEngine;
using System.Collections;
using Altelix.Debuger;

/// <summary>
/// 消息服务器
/// </summary>
public class MsgServer : MonoBehaviour, SocketListener
{

    void Start()
    {
        StartCoroutine(ConnectMessageServer());
    }
    public virtual void OnSocketDisconnect(string message) { }
    IEnumerator ConnectMessageServer()
    {
        SocketManager t_socketManager = MsgSocketManager.MsgInstance;
        // Yielding an object that is not a yield instruction resumes on the next frame.
        yield return t_socketManager;
        SocketConnectInfo _info = SocketConnectInfo.Instance;
        t_socketManager.socketListener = this;
    }
    
    public virtual void SocketReceiveMessage(string message)
    {
        Debuger.Log(message);
    }

    public virtual void SocketDisconnect(string disconnectInfo) 
    {
        MsgSocketManager.MsgInstance.socketListener = null;
        Debuger.Log(disconnectInfo);
    }
    public virtual void OnSocketManagerDisconnect(string errMsg) { }
    public virtual void OnSocketManagerTimeOut(string errMsg) { }
}
