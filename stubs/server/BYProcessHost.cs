// Stand-in for the PC host process that carries the table's messages: listens on a port of the
// given host; to each bridge (WindowsProcess) it first sends the signed-in player's uid, then it
// relays the lines both ways between the bridge and its own connection to the game server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class BYProcessHost : MonoBehaviour
{
    public int port;
    private TcpListener listener;
    private SocketConnectInfo server;
    private string uid;

    /// <summary>Starts the host process on the host and port of the info, relaying to the game server of the other; kept across scenes.</summary>
    public static BYProcessHost Listen(SocketConnectInfo at, SocketConnectInfo server)
    {
        GameObject go = new GameObject("BYProcessHost");
        DontDestroyOnLoad(go);
        BYProcessHost host = go.AddComponent<BYProcessHost>();
        host.server = server;
        host.uid = ZentezaUser.Instance.uid;
        host.listener = new TcpListener(IPAddress.Parse(at.host), at.port);
        host.listener.Start();
        host.port = ((IPEndPoint)host.listener.LocalEndpoint).Port;
        Thread thread = new Thread(host.Accept);
        thread.IsBackground = true;
        thread.Start();
        return host;
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient bridge = listener.AcceptTcpClient();
                TcpClient game = new TcpClient(server.host, server.port);
                Writer(bridge).WriteLine(uid);
                Relay(bridge, game);
                Relay(game, bridge);
            }
        }
        catch (Exception)
        {
            // Stopped.
        }
    }

    private static StreamWriter Writer(TcpClient to)
    {
        return new StreamWriter(to.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
    }

    // Copies lines from one socket to the other until either closes, then closes both.
    private static void Relay(TcpClient from, TcpClient to)
    {
        Thread thread = new Thread(() =>
        {
            try
            {
                StreamReader reader = new StreamReader(from.GetStream(), Encoding.UTF8);
                StreamWriter writer = Writer(to);
                string line;
                while ((line = reader.ReadLine()) != null)
                    writer.WriteLine(line);
            }
            catch (Exception)
            {
                // One side closed.
            }
            from.Close();
            to.Close();
        });
        thread.IsBackground = true;
        thread.Start();
    }

    void OnDestroy()
    {
        listener.Stop();
    }
}
