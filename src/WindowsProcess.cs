using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Altelix.Debuger;

/// <summary>
/// Bridges queued string messages to one listener on the main thread, in Update.
/// </summary>
public class WindowsProcess : MonoBehaviour
{


    private Queue receiveQueue = new Queue();

    private string _uid;

    public System.Action<string> messageListener;

    public void SendPackage(string message)
    {

    }

    void OnDestroy()
    {


    }

    void Update()
    {
        // Empties the whole queue each frame, delivering messages in arrival order.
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


    }


    public string uid { get { return _uid; } }
    /// <summary>
    /// Replaces any earlier listener rather than adding another.
    /// </summary>
    public void AddListener(LuaInterface.LuaFunction luafunc)
    {
        System.Action<string> func = (string str) =>
        {
            luafunc.Call(str);

        };

        messageListener = func;
    }


}
