// Stand-in for the game engine's 2D physics: box and circle colliders, trigger enter and exit
// messages between overlapping colliders, and Physics2D.Raycast. Nothing is pushed or blocked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 Center => transform.TransformPoint(offset);

        /// <summary>Entered by a ray at distance t along the unit direction; 0 when the ray starts inside.</summary>
        internal abstract bool Cast(Vector2 origin, Vector2 direction, out float t);

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>Half size and axes in the world, turned with the transform.</summary>
        internal (Vector2 half, Vector2 ax, Vector2 ay) Frame()
        {
            Vector3 scale = transform.lossyScale;
            return (new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2,
                transform.rotation * Vector3.right, transform.rotation * Vector3.up);
        }

        internal Vector2 ToLocal(Vector2 point, Vector2 ax, Vector2 ay)
        {
            Vector2 d = point - Center;
            return new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay));
        }

        internal override bool Cast(Vector2 origin, Vector2 direction, out float t)
        {
            var (half, ax, ay) = Frame();
            Vector2 o = ToLocal(origin, ax, ay);
            Vector2 d = new Vector2(Vector2.Dot(direction, ax), Vector2.Dot(direction, ay));
            float near = 0, far = float.PositiveInfinity;
            t = 0;
            foreach (var (oc, dc, h) in new[] { (o.x, d.x, half.x), (o.y, d.y, half.y) })
            {
                if (Math.Abs(dc) < 1e-9f)
                {
                    if (Math.Abs(oc) > h) return false;
                    continue;
                }
                float t1 = (-h - oc) / dc, t2 = (h - oc) / dc;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            t = near;
            return near <= far;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override bool Cast(Vector2 origin, Vector2 direction, out float t)
        {
            Vector2 m = origin - Center;
            float r = WorldRadius, b = Vector2.Dot(m, direction), c = Vector2.Dot(m, m) - r * r;
            t = 0;
            if (c <= 0) return true;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            return true;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        static readonly List<(Collider2D a, Collider2D b)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>The nearest collider on the layers of the mask; a ray that starts inside one hits it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders.Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0))
                if (c.Cast(origin, dir, out float t) && t <= distance && t < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
            if (hit.collider == null) hit.distance = 0;
            return hit;
        }

        /// <summary>Sends OnTriggerEnter2D and OnTriggerExit2D to the scripts of both objects of each pair that starts or stops overlapping.</summary>
        internal static void Simulate()
        {
            Collider2D[] live = Colliders.Where(c => c.Live).ToArray();
            foreach (var pair in touching.ToArray())
                if (!pair.a.Live || !pair.b.Live || !Overlap(pair.a, pair.b))
                {
                    touching.Remove(pair);
                    Notify("OnTriggerExit2D", pair.a, pair.b);
                }
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    var pair = (live[i], live[j]);
                    // Here any two overlapping colliders on different objects count as touching,
                    // with no isTrigger or Rigidbody2D involved. Unity sends trigger messages only
                    // when one collider is a trigger and one of the two objects has a Rigidbody2D.
                    if (pair.Item1.gameObject == pair.Item2.gameObject || touching.Contains(pair) || !Overlap(pair.Item1, pair.Item2)) continue;
                    touching.Add(pair);
                    Notify("OnTriggerEnter2D", pair.Item1, pair.Item2);
                }
            Colliders.RemoveAll(c => c.destroyed);
        }

        static void Notify(string message, Collider2D a, Collider2D b)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                if (!self.destroyed && self.gameObject.activeInHierarchy)
                    foreach (MonoBehaviour script in self.gameObject.Components.OfType<MonoBehaviour>())
                        script.Send(message, other);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return (ca.Center - cb.Center).magnitude < ca.WorldRadius + cb.WorldRadius;
            if (a is BoxCollider2D ba && b is BoxCollider2D bb) return BoxesOverlap(ba, bb);
            var (box, circle) = a is BoxCollider2D x ? (x, (CircleCollider2D)b) : ((BoxCollider2D)b, (CircleCollider2D)a);
            var (half, ax, ay) = box.Frame();
            Vector2 local = box.ToLocal(circle.Center, ax, ay);
            Vector2 outside = new Vector2(Math.Max(Math.Abs(local.x) - half.x, 0), Math.Max(Math.Abs(local.y) - half.y, 0));
            return outside.magnitude < circle.WorldRadius;
        }

        /// <summary>Separating axes: the two axes of each box.</summary>
        static bool BoxesOverlap(BoxCollider2D a, BoxCollider2D b)
        {
            var fa = a.Frame();
            var fb = b.Frame();
            Vector2 between = b.Center - a.Center;
            foreach (Vector2 axis in new[] { fa.ax, fa.ay, fb.ax, fb.ay })
            {
                float ra = fa.half.x * Math.Abs(Vector2.Dot(fa.ax, axis)) + fa.half.y * Math.Abs(Vector2.Dot(fa.ay, axis));
                float rb = fb.half.x * Math.Abs(Vector2.Dot(fb.ax, axis)) + fb.half.y * Math.Abs(Vector2.Dot(fb.ay, axis));
                if (Math.Abs(Vector2.Dot(between, axis)) >= ra + rb) return false;
            }
            return true;
        }

        internal static void Reset()
        {
            Colliders.Clear();
            touching.Clear();
        }
    }
}
