// Stand-in for DOTween (DG.Tweening): DOTween.To/Sequence and the hidden "[DOTween]" object that ticks tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static GameObject host;
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new ValueTweener<Vector2>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // A runner destroyed by Host.Reset takes its tweens with it; a new one is made on demand.
        static T Add<T>(T tween) where T : Tween
        {
            if (host == null)
            {
                foreach (var old in tweens)
                {
                    old.Drop();
                }
                tweens.Clear();
                // This stub's runner object is not marked DontDestroyOnLoad, while DOTween keeps
                // its [DOTween] object alive across scene loads.
                host = new GameObject("[DOTween]");
                host.AddComponent<DOTweenRunner>();
            }
            tweens.Add(tween);
            return tween;
        }

        // Tweens made during this tick wait for the next one.
        internal static void Tick()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed && tween.owner == null)
                {
                    tween.Update(tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.killed || t.owner != null);
        }
    }

    internal sealed class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick();
        }
    }
}
