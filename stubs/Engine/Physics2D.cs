// Stand-in for part of the Unity engine: 2D physics (Rigidbody2D, colliders, ray casts, overlap queries, trigger messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f; // kept, not simulated
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
    }

    // A collider's shape in world space: a circle, or a convex polygon (a box's four transformed corners).
    internal struct Shape
    {
        public bool circle;
        public Vector2 center;
        public float radius;
        public Vector2[] poly;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => _gameObject?.GetComponentInParent<Rigidbody2D>();

        internal virtual Shape GetShape() => new Shape { circle = true, center = transform.TransformPoint(offset), radius = 0f };

        public Bounds bounds => BoundsOf(GetShape());

        internal Bounds BoundsOf(Shape s)
        {
            float z = transform.position.z;
            if (s.circle) return new Bounds(new Vector3(s.center.x, s.center.y, z), new Vector3(2 * s.radius, 2 * s.radius, 0));
            float x0 = s.poly[0].x, x1 = x0, y0 = s.poly[0].y, y1 = y0;
            foreach (var p in s.poly) { x0 = Math.Min(x0, p.x); x1 = Math.Max(x1, p.x); y0 = Math.Min(y0, p.y); y1 = Math.Max(y1, p.y); }
            return new Bounds(new Vector3((x0 + x1) / 2, (y0 + y1) / 2, z), new Vector3(x1 - x0, y1 - y0, 0));
        }

        // How far the shape can reach from the transform's position: a quick test before the exact one.
        internal virtual float Reach(float scale) => offset.magnitude * scale;

        internal bool MayReach(Vector2 p, float margin)
        {
            Vector3 s = transform.lossyScale;
            float r = Reach(Math.Max(Math.Abs(s.x), Math.Abs(s.y))) + margin;
            return (p - (Vector2)transform.position).sqrMagnitude <= r * r + 1e-4f;
        }

        public bool OverlapPoint(Vector2 point) => enabled && _gameObject.activeInHierarchy && Geometry.Contains(GetShape(), point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override float Reach(float scale) => (offset.magnitude + size.magnitude * 0.5f) * scale;

        internal override Shape GetShape()
        {
            var t = transform;
            Vector2 o = offset, h = size * 0.5f;
            return new Shape
            {
                poly = new Vector2[]
                {
                    t.TransformPoint(new Vector3(o.x - h.x, o.y - h.y, 0)), t.TransformPoint(new Vector3(o.x + h.x, o.y - h.y, 0)),
                    t.TransformPoint(new Vector3(o.x + h.x, o.y + h.y, 0)), t.TransformPoint(new Vector3(o.x - h.x, o.y + h.y, 0)),
                }
            };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float Reach(float scale) => (offset.magnitude + radius) * scale;

        internal override Shape GetShape()
        {
            var t = transform;
            Vector3 s = t.lossyScale;
            return new Shape { circle = true, center = t.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    /// <summary>
    /// Unlike Unity's RaycastHit2D, this one holds no normal, fraction or rigidbody; a miss is the
    /// default value, whose collider is null and so converts to false.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static List<Collider2D> Candidates(int layerMask)
        {
            var l = new List<Collider2D>();
            foreach (var c in Engine.Live<Collider2D>())
                if (c.enabled && c._gameObject.activeInHierarchy && ((1 << c._gameObject.layer) & layerMask) != 0) l.Add(c);
            return l;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var all = RaycastAll(origin, direction, distance, layerMask);
            return all.Length > 0 ? all[0] : default;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) => RaycastAll(origin, direction, distance, DefaultRaycastLayers);
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            bool pointQuery = direction.sqrMagnitude == 0f || distance == 0f;
            Vector2 dir = direction.normalized;
            if (distance < 0f) distance = Mathf.Infinity;
            foreach (var c in Candidates(layerMask))
            {
                if (pointQuery && !c.MayReach(origin, 0f)) continue;
                var s = c.GetShape();
                if (pointQuery)
                {
                    if (Geometry.Contains(s, origin)) hits.Add(new RaycastHit2D { collider = c, point = origin, distance = 0f });
                }
                else if (Geometry.Ray(s, origin, dir, distance, out float t))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var circle = new Shape { circle = true, center = point, radius = radius };
            return Candidates(layerMask).Where(c => c.MayReach(point, radius) && Geometry.Overlap(circle, c.GetShape())).ToArray();
        }

        // Trigger messages. As in Unity, a pair only reports when at least one collider is a trigger
        // and at least one of them has a Rigidbody2D (on its object or a parent).
        static HashSet<long> overlapping = new HashSet<long>();

        internal static void ResetTriggers() => overlapping.Clear();

        /// <summary>
        /// Only OnTriggerEnter2D is ever sent: unlike Unity, no OnTriggerStay2D comes while a pair
        /// keeps overlapping, and no OnTriggerExit2D comes when it parts, since such a pair just
        /// drops out of the set.
        /// </summary>
        internal static void CheckTriggers()
        {
            // Every layer is taken, so unlike Unity no layer collision matrix keeps any pair of
            // layers from reporting triggers.
            var all = Candidates(AllLayers);
            var shapes = new Dictionary<Collider2D, Shape>();
            var boxes = new Dictionary<Collider2D, Bounds>();
            var body = new Dictionary<Collider2D, Rigidbody2D>();
            // a grid of cells, so that a body's collider is only tested against those near it
            const float cell = 8f;
            var grid = new Dictionary<(int, int), List<Collider2D>>();
            foreach (var c in all)
            {
                var s = c.GetShape();
                shapes[c] = s; boxes[c] = c.BoundsOf(s); body[c] = c.attachedRigidbody;
                foreach (var k in Cells(boxes[c], cell))
                {
                    if (!grid.TryGetValue(k, out var l)) grid[k] = l = new List<Collider2D>();
                    l.Add(c);
                }
            }
            var now = new HashSet<long>();
            var enter = new List<(Collider2D, Collider2D)>();
            foreach (var a in all)
            {
                var rbA = body[a];
                if (rbA == null) continue;
                foreach (var k in Cells(boxes[a], cell))
                    foreach (var b in grid[k])
                    {
                        // A pair of two solid colliders is passed over, so no OnCollisionEnter2D
                        // is ever sent, where Unity would send one for bodies that touch.
                        if (a == b || !(a.isTrigger || b.isTrigger)) continue;
                        if (rbA == body[b]) continue; // parts of the same body
                        long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                        if (now.Contains(key)) continue;
                        Bounds ba = boxes[a], bb = boxes[b];
                        if (ba.min.x > bb.max.x || bb.min.x > ba.max.x || ba.min.y > bb.max.y || bb.min.y > ba.max.y) continue;
                        if (!Geometry.Overlap(shapes[a], shapes[b])) continue;
                        now.Add(key);
                        if (!overlapping.Contains(key)) enter.Add((a, b));
                    }
            }
            overlapping = now;
            foreach (var (a, b) in enter)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static IEnumerable<(int, int)> Cells(Bounds b, float cell)
        {
            int x0 = Mathf.FloorToInt(b.min.x / cell), x1 = Mathf.FloorToInt(b.max.x / cell);
            int y0 = Mathf.FloorToInt(b.min.y / cell), y1 = Mathf.FloorToInt(b.max.y / cell);
            for (int x = x0; x <= x1; x++)
                for (int y = y0; y <= y1; y++)
                    yield return (x, y);
        }

        static void Send(Collider2D to, Collider2D other)
        {
            var go = to._gameObject;
            if (go == null || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
                    Engine.Call(mb, Messages.Get(mb.GetType()).OnTriggerEnter2D, other);
        }
    }

    internal static class Geometry
    {
        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static bool InPoly(Vector2[] p, Vector2 q)
        {
            bool pos = false, neg = false;
            for (int i = 0; i < p.Length; i++)
            {
                float c = Cross(p[(i + 1) % p.Length] - p[i], q - p[i]);
                if (c > 1e-6f) pos = true; else if (c < -1e-6f) neg = true;
                if (pos && neg) return false;
            }
            return pos || neg; // false for a degenerate (zero-area) box
        }

        public static bool Contains(Shape s, Vector2 p) => s.circle ? (p - s.center).sqrMagnitude <= s.radius * s.radius : InPoly(s.poly, p);

        static float SegmentDistance(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 ab = b - a;
            float len2 = ab.sqrMagnitude;
            float t = len2 > 0 ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / len2) : 0f;
            return (a + ab * t - p).magnitude;
        }

        public static bool Overlap(Shape a, Shape b)
        {
            if (a.circle && b.circle) return (a.center - b.center).magnitude <= a.radius + b.radius;
            if (a.circle) return CirclePoly(a, b.poly);
            if (b.circle) return CirclePoly(b, a.poly);
            return !Separated(a.poly, b.poly) && !Separated(b.poly, a.poly);
        }

        static bool CirclePoly(Shape c, Vector2[] p)
        {
            if (InPoly(p, c.center)) return true;
            for (int i = 0; i < p.Length; i++)
                if (SegmentDistance(p[i], p[(i + 1) % p.Length], c.center) <= c.radius) return true;
            return false;
        }

        // Separating axis test over the edge normals of a.
        static bool Separated(Vector2[] a, Vector2[] b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                Vector2 e = a[(i + 1) % a.Length] - a[i], n = new Vector2(-e.y, e.x);
                float amin = float.MaxValue, amax = float.MinValue, bmin = float.MaxValue, bmax = float.MinValue;
                foreach (var v in a) { float d = Vector2.Dot(n, v); amin = Math.Min(amin, d); amax = Math.Max(amax, d); }
                foreach (var v in b) { float d = Vector2.Dot(n, v); bmin = Math.Min(bmin, d); bmax = Math.Max(bmax, d); }
                if (amax < bmin || bmax < amin) return true;
            }
            return false;
        }

        // Distance along a normalized ray to the shape (0 when the origin is inside), within maxDist.
        public static bool Ray(Shape s, Vector2 o, Vector2 d, float maxDist, out float t)
        {
            t = 0f;
            if (s.circle)
            {
                Vector2 f = o - s.center;
                float b = Vector2.Dot(f, d), c = f.sqrMagnitude - s.radius * s.radius;
                if (c <= 0f) return true;
                float disc = b * b - c;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                return t >= 0f && t <= maxDist;
            }
            var p = s.poly;
            float area = 0f;
            for (int i = 0; i < p.Length; i++) area += Cross(p[i], p[(i + 1) % p.Length]);
            if (Math.Abs(area) < 1e-12f) return false;
            float sign = area >= 0 ? 1f : -1f;
            float enter = 0f, exit = maxDist;
            for (int i = 0; i < p.Length; i++)
            {
                Vector2 e = p[(i + 1) % p.Length] - p[i], n = new Vector2(e.y, -e.x) * sign; // outward normal
                float num = Vector2.Dot(n, p[i] - o), den = Vector2.Dot(n, d);
                if (den == 0f) { if (num < 0f) return false; }
                else if (den < 0f) enter = Math.Max(enter, num / den);
                else exit = Math.Min(exit, num / den);
                if (enter > exit) return false;
            }
            t = enter;
            return true;
        }
    }
}
