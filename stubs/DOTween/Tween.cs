// Stand-in for DOTween's tweens (Tween, Tweener, TweenerCore) and the hidden updater that advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, started, active = true;
        internal TweenCallback onComplete;

        /// <summary>Takes the start value and, for a speed-based tween, turns the speed into a duration.</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the value at the given eased position (0 start, 1 end).</summary>
        internal abstract void Apply(float position);

        internal void Step(float dt)
        {
            // A tween whose target was destroyed dies with it.
            if (target is UnityEngine.Object && !(UnityEngine.Object)target) active = false;
            if (!active) return;
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            float t = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
            Apply(DOTween.Evaluate(ease, t));
            if (t < 1f) return;
            active = false;
            if (onComplete != null) onComplete();
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>Runs from the end value to the current one, jumping to the end value now.</summary>
        internal abstract void SetFrom();
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        /// <summary>The duration given to the tween is read as units per second.</summary>
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static T From<T>(this T t) where T : Tweener { t.SetFrom(); return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete, it first jumps to its end and completes.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete) t.Step(float.PositiveInfinity);
            t.active = false;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal Func<T1, T2, T2> diff;           // start, end -> change
        internal Func<T1, T2, float, T1> add;     // start + change * position
        internal Func<T2, float> length;          // size of a change, for speed-based tweens
        bool fromSet;

        internal override void Startup()
        {
            if (!fromSet) startValue = getter();
            changeValue = diff(startValue, endValue);
            if (speedBased) duration = duration > 0f ? length(changeValue) / duration : 0f;
        }

        internal override void Apply(float position) { setter(add(startValue, changeValue, position)); }

        internal override void SetFrom()
        {
            T1 from = (T1)(object)endValue;
            endValue = (T2)(object)getter();
            startValue = from;
            fromSet = true;
            setter(from);
        }

        public Tweener ChangeStartValue(object newStartValue, float newDuration)
        {
            startValue = (T1)newStartValue;
            fromSet = true;
            return Rewind(newDuration);
        }

        public Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            return ChangeEndValue(newEndValue, -1f, snapStartValue);
        }

        public Tweener ChangeEndValue(object newEndValue, float newDuration, bool snapStartValue)
        {
            endValue = (T2)newEndValue;
            if (snapStartValue)
            {
                startValue = getter();
                fromSet = true;
            }
            return Rewind(newDuration);
        }

        public Tweener ChangeValues(object newStartValue, object newEndValue, float newDuration)
        {
            endValue = (T2)newEndValue;
            return ChangeStartValue(newStartValue, newDuration);
        }

        /// <summary>Starts the tween over with its new values; a negative duration keeps the old one.</summary>
        Tweener Rewind(float newDuration)
        {
            if (newDuration >= 0f) duration = newDuration;
            elapsed = 0f;
            started = false;
            return this;
        }
    }

    /// <summary>Made on first use, kept across scene loads, made again when the world was cleared.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        [NonSerialized] readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (!instance)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(t);
        }

        internal static void Kill(object target, bool complete)
        {
            if (!instance) return;
            foreach (Tween t in instance.tweens.ToArray())
            {
                if (t.target != target) continue;
                if (complete) t.Step(float.PositiveInfinity);
                t.active = false;
            }
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray()) t.Step(Time.deltaTime);
            tweens.RemoveAll(t => !t.active);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct ColorOptions { }
    public struct NoOptions { }
}
