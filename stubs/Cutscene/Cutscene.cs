// Stand-in for the Cutscene sequencer package: a cutscene plays its curve clips over time, each
// moving its target through a list of points (a point's z is the heading in degrees) and giving
// the value of its animation curve to the clip's callback or straight to a member of its target
// component; event clips send their message when the time passes them. It can be stopped,
// continued, sped up, looped and played in reverse. Only what the game and its Lua wraps call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum CutsceneClipUpdateMode { UpdateEvent, DirectVar }

/// <summary>A component a clip drives; the sequencer needs nothing of it beyond being one.</summary>
public class CutsceneAction : MonoBehaviour { }

[Serializable]
public class CurveClipCustomProperty
{
    public string name;
    public object value;
}

/// <summary>Sends functionName to target when the cutscene's time passes startTime.</summary>
[Serializable]
public class EventClip
{
    public float startTime;
    public GameObject target;
    public string functionName;
}

/// <summary>Plays another cutscene when the time passes startTime.</summary>
[Serializable]
public class CutsceneEventClip
{
    public float startTime;
    public Cutscene cutscene;
}

/// <summary>A clip from startTime for length seconds: moves the target through its points, at even
/// speed along the way, and evaluates its curve (keys in seconds from the clip's start).</summary>
public class CurveClip
{
    public string name;
    public GameObject target;
    public GameObject[] extraTargets;
    public Component targetComponent;
    public CutsceneAction targetAction;
    public Camera activeCamera;
    public float startTime;
    public float length;
    public bool smoothKeys;
    public string updateEvent;
    public string expression;
    public float lastValue;
    public bool usePreValue;
    public float preValue;
    public bool usePostValue;
    public float postValue;
    public bool activeCalculateOnly;
    public CutsceneClipUpdateMode updateMode;
    public int colorIndex;
    public bool ignoreTarget;
    public Action<float> callback;
    public CurveClipCustomProperty[] customProperties = new CurveClipCustomProperty[0];
    public AnimationCurve animCurve;
    public bool loopClip;
    public Vector3[] points;

    /// <summary>A clip without a curve gets one rising straight from 0 to 1 over its length.</summary>
    public void Init()
    {
        if (animCurve == null) animCurve = AnimationCurve.Linear(0f, 0f, length, 1f);
    }

    /// <summary>The callback sends the value to the target as the updateEvent message.</summary>
    public void bindCallback()
    {
        callback = v => target.SendMessage(updateEvent, v);
    }

    /// <summary>The value at cutscene time t: before the clip its pre value, after it its post value
    /// (a looping clip starts over), where those are used; it is kept as lastValue.</summary>
    public float GetValue(float t)
    {
        float local = t - startTime;
        if (loopClip && length > 0f && local > length) local %= length;
        if (local < 0f && usePreValue) return lastValue = preValue;
        if (local > length && usePostValue) return lastValue = postValue;
        return lastValue = animCurve != null ? animCurve.Evaluate(Mathf.Clamp(local, 0f, length)) : 0f;
    }

    public void SetCustomProperty(string key, object value)
    {
        CurveClipCustomProperty p = customProperties.FirstOrDefault(c => c.name == key);
        if (p == null) customProperties = customProperties.Concat(new[] { p = new CurveClipCustomProperty { name = key } }).ToArray();
        p.value = value;
    }

    public object GetCustomProperty(string key)
    {
        CurveClipCustomProperty p = customProperties.FirstOrDefault(c => c.name == key);
        return p != null ? p.value : null;
    }

    public void ClearCustomProperties() { customProperties = new CurveClipCustomProperty[0]; }

    /// <summary>Places the target where the clip is at cutscene time t.</summary>
    public void Apply(float t)
    {
        if (target == null || points == null || points.Length == 0) return;
        float f = length > 0f ? Mathf.Clamp01((t - startTime) / length) : 1f;
        float total = 0f;
        for (int i = 1; i < points.Length; i++) total += Flat(points[i] - points[i - 1]).magnitude;
        float want = f * total;
        Vector3 p = points[points.Length - 1];
        for (int i = 1; i < points.Length; i++)
        {
            float len = Flat(points[i] - points[i - 1]).magnitude;
            if (want <= len || i == points.Length - 1)
            {
                p = Vector3.Lerp(points[i - 1], points[i], len > 0f ? want / len : 1f);
                break;
            }
            want -= len;
        }
        Transform tr = target.transform;
        tr.localPosition = new Vector3(p.x, p.y, tr.localPosition.z);
        tr.localRotation = Quaternion.Euler(0, 0, p.z);
    }

    static Vector3 Flat(Vector3 v) { return new Vector3(v.x, v.y, 0); }
}

