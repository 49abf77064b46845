/*
 * init connects a TcpClient to the configured host and starts a background thread that reads UTF-8
 * lines into a synchronized queue. Update drains that queue on the main thread into
 * messageListener, and SendPackage writes newline-terminated UTF-8 back on the same stream, so
 * init must run first. AddListener wraps a Lua function as the listener, replacing any earlier
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

using UnityEngine;
using Altelix.Debuger;

/// <summary>
/// Bridges queued string messages to one listener on the main thread, in Update. The messages come
/// from the host process over TCP (ProcessHost in Configer/Platform.txt), one a line; its first line
/// is the player's uid.
/// </summary>
public class WindowsProcess : MonoBehaviour
{


    /// <summary>
    /// A synchronized wrapper, because the reader thread enqueues while Update dequeues on the main
    /// thread.
    /// </summary>
    private Queue receiveQueue = Queue.Synchronized(new Queue());

    public SocketConnectInfo host = SocketConnectInfo.FromPlatform("ProcessHost");
    private TcpClient client;

    private string _uid;

    public System.Action<string> messageListener;

    public void SendPackage(string message)
    {
        byte[] data = Encoding.UTF8.GetBytes(message + "\n");
        // client is set only by init, so this needs a prior init call.
        client.GetStream().Write(data, 0, data.Length);
    }

    void OnDestroy()
    {
        if (client != null)
        {
            client.Close();
        }
    }

    void Update()
    {
        // All queued lines are delivered in one frame; a line dequeued while no listener is set is
        // dropped.
        while (receiveQueue.Count > 0)
        {
            string str = (string)receiveQueue.Dequeue();
            if (messageListener != null)
            {
                messageListener(str);
            }
        }
    }

    public void init()
    {
        client = new TcpClient(host.host, host.port);
        Thread thread = new Thread(Receive);
        // As a background thread, it does not keep the process alive on exit.
        thread.IsBackground = true;
        thread.Start();
    }

    private void Receive()
    {
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            // The first line is kept as uid and never queued; uid stays null until it arrives.
            _uid = reader.ReadLine();
            string line;
            // ReadLine returns null once the host closes the stream, which ends the thread; a read
            // error, such as OnDestroy closing the client, is logged and also ends it.
            while ((line = reader.ReadLine()) != null)
            {
                receiveQueue.Enqueue(line);
            }
        }
        catch (System.Exception e)
        {
            Debuger.Log("WindowsProcess: " + e.Message);
        }
    }


    public string uid { get { return _uid; } }
    public void AddListener(LuaInterface.LuaFunction luafunc)
    {
        messageListener = (string str) =>
        {
            luafunc.Call(str);

        };
    }


}
