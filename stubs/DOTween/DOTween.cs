// Stand-in for DOTween's entry points: DOTween.To, the Ease curves and the DO* shortcuts on engine objects.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lists only six eases, while DOTween's Ease enum has many more (the Sine, Expo,
    /// Circ and Bounce families among them) and starts with Unset, so the numeric values here
    /// differ from DOTween's.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic, InBack, OutBack, OutElastic }

    public static class DOTween
    {
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make<int, NoOptions>(null, getter, setter, endValue, duration, (s, e) => e - s, (s, c, t) => s + Mathf.RoundToInt(c * t), c => Math.Abs(c));
        }

        internal static TweenerCore<T, T, TOptions> Make<T, TOptions>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> diff, Func<T, T, float, T> add, Func<T, float> length) where TOptions : struct
        {
            var t = new TweenerCore<T, T, TOptions> { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration, diff = diff, add = add, length = length };
            DOTweenComponent.Add(t);
            return t;
        }

        /// <summary>The eased position (0 to 1, overshooting for Back and Elastic) at the given time fraction.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                case Ease.OutElastic: return t == 0f || t == 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                default: return t * (2f - t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static TweenerCore<float, float, NoOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.Make<float, NoOptions>(target, getter, setter, endValue, duration, (s, e) => e - s, (s, c, t) => s + c * t, Math.Abs);
        }

        static TweenerCore<Vector3, Vector3, NoOptions> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return DOTween.Make<Vector3, NoOptions>(target, getter, setter, endValue, duration, (s, e) => e - s, (s, c, t) => s + c * t, c => c.magnitude);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<float, float, NoOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static TweenerCore<float, float, NoOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Make<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration,
                (s, e) => new Color(e.r - s.r, e.g - s.g, e.b - s.b, e.a - s.a),
                (s, c, t) => new Color(s.r + c.r * t, s.g + c.g * t, s.b + c.b * t, s.a + c.a * t), null);
        }

        public static TweenerCore<float, float, NoOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }

        /// <summary>Kills the tweens of this target; with complete, each first jumps to its end and completes.</summary>
        public static void DOKill(this Component target, bool complete)
        {
            DOTweenComponent.Kill(target, complete);
        }
    }
}