public class Cutscene : MonoBehaviour
{
    public static List<string> functionNames = new List<string>();
    public static List<CurveClip> currentStaticClips = new List<CurveClip>();
    public static List<float> currentValues = new List<float>();
    public static List<bool> timeIsOverClipValues = new List<bool>();
    public static bool timeIsOverCurrentClip;

    public string cutsceneName;
    public bool playOnStart = true;
    public bool loop;
    public int loopCount;
    public bool resetOnStop;
    public bool resetPlayCountOnStop;
    public CurveClip[] curves = new CurveClip[0];
    public EventClip[] events = new EventClip[0];
    public CutsceneEventClip[] cutsceneEvents = new CutsceneEventClip[0];
    public float offsetTime;
    public float speedMagnification = 1f;
    public float timer;
    public float startTime;
    public bool playing;
    public bool playReverse;
    public List<CurveClip> finishedCurves = new List<CurveClip>();
    public List<EventClip> finishedEvents = new List<EventClip>();
    public List<CutsceneEventClip> finishedCutsceneEvents = new List<CutsceneEventClip>();
    public int totalPlays;
    public bool doneStartReset;
    public float fTotalTime;
    public bool isFinish;

    public void Awake() { GetTotalTime(); }

    public void Start()
    {
        doneStartReset = true;
        if (playOnStart) Play();
    }

    /// <summary>When the last clip ends.</summary>
    public float GetTotalTime()
    {
        fTotalTime = 0f;
        foreach (CurveClip c in curves) fTotalTime = Mathf.Max(fTotalTime, c.startTime + c.length);
        foreach (EventClip e in events) fTotalTime = Mathf.Max(fTotalTime, e.startTime);
        foreach (CutsceneEventClip e in cutsceneEvents) fTotalTime = Mathf.Max(fTotalTime, e.startTime);
        return fTotalTime;
    }

    public void Play()
    {
        ResetToBeginning();
        startTime = Time.time;
        playing = true;
    }

    public void Main() { Play(); }

    public void Stop()
    {
        playing = false;
        if (resetOnStop) Rewind();
        if (resetPlayCountOnStop) totalPlays = 0;
    }

    public void Continue() { playing = !isFinish; }

    public void Continue(float curTimer)
    {
        timer = curTimer;
        isFinish = false;
        Continue();
    }

    /// <summary>Back to the start of the play (the end, playing in reverse), the clips placed there.</summary>
    public void Rewind()
    {
        timer = playReverse ? GetTotalTime() - offsetTime : offsetTime;
        finishedCurves.Clear();
        finishedEvents.Clear();
        finishedCutsceneEvents.Clear();
        UpdateCutscene(0f, false, playReverse);
    }

    public void ResetToBeginning()
    {
        isFinish = false;
        totalPlays = 0;
        Rewind();
    }

    public void SpeedUp(float magnification) { speedMagnification = magnification; }

    /// <summary>Plays at the new magnification for the given seconds, then at normal speed again.</summary>
    public void SpeedUp(float timeInSeconds, float newMagnification)
    {
        speedMagnification = newMagnification;
        CancelInvoke("ResetSpeed");
        Invoke("ResetSpeed", timeInSeconds);
    }

    public void ResetSpeed() { speedMagnification = 1f; }

    public void Update()
    {
        if (playing) UpdateCutscene(Time.deltaTime * speedMagnification, true, playReverse);
    }

    /// <summary>Moves the time on (back, in reverse) and gives every clip its value there; a normal
    /// step also fires the events passed and ends, or loops, the play at its end.</summary>
    public void UpdateCutscene(float timePassed, bool normal, bool reverse)
    {
        float from = timer;
        timer += reverse ? -timePassed : timePassed;
        foreach (CurveClip c in curves)
        {
            c.Apply(timer);
            float v = c.GetValue(timer);
            if (c.activeCalculateOnly) continue;
            if (c.updateMode == CutsceneClipUpdateMode.DirectVar && c.targetComponent != null) SetDirectVarValue(c, c.targetComponent, v);
            else if (c.callback != null) c.callback(v);
            if (normal && !finishedCurves.Contains(c) && Passed(from, c.startTime + c.length)) finishedCurves.Add(c);
        }
        if (!normal) return;
        foreach (EventClip e in events.Where(e => !finishedEvents.Contains(e) && Passed(from, e.startTime)).ToList())
        {
            finishedEvents.Add(e);
            if (e.target != null) e.target.SendMessage(e.functionName);
        }
        foreach (CutsceneEventClip e in cutsceneEvents.Where(e => !finishedCutsceneEvents.Contains(e) && Passed(from, e.startTime)).ToList())
        {
            finishedCutsceneEvents.Add(e);
            if (e.cutscene != null) e.cutscene.Play();
        }
        if (reverse ? timer > offsetTime : timer < GetTotalTime()) return;
        totalPlays++;
        if (loop && (loopCount <= 0 || totalPlays < loopCount))
        {
            int plays = totalPlays;
            Rewind();
            totalPlays = plays;
            return;
        }
        playing = false;
        isFinish = true;
    }

