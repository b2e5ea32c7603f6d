// Part of the plain stand-in of the Unity engine: 2D colliders, Rigidbody2D and the trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>The shape in world space: a polygon, or (for a circle) one centre point with a radius.</summary>
        internal virtual Vector2[] WorldShape(out float radius)
        {
            radius = 0f;
            return new[] { (Vector2)transform.TransformPoint(m_Offset) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }

        internal override Vector2[] WorldShape(out float radius)
        {
            radius = 0f;
            var o = offset;
            var h = m_Size / 2f;
            return new Vector2[]
            {
                transform.TransformPoint(new Vector2(o.x - h.x, o.y - h.y)), transform.TransformPoint(new Vector2(o.x + h.x, o.y - h.y)),
                transform.TransformPoint(new Vector2(o.x + h.x, o.y + h.y)), transform.TransformPoint(new Vector2(o.x - h.x, o.y + h.y)),
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal override Vector2[] WorldShape(out float radius)
        {
            var s = transform.lossyScale;
            radius = m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return new[] { (Vector2)transform.TransformPoint(offset) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] private Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public Vector2[] points { get => m_Points; set => m_Points = value; }

        internal override Vector2[] WorldShape(out float radius)
        {
            radius = 0f;
            var world = new Vector2[m_Points.Length];
            for (int i = 0; i < world.Length; i++) world[i] = transform.TransformPoint(m_Points[i] + offset);
            return world;
        }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    /// <summary>Only marks its object (and children) as a body for trigger contacts; it does not move anything.</summary>
    public class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType;

        public RigidbodyType2D bodyType { get => m_BodyType; set => m_BodyType = value; }
    }

    /// <summary>
    /// Each frame the enabled colliders of active objects are overlap-tested in world space. A pair where one has a
    /// Rigidbody2D (on it or a parent) and one is a trigger gets OnTriggerEnter2D, OnTriggerStay2D while it lasts and
    /// OnTriggerExit2D when it ends (also by disabling, deactivating or destroying), sent to every MonoBehaviour on both
    /// objects with the other collider.
    /// </summary>
    public static class Physics2D
    {
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>(new PairComparer());

        /// <summary>Pairs by reference: a destroyed collider equals null, but its contact is still its own.</summary>
        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            public int GetHashCode((Collider2D, Collider2D) p) => HashCode.Combine(p.Item1.GetInstanceID(), p.Item2.GetInstanceID());
        }

        internal static void Reset()
        {
            colliders.Clear();
            _contacts.Clear();
        }

        internal static void Run()
        {
            colliders.RemoveAll(c => c.destroyed);
            var live = colliders.FindAll(c => c.isActiveAndEnabled);
            var shapes = new Dictionary<Collider2D, (Vector2[] pts, float r, Rigidbody2D rb)>(ReferenceEqualityComparer.Instance);
            foreach (var c in live)
            {
                var pts = c.WorldShape(out var r);
                shapes[c] = (pts, r, c.attachedRigidbody);
            }
            var now = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
            for (int i = 0; i < live.Count; i++)
            {
                var a = live[i];
                var sa = shapes[a];
                for (int j = i + 1; j < live.Count; j++)
                {
                    var b = live[j];
                    var sb = shapes[b];
                    if (sa.rb == null && sb.rb == null) continue;
                    // Pairs where neither collider is a trigger are skipped, so this stub never
                    // sends OnCollisionEnter2D, OnCollisionStay2D or OnCollisionExit2D and never
                    // pushes bodies apart, unlike Unity, which resolves and reports contacts
                    // between solid colliders when at least one has a Rigidbody2D.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (sa.rb != null && ReferenceEquals(sa.rb, sb.rb)) continue;
                    if (Overlap(sa.pts, sa.r, sb.pts, sb.r)) now.Add((a, b));
                }
            }
            var before = _contacts;
            _contacts = now;
            foreach (var pair in before)
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now)
                Send(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        private static void SendTo(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
                    Lifecycle.Call(mb, message, other, typeof(Collider2D));
        }

        private static bool Overlap(Vector2[] a, float ra, Vector2[] b, float rb)
        {
            bool circleA = a.Length == 1, circleB = b.Length == 1;
            if (circleA && circleB) return Vector2.Distance(a[0], b[0]) <= ra + rb;
            if (circleA) return CircleHitsPolygon(a[0], ra, b);
            if (circleB) return CircleHitsPolygon(b[0], rb, a);
            if (Inside(a[0], b) || Inside(b[0], a)) return true;
            for (int i = 0; i < a.Length; i++)
                for (int j = 0; j < b.Length; j++)
                    if (SegmentsCross(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length])) return true;
            return false;
        }

        private static bool CircleHitsPolygon(Vector2 c, float r, Vector2[] poly)
        {
            if (Inside(c, poly)) return true;
            for (int i = 0; i < poly.Length; i++)
                if (SegmentDistance(c, poly[i], poly[(i + 1) % poly.Length]) <= r) return true;
            return false;
        }

        private static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        private static float Cross(Vector2 o, Vector2 a, Vector2 b) => (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);

        private static bool SegmentsCross(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2), d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            return (d1 == 0 && OnSegment(q1, q2, p1)) || (d2 == 0 && OnSegment(q1, q2, p2)) || (d3 == 0 && OnSegment(p1, p2, q1)) || (d4 == 0 && OnSegment(p1, p2, q2));
        }

        private static bool OnSegment(Vector2 a, Vector2 b, Vector2 p) =>
            Math.Min(a.x, b.x) <= p.x && p.x <= Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= p.y && p.y <= Math.Max(a.y, b.y);

        private static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            var ab = b - a;
            var len = ab.sqrMagnitude;
            var t = len == 0f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / len);
            return Vector2.Distance(p, a + ab * t);
        }
    }
}
