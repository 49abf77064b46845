using UnityEngine;

/// <summary>A quadratic Bezier curve from start through the pull of control to end.</summary>
public class Bezier2
{
    private Vector3 start;
    private Vector3 control;
    private Vector3 end;

    public Bezier2(Vector3 start, Vector3 control, Vector3 end)
    {
        this.start = start;
        this.control = control;
        this.end = end;
    }

    /// <summary>The point at t, from 0 (start) to 1 (end).</summary>
    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        return u * u * start + 2f * u * t * control + t * t * end;
    }
}