    bool Passed(float from, float at) { return from < timer ? from < at && at <= timer : timer <= at && at < from; }

    /// <summary>The clips sounding at the time; their values and which clips are over are kept in the static lists.</summary>
    public List<CurveClip> GetCurrentCurveClips(float time)
    {
        currentStaticClips = curves.Where(c => c.startTime <= time && time <= c.startTime + c.length).ToList();
        currentValues = currentStaticClips.Select(c => c.GetValue(time)).ToList();
        timeIsOverClipValues = curves.Select(c => time > c.startTime + c.length).ToList();
        timeIsOverCurrentClip = timeIsOverClipValues.All(over => over);
        return currentStaticClips;
    }

    public List<EventClip> GetCurrentEvents(float time) { return events.Where(e => e.startTime <= time).ToList(); }

    public List<CutsceneEventClip> GetCurrentCutsceneEvents(float time) { return cutsceneEvents.Where(e => e.startTime <= time).ToList(); }

    public CurveClip AddCurveClip(int index) { return InsertCurveClip(index, new CurveClip()); }

    public CurveClip InsertCurveClip(int index, CurveClip curveClip)
    {
        List<CurveClip> list = curves.ToList();
        list.Insert(Mathf.Clamp(index, 0, list.Count), curveClip);
        curves = list.ToArray();
        return curveClip;
    }

    public void RemoveCurveClip(CurveClip curveClip) { curves = curves.Where(c => c != curveClip).ToArray(); }

    public EventClip AddEvent(EventClip eventClip)
    {
        events = events.Concat(new[] { eventClip }).ToArray();
        return eventClip;
    }

    public void DeleteEvent(EventClip eventClip) { events = events.Where(e => e != eventClip).ToArray(); }

    public void DisableAllOverrideCameras()
    {
        foreach (CurveClip c in curves.Where(c => c.activeCamera != null)) c.activeCamera.enabled = false;
    }

    public void SetOverrideCameraState(CurveClip overrideCamCurveClip, bool state) { overrideCamCurveClip.activeCamera.enabled = state; }

    /// <summary>A clip with a member to set and no message to send sets that member directly.</summary>
    public void FixUpdateMode()
    {
        foreach (CurveClip c in curves)
        {
            c.updateMode = string.IsNullOrEmpty(c.updateEvent) && !string.IsNullOrEmpty(c.expression) ? CutsceneClipUpdateMode.DirectVar : CutsceneClipUpdateMode.UpdateEvent;
        }
    }

    /// <summary>Sets the clip's expression (a field or property) on the instance to the value.</summary>
    public bool SetDirectVarValue(CurveClip curveClip, object instance, float value)
    {
        if (instance == null || string.IsNullOrEmpty(curveClip.expression)) return false;
        SetPropertyOrField(instance, curveClip.expression, value);
        return true;
    }

    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public object GetPropertyOrField(object instance, string propertyName)
    {
        FieldInfo f = instance.GetType().GetField(propertyName, Members);
        return f != null ? f.GetValue(instance) : instance.GetType().GetProperty(propertyName, Members).GetValue(instance, null);
    }

    public void SetPropertyOrField(object instance, string propertyName, object value)
    {
        FieldInfo f = instance.GetType().GetField(propertyName, Members);
        if (f != null) f.SetValue(instance, Convert.ChangeType(value, f.FieldType));
        else
        {
            PropertyInfo p = instance.GetType().GetProperty(propertyName, Members);
            p.SetValue(instance, Convert.ChangeType(value, p.PropertyType), null);
        }
    }

    public MethodInfo GetIndexedMethod(object instance, string propertyName, int indexCount)
    {
        return instance.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == propertyName && m.GetParameters().Length == indexCount);
    }

    /// <summary>Makes the camera the one enabled camera.</summary>
    public static void SetActiveCamera(Camera cam)
    {
        foreach (Camera c in FindObjectsOfType<Camera>()) c.enabled = c == cam;
    }

    public static bool IsInArray(object obj, object arr)
    {
        IEnumerable items = arr as IEnumerable;
        return items != null && items.Cast<object>().Contains(obj);
    }

    /// <summary>Minutes and seconds, e.g. 01:05.50.</summary>
    public static string FormatTime(float time)
    {
        return string.Format("{0:00}:{1:00.00}", (int)(time / 60f), time % 60f);
    }

    public static Cutscene Find(string cutsceneName)
    {
        return FindObjectsOfType<Cutscene>().FirstOrDefault(c => c.cutsceneName == cutsceneName);
    }
}
