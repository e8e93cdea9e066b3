// Stand-in for DOTween (DG.Tweening): tweens, tweeners and sequences and how one of them advances.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only five of DOTween's eases exist in this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        OutBounce
    }

    /// <summary>
    /// DOTween also has WorldAxisAdd and LocalAxisAdd; this stub has only these two, and its
    /// DORotate treats any mode other than Fast as a straight move to the end angles.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal const float Eps = 1e-4f;

        public TweenCallback onUpdate;
        internal TweenCallback onStart, onPlay, onComplete, onKill;
        internal float delay, duration, elapsed, loopStart;
        internal int loops = 1, loop;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, started, killed;
        internal Sequence owner;
        internal UnityEngine.Object target;

        internal abstract void Begin();
        internal abstract void Run(float p);
        internal virtual void Restart()
        {
        }

        internal static void Fire(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Runner tick of a free tween: a completed tween is killed.
        internal void Update(float dt)
        {
            try
            {
                if (Advance(dt) && !killed)
                {
                    Stop(false);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Drop();
            }
        }

        // Moves the tween's clock by dt; true when it has just completed (OnComplete done).
        internal bool Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null)
            {
                Drop();
                return false;
            }
            elapsed += dt;
            if (elapsed < delay - Eps)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                Begin();
                Fire(onStart);
                Fire(onPlay);
            }
            while (!killed)
            {
                float p = Math.Max(0, elapsed - delay - loopStart);
                bool end = p >= duration - Eps;
                Run(end ? duration : p);
                if (killed)
                {
                    return false;
                }
                Fire(onUpdate);
                if (!end || killed)
                {
                    return false;
                }
                loop++;
                if (loops >= 0 && loop >= loops)
                {
                    Fire(onComplete);
                    return true;
                }
                loopStart += duration;
                Restart();
                if (duration < Eps || elapsed - delay - loopStart < Eps)
                {
                    return false;
                }
            }
            return false;
        }

        internal void Reset()
        {
            started = false;
            elapsed = loopStart = 0;
            loop = 0;
        }

        internal virtual void Drop()
        {
            killed = true;
        }

        internal void Stop(bool complete)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Run(duration);
                Fire(onComplete);
            }
            Drop();
            Fire(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        internal float Eased(float p)
        {
            float t = duration > 0 ? Math.Min(1, p / duration) : 1;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2 / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return t * (2 - t);
            }
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> get;
        readonly DOSetter<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly T to;
        T from;

        internal ValueTweener(DOGetter<T> get, DOSetter<T> set, T to, float duration, Func<T, T, float, T> lerp)
        {
            this.get = get;
            this.set = set;
            this.to = to;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            from = get();
        }

        internal override void Run(float p)
        {
            set(lerp(from, to, Eased(p)));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        int index;

        internal void Add(Tween tween, TweenCallback call, float length)
        {
            items.Add((duration, tween, call));
            duration += length;
        }

        internal override void Begin()
        {
            Restart();
        }

        internal override void Restart()
        {
            index = 0;
            foreach (var item in items)
            {
                item.tween?.Reset();
            }
        }

        // Plays the items up to time p of this loop; a nested tween runs on the sequence's clock.
        internal override void Run(float p)
        {
            while (index < items.Count && !killed)
            {
                var (at, tween, call) = items[index];
                if (at > p + Eps)
                {
                    return;
                }
                if (tween == null)
                {
                    index++;
                    Fire(call);
                    continue;
                }
                if (!tween.killed && !tween.Advance(p - at - tween.elapsed) && !tween.killed)
                {
                    return;
                }
                index++;
            }
        }

        internal override void Drop()
        {
            killed = true;
            foreach (var item in items)
            {
                item.tween?.Drop();
            }
        }
    }
}
