// Stand-in for the Cutscene sequencer package: a cutscene plays its curve clips over time, each
// moving its target through a list of points (a point's z is the heading in degrees), and can be
// stopped, continued and sped up. Only what the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a target through its points from startTime for duration seconds, at even speed along the way.</summary>
public class CurveClip
{
    public Transform target;
    public float startTime;
    public float duration;
    public Vector3[] points;

    /// <summary>Places the target where the clip is at cutscene time t.</summary>
    public void Apply(float t)
    {
        if (target == null || points == null || points.Length == 0) return;
        float f = duration > 0f ? Mathf.Clamp01((t - startTime) / duration) : 1f;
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
        target.localPosition = new Vector3(p.x, p.y, target.localPosition.z);
        target.localRotation = Quaternion.Euler(0, 0, p.z);
    }

    static Vector3 Flat(Vector3 v) { return new Vector3(v.x, v.y, 0); }
}

public class Cutscene : MonoBehaviour
{
    public List<CurveClip> curves = new List<CurveClip>();
    public bool playOnStart = true;
    public bool playing;
    public bool isFinish;
    public float timer;
    public float speedMagnification = 1f;

    /// <summary>When the last clip ends.</summary>
    public float GetTotalTime()
    {
        float total = 0f;
        foreach (CurveClip c in curves) total = Mathf.Max(total, c.startTime + c.duration);
        return total;
    }

    void Start()
    {
        if (playOnStart) Play();
    }

    public void Play()
    {
        timer = 0f;
        isFinish = false;
        playing = true;
        foreach (CurveClip c in curves) c.Apply(0f);
    }

    public void Stop() { playing = false; }

    public void Continue() { playing = !isFinish; }

    public void SpeedUp(float magnification) { speedMagnification = magnification; }

    public void ResetSpeed() { speedMagnification = 1f; }

    void Update()
    {
        if (!playing) return;
        timer += Time.deltaTime * speedMagnification;
        foreach (CurveClip c in curves) c.Apply(timer);
        if (timer >= GetTotalTime())
        {
            playing = false;
            isFinish = true;
        }
    }
}
