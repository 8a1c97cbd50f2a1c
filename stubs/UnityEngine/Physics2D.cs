// Stand-in for the Unity engine's 2D trigger physics (UnityEngine), written for this project's scripts;
// it is not Unity. Box and circle triggers, enter/exit messages and a layer collision matrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public Vector2 offset;
        internal abstract bool round { get; }
        /// <summary> Half the box's size, or the circle's radius on both axes, in world units. </summary>
        internal abstract Vector2 half { get; }
        internal Vector2 center => (Vector2)transform.position + new Vector2(offset.x * transform.lossyScale.x, offset.y * transform.lossyScale.y);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override bool round => false;
        internal override Vector2 half => new Vector2(Math.Abs(size.x * transform.lossyScale.x), Math.Abs(size.y * transform.lossyScale.y)) * 0.5f;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool round => true;
        internal override Vector2 half
        {
            get
            {
                float r = radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
                return new Vector2(r, r);
            }
        }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        static (int, int) Pair(int layer1, int layer2) => (Math.Min(layer1, layer2), Math.Max(layer1, layer2));

        /// <summary> Pairs that start to overlap get OnTriggerEnter2D, pairs that stop (or lose a side) OnTriggerExit2D. </summary>
        internal static void Step()
        {
            List<Collider2D> all = Host.Scene().SelectMany(o => o.components).OfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (!ignored.Contains(Pair(all[i].gameObject.layer, all[j].gameObject.layer)) && Overlap(all[i], all[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                Tell(a, "OnTriggerExit2D", b);
                Tell(b, "OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                Tell(a, "OnTriggerEnter2D", b);
                Tell(b, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        static void Tell(Collider2D to, string message, Collider2D other)
        {
            if (!to) return;
            foreach (MonoBehaviour c in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Host.Send(c, message, other);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.round && b.round)
            {
                return Vector2.Distance(a.center, b.center) < a.half.x + b.half.x;
            }
            if (a.round || b.round)
            {
                Collider2D circle = a.round ? a : b, box = a.round ? b : a;
                Vector2 c = circle.center, m = box.center, h = box.half;
                var nearest = new Vector2(Math.Clamp(c.x, m.x - h.x, m.x + h.x), Math.Clamp(c.y, m.y - h.y, m.y + h.y));
                return Vector2.Distance(c, nearest) < circle.half.x;
            }
            return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
        }
    }
}
