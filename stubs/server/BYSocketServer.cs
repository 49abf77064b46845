// Stand-in for the game's servers on the network: listens on a port of the given host and serves
// each connection its own table (a BYServer driven in the frame loop) or, for the lobby's message
// server, the messages the host gave it and what Broadcast sends. One JSON message a line, as
// SocketManager frames them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class BYSocketServer : MonoBehaviour
{
    /// <summary>One client, and the table it plays at; the table's answers go back on its socket.</summary>
    class Connection : SocketListener
    {
        public TcpClient client;
        public StreamWriter writer;
        public BYServer table;
        public int frames;

        public void SocketReceiveMessage(string message)
        {
            try
            {
                writer.WriteLine(message);
            }
            catch (Exception)
            {
                // Gone: its reader reports it.
            }
        }

        public void SocketDisconnect(string disconnectInfo) { }
        public void OnSocketDisconnect(string message) { }
        public void OnSocketManagerDisconnect(string errMsg) { }
        public void OnSocketManagerTimeOut(string errMsg) { }
    }

    /// <summary>The messages the host gave the server: each client is sent them in the frame after the one it was first seen in.</summary>
    public readonly List<string> messages = new List<string>();
    /// <summary>The port listened on (the one the system chose when asked for 0).</summary>
    public int port;
    private bool tables;
    private TcpListener listener;
    private List<Connection> connections = new List<Connection>();
    // What the connections sent, in order; null when one closed.
    private Queue<KeyValuePair<Connection, string>> heard = new Queue<KeyValuePair<Connection, string>>();

    /// <summary>Starts a server on the host and port of the info, kept across scenes; with tables, each client plays one.</summary>
    public static BYSocketServer Listen(SocketConnectInfo at, bool tables)
    {
        GameObject go = new GameObject(tables ? "BYSocketServer" : "BYSocketServer (lobby messages)");
        DontDestroyOnLoad(go);
        BYSocketServer server = go.AddComponent<BYSocketServer>();
        server.tables = tables;
        server.listener = new TcpListener(IPAddress.Parse(at.host), at.port);
        server.listener.Start();
        server.port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
        Thread thread = new Thread(server.Accept);
        thread.IsBackground = true;
        thread.Start();
        return server;
    }

    public int clients
    {
        get { lock (connections) return connections.Count; }
    }

    /// <summary>Sends a message to every client.</summary>
    public void Broadcast(string message)
    {
        lock (connections)
        {
            foreach (Connection c in connections)
                c.SocketReceiveMessage(message);
        }
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                Connection c = new Connection { client = listener.AcceptTcpClient() };
                c.writer = new StreamWriter(c.client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                lock (connections)
                    connections.Add(c);
                Thread thread = new Thread(() => Read(c));
                thread.IsBackground = true;
                thread.Start();
            }
        }
        catch (Exception)
        {
            // Stopped.
        }
    }

    private void Read(Connection c)
    {
        try
        {
            StreamReader reader = new StreamReader(c.client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
                Heard(c, line);
        }
        catch (Exception)
        {
            // Closed.
        }
        Heard(c, null);
    }

    private void Heard(Connection c, string message)
    {
        lock (heard)
            heard.Enqueue(new KeyValuePair<Connection, string>(c, message));
    }

    void Update()
    {
        lock (connections)
            foreach (Connection c in connections)
                if (++c.frames == 2)
                    foreach (string message in messages) c.SocketReceiveMessage(message);
        lock (heard)
        {
            while (heard.Count > 0)
            {
                KeyValuePair<Connection, string> one = heard.Dequeue();
                Connection c = one.Key;
                if (one.Value == null)
                {
                    lock (connections)
                        connections.Remove(c);
                    c.client.Close();
                    if (c.table != null)
                        Destroy(c.table);
                }
                else if (tables)
                {
                    if (c.table == null)
                    {
                        c.table = gameObject.AddComponent<BYServer>();
                        c.table.socketListener = c;
                    }
                    c.table.SendMessage(one.Value);
                }
            }
        }
    }

    void OnDestroy()
    {
        listener.Stop();
        lock (connections)
        {
            foreach (Connection c in connections)
                c.client.Close();
        }
    }
}
