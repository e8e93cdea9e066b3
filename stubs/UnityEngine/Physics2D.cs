// Stand-in for Unity's 2D physics (Physics2D, Collider2D, BoxCollider2D): overlap queries and trigger enter messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal abstract Vector2 LocalSize { get; }

        internal void WorldBox(out Vector2 min, out Vector2 max)
        {
            Vector2 c = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            // These boxes ignore the transform's rotation, whereas Unity's BoxCollider2D turns
            // with its transform.
            Vector2 half = new Vector2(LocalSize.x * Mathf.Abs(s.x), LocalSize.y * Mathf.Abs(s.y)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 LocalSize => size;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            // The angle argument is ignored and the box stays axis-aligned, whereas Unity rotates
            // the query box by that angle.
            Vector2 min = point - size * 0.5f, max = point + size * 0.5f;
            return Query(layerMask, (a, b) => Boxes(a, b, min, max));
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Query(layerMask, (min, max) =>
            {
                float dx = point.x - Mathf.Clamp(point.x, min.x, max.x), dy = point.y - Mathf.Clamp(point.y, min.y, max.y);
                return dx * dx + dy * dy <= radius * radius;
            });
        }

        static bool Boxes(Vector2 min1, Vector2 max1, Vector2 min2, Vector2 max2)
        {
            return min1.x <= max2.x && min2.x <= max1.x && min1.y <= max2.y && min2.y <= max1.y;
        }

        static Collider2D[] Query(int layerMask, Func<Vector2, Vector2, bool> hit)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Host.Live<Collider2D>())
            {
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    c.WorldBox(out Vector2 min, out Vector2 max);
                    if (hit(min, max))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        internal static void EngineStep()
        {
            List<Collider2D> all = Host.Live<Collider2D>().FindAll(c => c.enabled);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Only trigger-against-solid pairs on different objects are tested, and only
                    // enter messages go out; Unity also sends OnTriggerStay2D and OnTriggerExit2D.
                    if (a.isTrigger == b.isTrigger || a.gameObject == b.gameObject)
                    {
                        continue;
                    }
                    a.WorldBox(out Vector2 min1, out Vector2 max1);
                    b.WorldBox(out Vector2 min2, out Vector2 max2);
                    if (Boxes(min1, max1, min2, max2) && now.Add((a, b)) && !s_Touching.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            s_Touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                a.gameObject.Message("OnTriggerEnter2D", b);
                b.gameObject.Message("OnTriggerEnter2D", a);
            }
        }
    }
}
