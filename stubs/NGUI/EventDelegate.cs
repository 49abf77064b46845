// Stand-in for NGUI's EventDelegate (the callback lists of buttons, toggles, sliders and tweens)
// and NGUITools.SetActive.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;
    public bool oneShot;

    public EventDelegate(Callback call) { callback = call; }

    /// <summary>Runs every delegate of the list, then drops the one-shot ones.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.callback != null) d.callback();
            if (d.oneShot) list.Remove(d);
        }
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate found = list.Find(d => d.callback == callback);
        if (found != null) return found;
        found = new EventDelegate(callback);
        list.Add(found);
        return found;
    }

    /// <summary>
    /// Its copy in an Instantiate: a delegate on a copied object calls the copy, as Unity
    /// remaps a serialized delegate's target.
    /// </summary>
    internal EventDelegate CopyFor(System.Func<object, object> map)
    {
        object target = callback != null ? map(callback.Target) : null;
        if (target == null || target == callback.Target) return this;
        return new EventDelegate((Callback)System.Delegate.CreateDelegate(typeof(Callback), target, callback.Method)) { oneShot = oneShot };
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        return Add(list, callback);
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        list.Clear();
        list.Add(del);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
