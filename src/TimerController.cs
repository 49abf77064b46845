using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named timers run by the frame loop: a normal timer calls back once after its delay, a repeat
/// timer every interval. Adding a timer under a name in use replaces that timer.
/// </summary>
public class TimerController : MonoBehaviour
{
    private class Timer
    {
        public float interval;
        public float left;
        public bool repeat;
        public Action<object> callback;
    }

    private static TimerController instance;
    private Dictionary<string, Timer> timers = new Dictionary<string, Timer>();

    public static TimerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("TimerController").AddComponent<TimerController>();
            }
            return instance;
        }
    }

    public void AddNormalTimer(string name, float delay, Action<object> callback)
    {
        timers[name] = new Timer { interval = delay, left = delay, callback = callback };
    }

    public void AddRepeatTimer(string name, float interval, Action<object> callback)
    {
        timers[name] = new Timer { interval = interval, left = interval, repeat = true, callback = callback };
    }

    void Update()
    {
        foreach (KeyValuePair<string, Timer> pair in new List<KeyValuePair<string, Timer>>(timers))
        {
            Timer timer = pair.Value;
            timer.left -= Time.deltaTime;
            if (timer.left > 0)
            {
                continue;
            }
            if (timer.repeat)
            {
                timer.left += timer.interval;
            }
            else
            {
                timers.Remove(pair.Key);
            }
            timer.callback(pair.Key);
        }
    }
}
