// Stand-in for DOTween (DG.Tweening): the settings, Kill and shortcut extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// Loops here always restart from the start value; this stub has no SetLoops overload
        /// taking a LoopType, which DOTween uses for yoyo and incremental loops.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        // The appended tween leaves the runner and is driven by the sequence only.
        public static Sequence Append(this Sequence s, Tween t)
        {
            t.owner = s;
            s.Add(t, null, t.delay + t.duration * Math.Max(t.loops, 1));
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Add(null, null, interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(null, callback, 0);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.Stop(complete);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener On(UnityEngine.Object target, Tweener t)
        {
            t.target = target;
            return t;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return On(t, DOTween.To(() => t.position, v => t.position = Snap(v, snapping), endValue, duration));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return On(t, DOTween.To(() => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return On(t, DOTween.To(() => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return On(t, DOTween.To(() => t.localPosition, v => t.localPosition = v, endValue, duration));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return On(t, DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration));
        }

        // Tweens a 0..1 factor; the start angles are read when it starts. Fast takes the short way round.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = Vector3.zero, to = endValue;
            return On(t, DOTween.To(() =>
            {
                from = t.eulerAngles;
                if (mode == RotateMode.Fast)
                {
                    Vector3 d = endValue - from;
                    to = from + new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                }
                return 0f;
            }, p => t.eulerAngles = from + (to - from) * p, 1f, duration));
        }

        static float Wrap(float d)
        {
            return ((d % 360) + 540) % 360 - 180;
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return On(r, DOTween.To(() => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), endValue, duration));
        }

        public static Tweener DOFade(this Image i, float endValue, float duration)
        {
            return On(i, DOTween.To(() => i.color.a, a => i.color = new Color(i.color.r, i.color.g, i.color.b, a), endValue, duration));
        }

        public static Tweener DOValue(this Slider s, float endValue, float duration, bool snapping = false)
        {
            return On(s, DOTween.To(() => s.value, v => s.value = snapping ? MathF.Round(v) : v, endValue, duration));
        }
    }
}
