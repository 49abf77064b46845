// Stand-in for the iTween package: Hash, MoveTo and AudioFrom, run by a component on the moving object each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutExpo, easeOutBounce }

    [NonSerialized] float time, elapsed;
    [NonSerialized] EaseType easeType;
    [NonSerialized] Action<float> apply;

    /// <summary>Pairs of name and value into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (local with "islocal") over "time" seconds.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = args.Contains("islocal") && (bool)args["islocal"];
        Vector3 from = local ? t.localPosition : t.position, to = (Vector3)args["position"];
        Launch(target, args, p =>
        {
            if (local) t.localPosition = from + (to - from) * p;
            else t.position = from + (to - from) * p;
        });
    }

    /// <summary>Sets the object's AudioSource to "volume" and brings it back to its own volume over "time" seconds.</summary>
    public static void AudioFrom(GameObject target, Hashtable args)
    {
        AudioSource source = target.GetComponent<AudioSource>();
        float from = Convert.ToSingle(args["volume"]), to = source.volume;
        Launch(target, args, p => source.volume = Mathf.LerpUnclamped(from, to, p));
    }

    static void Launch(GameObject target, Hashtable args, Action<float> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween.apply = apply;
        apply(0f);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        apply(Ease(t));
        if (t >= 1f) Destroy(this);
    }

    float Ease(float t)
    {
        if (easeType == EaseType.easeOutExpo) return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        float u = t < 2f / d ? t - 1.5f / d : t < 2.5f / d ? t - 2.25f / d : t - 2.625f / d;
        return n * u * u + (t < 2f / d ? 0.75f : t < 2.5f / d ? 0.9375f : 0.984375f);
    }
}
