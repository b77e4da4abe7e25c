// Stands in for the game engine's 2D physics: axis-aligned boxes, gravity, blocking, joints, contacts and queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        const float eps = 1e-4f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>(), overlapping = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { touching.Clear(); overlapping.Clear(); }

        static IEnumerable<T> Live<T>() where T : Behaviour =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().Where(c => c.enabled && !c.destroyed).ToList();

        static float At(Vector2 v, int axis) => axis == 0 ? v.x : v.y;
        static bool InMask(Collider2D c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;
        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);
        static float Overlap(Collider2D a, Collider2D b, int axis) => Math.Min(At(a.max, axis), At(b.max, axis)) - Math.Max(At(a.min, axis), At(b.min, axis));

        /// <summary>
        /// Every collider is tested here as its axis-aligned min/max box, and the hit carries only
        /// the collider, with point, normal and distance left at their defaults. Unity tests the
        /// real shape and fills those fields.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction * (1f / (float)Math.Sqrt(direction.sqrMagnitude));
            Collider2D best = null;
            float bestT = distance;
            foreach (Collider2D c in Live<Collider2D>().Where(c => InMask(c, layerMask)))
            {
                float enter = 0f, exit = float.MaxValue;
                for (int axis = 0; axis < 2 && enter <= exit; axis++)
                {
                    float o = At(origin, axis), dir = At(d, axis), lo = At(c.min, axis), hi = At(c.max, axis);
                    if (Math.Abs(dir) < 1e-9f) { if (o < lo || o > hi) enter = float.MaxValue; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= bestT) { best = c; bestT = enter; }
            }
            return new RaycastHit2D { collider = best };
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in Live<Collider2D>().Where(c => InMask(c, layerMask)))
            {
                float dx = point.x - Math.Clamp(point.x, c.min.x, c.max.x), dy = point.y - Math.Clamp(point.y, c.min.y, c.max.y);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        // Moves every body by its velocity, first along x and then along y, stopping at the solid colliders in its way.
        internal static void Step()
        {
            var carried = new Dictionary<Rigidbody2D, Rigidbody2D>();
            foreach (FixedJoint2D j in Live<FixedJoint2D>())
            {
                Rigidbody2D own = j.GetComponent<Rigidbody2D>(), other = j.connectedBody;
                if (own != null && other != null && other != own && other.gameObject.activeInHierarchy) carried[other] = own;
            }
            var solids = Live<Collider2D>().Where(c => !c.isTrigger).ToList();
            var contacts = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Rigidbody2D>().ToList())
            {
                if (carried.ContainsKey(body)) continue;
                var group = carried.Where(p => p.Value == body).Select(p => p.Key).Prepend(body).ToList();
                var mine = solids.Where(c => group.Any(g => g.gameObject == c.gameObject)).ToList();
                var others = solids.Except(mine).ToList();
                // Gravity here is a fixed -9.81 on y rather than Physics2D.gravity. A blocked axis
                // simply has its velocity zeroed, with no mass, friction or bounce.
                Vector2 v = body.velocity + new Vector2(0f, -9.81f * body.gravityScale * Time.deltaTime);
                for (int axis = 0; axis < 2; axis++)
                {
                    float want = At(v, axis) * Time.deltaTime, allowed = Math.Abs(want);
                    var hits = new List<(Collider2D, Collider2D, float)>();
                    foreach (Collider2D a in mine)
                        foreach (Collider2D b in others)
                        {
                            if (want == 0f || Overlap(a, b, 1 - axis) <= eps) continue;
                            float gap = want > 0 ? At(b.min, axis) - At(a.max, axis) : At(a.min, axis) - At(b.max, axis);
                            if (gap < -eps) continue;
                            hits.Add((a, b, Math.Max(gap, 0f)));
                            allowed = Math.Min(allowed, Math.Max(gap, 0f));
                        }
                    float moved = Math.Sign(want) * allowed;
                    Vector2 step = axis == 0 ? new Vector2(moved, 0f) : new Vector2(0f, moved);
                    foreach (Rigidbody2D g in group) g.transform.position = g.transform.position + (Vector3)step;
                    if (allowed >= Math.Abs(want)) continue;
                    v = axis == 0 ? new Vector2(0f, v.y) : new Vector2(v.x, 0f);
                    foreach (var (a, b, gap) in hits) if (gap <= allowed + eps) contacts.Add(Pair(a, b));
                }
                body.velocity = v;
            }
            // Only enter messages are raised here, for collisions and below for triggers. Unity
            // also sends the Stay and Exit messages, which this stub never sends.
            foreach (var (a, b) in contacts.Except(touching).ToList())
            {
                Tell(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Tell(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            touching = contacts;

            var live = Live<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && Overlap(a, b, 0) > eps && Overlap(a, b, 1) > eps) now.Add(Pair(a, b));
                }
            foreach (var (a, b) in now.Except(overlapping).ToList())
            {
                Tell(a.gameObject, "OnTriggerEnter2D", b);
                Tell(b.gameObject, "OnTriggerEnter2D", a);
            }
            overlapping = now;
        }

        static void Tell(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, arg);
        }
    }
}
