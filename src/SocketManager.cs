using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The socket connections: Instance to the game server, LobbyInstance to the lobby. A connection is
/// TCP carrying one JSON message a line; it is made and read on a thread of its own, and what it
/// hears reaches socketListener on the main thread, in Update.
/// </summary>
public class SocketManager : MonoBehaviour
{
    private static SocketManager instance;
    private static SocketManager lobbyInstance;

    public SocketListener socketListener;
    /// <summary>Seconds that connecting may take before it is given up as timed out.</summary>
    public float timeOut = 10f;

    private TcpClient client;
    // Calls waiting for the main thread.
    private Queue<Action> calls = new Queue<Action>();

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

    /// <summary>Connects to the server of the connection info, dropping any earlier connection; the game hears SocketReady when it is up.</summary>
    public void Connect(SocketConnectInfo info, Game game, bool reconnect)
    {
        Close();
        TcpClient tcp = new TcpClient();
        client = tcp;
        string host = info.host;
        int port = info.port;
        int wait = (int)(timeOut * 1000);
        Thread thread = new Thread(() => Receive(tcp, host, port, game, wait));
        thread.IsBackground = true;
        thread.Start();
    }

    private void Receive(TcpClient tcp, string host, int port, Game game, int wait)
    {
        try
        {
            if (!tcp.ConnectAsync(host, port).Wait(wait))
            {
                Post(tcp, () => { Close(); if (socketListener != null) socketListener.OnSocketManagerTimeOut("Connect time out"); });
                return;
            }
            Post(tcp, () => { if (game != null) game.SocketReady(); });
            StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string message = line;
                Post(tcp, () => { if (socketListener != null) socketListener.SocketReceiveMessage(message); });
            }
            Lost(tcp, "Closed by the server");
        }
        catch (Exception e)
        {
            Lost(tcp, (e.InnerException ?? e).Message);
        }
    }

    private void Lost(TcpClient tcp, string errMsg)
    {
        Post(tcp, () => { Close(); if (socketListener != null) socketListener.OnSocketManagerDisconnect(errMsg); });
    }

    // Queues a call for the main thread, to be made only if the connection is still the current one.
    private void Post(TcpClient tcp, Action call)
    {
        lock (calls)
        {
            calls.Enqueue(() => { if (client == tcp) call(); });
        }
    }

    public void SendPackage(string message)
    {
        if (client == null || !client.Connected)
        {
            Debug.LogWarning("SocketManager: not connected, dropped " + message);
            return;
        }
        byte[] data = Encoding.UTF8.GetBytes(message + "\n");
        try
        {
            client.GetStream().Write(data, 0, data.Length);
        }
        catch (IOException e)
        {
            Debug.LogWarning("SocketManager: " + e.Message + ", dropped " + message);
        }
    }

    /// <summary>Closes the connection and tells the listener why (in Update, as it may be called from any thread).</summary>
    public void Disconnect(string reason)
    {
        Close();
        lock (calls)
        {
            calls.Enqueue(() => { if (socketListener != null) socketListener.SocketDisconnect(reason); });
        }
    }

    private void Close()
    {
        TcpClient tcp = client;
        client = null;
        if (tcp != null)
        {
            tcp.Close();
        }
    }

    void Update()
    {
        while (true)
        {
            Action call;
            lock (calls)
            {
                if (calls.Count == 0)
                {
                    return;
                }
                call = calls.Dequeue();
            }
            call();
        }
    }

    void OnDestroy()
    {
        Close();
    }

    protected static T Create<T>(string name) where T : SocketManager
    {
        GameObject go = new GameObject(name);
        DontDestroyOnLoad(go);
        return go.AddComponent<T>();
    }
}
