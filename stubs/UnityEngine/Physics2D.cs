// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D (box, circle, polygon), Physics2D (a plain
// step: gravity, velocity, push-out from solid colliders with friction, trigger and collision
// messages; point, circle and ray queries), Collision2D, RaycastHit2D. Not a real solver: boxes
// collide as turned rectangles (separating axes), circles and polygons by their world axis-aligned
// bounds, and contacts never spin a body.
using System.Collections.Generic;

namespace UnityEngine {
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public sealed class Rigidbody2D : Component {
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public Vector2 velocity { get; set; }
        /// <summary>
        /// Setting this never turns the body in this stub, because Simulate does not read it.
        /// Unity's dynamic bodies rotate by it each step.
        /// </summary>
        public float angularVelocity { get; set; } // kept for the callers; contacts never spin a body
        public float gravityScale { get; set; } = 1f;
        /// <summary>
        /// Mass is always 1 and read-only in this stub. In Unity the mass of a Rigidbody2D can be
        /// set, so forces and contacts there can depend on other values.
        /// </summary>
        public float mass { get; } = 1f;

        internal Vector2 force;
        internal bool hasMove;
        internal Vector2 moveTarget;

        public Vector2 position {
            get { Vector3 p = transform.position; return new Vector2(p.x, p.y); }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // A continuous force: applied over the next physics step (velocity += F / mass * dt).
        public void AddForce(Vector2 force) {
            this.force = this.force + force;
        }

        // Applied at the next physics step.
        public void MovePosition(Vector2 position) {
            moveTarget = position;
            hasMove = true;
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds {
            get {
                Physics2D.Box b = WorldBox();
                return new Bounds(new Vector3((b.x0 + b.x1) / 2, (b.y0 + b.y1) / 2, transform.position.z),
                    new Vector3(b.x1 - b.x0, b.y1 - b.y0, 0));
            }
        }

        public bool OverlapPoint(Vector2 point) {
            return Contains(point);
        }

        internal virtual Physics2D.Box WorldBox() {
            return Physics2D.BoxOf(new[] { World(Vector2.zero) });
        }

        internal virtual bool Contains(Vector2 p) {
            return WorldBox().Contains(p.x, p.y);
        }

        // The shape's world corners in order round it, as contacts see it: its bounds' by default.
        internal virtual Vector2[] Outline() {
            Physics2D.Box b = WorldBox();
            return new[] { new Vector2(b.x0, b.y0), new Vector2(b.x1, b.y0), new Vector2(b.x1, b.y1), new Vector2(b.x0, b.y1) };
        }

        internal Vector2 World(Vector2 local) {
            Vector3 w = transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0));
            return new Vector2(w.x, w.y);
        }
    }

    public sealed class BoxCollider2D : Collider2D {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        Vector2[] Corners() {
            float hx = size.x / 2, hy = size.y / 2;
            return new[] { World(new Vector2(-hx, -hy)), World(new Vector2(hx, -hy)), World(new Vector2(-hx, hy)) };
        }

        internal override Physics2D.Box WorldBox() {
            return Physics2D.BoxOf(Outline());
        }

        // The box turned and scaled with its object.
        internal override Vector2[] Outline() {
            Vector2[] c = Corners();
            return new[] { c[0], c[1], c[1] + c[2] - c[0], c[2] };
        }

        // Exact test in the box's own frame (rotation and scale included).
        internal override bool Contains(Vector2 p) {
            Vector2[] c = Corners();
            Vector2 e1 = c[1] - c[0], e2 = c[2] - c[0], d = p - c[0];
            float u = (d.x * e1.x + d.y * e1.y) / (e1.x * e1.x + e1.y * e1.y);
            float v = (d.x * e2.x + d.y * e2.y) / (e2.x * e2.x + e2.y * e2.y);
            return u >= -1e-5f && u <= 1 + 1e-5f && v >= -1e-5f && v <= 1 + 1e-5f;
        }
    }

    public sealed class CircleCollider2D : Collider2D {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius() {
            Vector3 s = transform.lossyScale;
            return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        internal override Physics2D.Box WorldBox() {
            Vector2 c = World(Vector2.zero);
            float r = WorldRadius();
            return new Physics2D.Box { x0 = c.x - r, y0 = c.y - r, x1 = c.x + r, y1 = c.y + r };
        }

        internal override bool Contains(Vector2 p) {
            Vector2 d = p - World(Vector2.zero);
            float r = WorldRadius();
            return d.x * d.x + d.y * d.y <= r * r;
        }
    }

    public sealed class PolygonCollider2D : Collider2D {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        Vector2[] WorldPoints() {
            Vector2[] w = new Vector2[points.Length];
            for (int i = 0; i < w.Length; i++) w[i] = World(points[i]);
            return w;
        }

        internal override Physics2D.Box WorldBox() {
            return points.Length == 0 ? base.WorldBox() : Physics2D.BoxOf(WorldPoints());
        }

        // Point in the polygon itself (crossing test); collisions use its bounds.
        internal override bool Contains(Vector2 p) {
            Vector2[] w = WorldPoints();
            bool inside = false;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++) {
                if ((w[i].y > p.y) != (w[j].y > p.y)
                    && p.x < (w[j].x - w[i].x) * (p.y - w[i].y) / (w[j].y - w[i].y) + w[i].x)
                    inside = !inside;
            }
            return inside;
        }
    }

    // What one side receives: collider is the other side's.
    public class Collision2D {
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics2D {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        const float PenEps = 0.001f;  // overlaps smaller than this are contacts, not penetration
        const float TouchEps = 0.01f; // solid colliders this close count as touching
        const float Friction = 0.4f;  // the default material's, on both sides (no material is set)

        internal struct Box {
            public float x0, y0, x1, y1;
            public bool Contains(float x, float y) { return x >= x0 && x <= x1 && y >= y0 && y <= y1; }
            public float PenX(Box o) { return Mathf.Min(x1, o.x1) - Mathf.Max(x0, o.x0); }
            public float PenY(Box o) { return Mathf.Min(y1, o.y1) - Mathf.Max(y0, o.y0); }
        }

        // Separating-axis test of two convex outlines: the depth of overlap along the axis where it
        // is least (negative: the gap), and that axis as the way out for a (pointing from b to a).
        internal static float Overlap(Vector2[] a, Vector2[] b, out Vector2 normal) {
            float least = float.PositiveInfinity;
            normal = Vector2.zero;
            for (int k = 0; k < 4; k++) {
                Vector2 n = Axis(k < 2 ? a : b, k % 2);
                if (n == Vector2.zero) continue;
                Span(a, n, out float amin, out float amax);
                Span(b, n, out float bmin, out float bmax);
                float o = Mathf.Min(amax, bmax) - Mathf.Max(amin, bmin);
                if (o < least) {
                    least = o;
                    normal = amin + amax < bmin + bmax ? n * -1f : n;
                }
            }
            return least;
        }

        // How far a must go along the unit direction w to clear b (infinite if it never can).
        internal static float Clearance(Vector2[] a, Vector2[] b, Vector2 w) {
            float t = float.PositiveInfinity;
            for (int k = 0; k < 4; k++) {
                Vector2 n = Axis(k < 2 ? a : b, k % 2);
                float wn = w.x * n.x + w.y * n.y;
                if (Mathf.Abs(wn) < 1e-6f) continue;
                Span(a, n, out float amin, out float amax);
                Span(b, n, out float bmin, out float bmax);
                t = Mathf.Min(t, wn > 0 ? (bmax - amin) / wn : (amax - bmin) / -wn);
            }
            return t;
        }

        // The unit normal of edge i (0: corners 0-1, 1: corners 1-2) of an outline.
        static Vector2 Axis(Vector2[] q, int i) {
            Vector2 e = q[i + 1] - q[i];
            float len = Mathf.Sqrt(e.x * e.x + e.y * e.y);
            return len > 0 ? new Vector2(-e.y / len, e.x / len) : Vector2.zero;
        }

        static void Span(Vector2[] q, Vector2 n, out float min, out float max) {
            min = float.PositiveInfinity;
            max = float.NegativeInfinity;
            foreach (Vector2 p in q) {
                float d = p.x * n.x + p.y * n.y;
                min = Mathf.Min(min, d);
                max = Mathf.Max(max, d);
            }
        }

        // Distance from p to a convex outline (0 inside it).
        static float Distance(Vector2[] q, Vector2 p) {
            bool left = false, right = false; // inside when p is on one side of every edge
            float best = float.PositiveInfinity;
            for (int i = 0; i < q.Length; i++) {
                Vector2 a = q[i], e = q[(i + 1) % q.Length] - a, d = p - a;
                float cross = e.x * d.y - e.y * d.x;
                left |= cross > 0;
                right |= cross < 0;
                float ee = e.x * e.x + e.y * e.y;
                float t = ee > 0 ? Mathf.Clamp01((d.x * e.x + d.y * e.y) / ee) : 0;
                Vector2 r = d - e * t;
                best = Mathf.Min(best, Mathf.Sqrt(r.x * r.x + r.y * r.y));
            }
            return left && right ? best : 0;
        }

        internal static Box BoxOf(Vector2[] pts) {
            Box b = new Box { x0 = pts[0].x, y0 = pts[0].y, x1 = pts[0].x, y1 = pts[0].y };
            foreach (Vector2 p in pts) {
                b.x0 = Mathf.Min(b.x0, p.x); b.y0 = Mathf.Min(b.y0, p.y);
                b.x1 = Mathf.Max(b.x1, p.x); b.y1 = Mathf.Max(b.y1, p.y);
            }
            return b;
        }

        class PairComparer : IEqualityComparer<(Collider2D, Collider2D)> {
            public bool Equals((Collider2D, Collider2D) a, (Collider2D, Collider2D) b) {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2)
                    || ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1);
            }
            public int GetHashCode((Collider2D, Collider2D) p) {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1)
                    ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        // Pairs in contact after the last step; the value says whether it is a trigger pair.
        static Dictionary<(Collider2D, Collider2D), bool> pairs = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());

        static Physics2D() {
            EngineHost.Resetting += () => { pairs.Clear(); gravity = new Vector2(0, -9.81f); };
        }

        static List<Collider2D> Colliders() {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>()) // alive, on active objects
                if (c.enabled) list.Add(c);
            return list;
        }

        static bool Dynamic(Rigidbody2D rb) {
            return rb != null && rb.bodyType == RigidbodyType2D.Dynamic;
        }

        /// <summary>
        /// Layers play no part here: every enabled solid collider can block and touch every other.
        /// In Unity, the layer collision matrix can keep chosen layers from colliding or sending
        /// contact messages.
        /// </summary>
        public static void Simulate(float dt) {
            List<Collider2D> all = Colliders();
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) {
                if (rb == null || rb.bodyType == RigidbodyType2D.Static) continue;
                bool dynamic = rb.bodyType == RigidbodyType2D.Dynamic;
                Vector2 move;
                if (rb.hasMove) {
                    move = rb.moveTarget - rb.position;
                    rb.hasMove = false;
                } else {
                    if (dynamic) rb.velocity = rb.velocity + (gravity * rb.gravityScale + rb.force * (1f / rb.mass)) * dt;
                    move = rb.velocity * dt;
                }
                rb.force = Vector2.zero;
                if (!dynamic) {
                    rb.position = rb.position + move;
                    continue;
                }
                List<Collider2D> own = new List<Collider2D>(), others = new List<Collider2D>();
                foreach (Collider2D c in all) {
                    if (c.isTrigger) continue;
                    if (c.attachedRigidbody == rb) own.Add(c); else others.Add(c);
                }
                MoveAxis(rb, own, others, 0, move.x);
                MoveAxis(rb, own, others, 1, move.y);
                PushOut(rb, own, others);
            }
            Contacts();
        }

        // Moves the body along one axis and stops it at the first solid collider it runs into.
        static void MoveAxis(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> others, int axis, float d) {
            if (d == 0) return;
            rb.position = rb.position + (axis == 0 ? new Vector2(d, 0) : new Vector2(0, d));
            Vector2 back = axis == 0 ? new Vector2(d > 0 ? -1 : 1, 0) : new Vector2(0, d > 0 ? -1 : 1);
            foreach (Collider2D o in own) {
                foreach (Collider2D c in others) {
                    Vector2[] a = o.Outline(), b = c.Outline();
                    if (Overlap(a, b, out _) <= PenEps) continue;
                    float pen = Clearance(a, b, back);
                    if (pen <= 0 || pen > Mathf.Abs(d) + PenEps) continue; // overlapped before this move
                    rb.position = rb.position + back * pen;
                    Vector2 v = rb.velocity;
                    rb.velocity = axis == 0 ? new Vector2(0, v.y) : new Vector2(v.x, 0);
                    Rub(rb, back, Mathf.Abs(axis == 0 ? v.x : v.y));
                }
            }
        }

        // Whatever still overlaps goes out along the axis of least penetration.
        static void PushOut(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> others) {
            foreach (Collider2D o in own) {
                foreach (Collider2D c in others) {
                    float pen = Overlap(o.Outline(), c.Outline(), out Vector2 n);
                    if (pen <= PenEps) continue;
                    rb.position = rb.position + n * pen;
                    Vector2 v = rb.velocity;
                    float vn = v.x * n.x + v.y * n.y;
                    if (vn < 0) {
                        rb.velocity = v - n * vn;
                        Rub(rb, n, -vn);
                    }
                }
            }
        }

        // Friction of a stop against the unit normal n that took `stopped` speed off the body: the
        // speed along the contact drops by up to Friction times that (so a body resting on a floor
        // slows by friction x gravity).
        static void Rub(Rigidbody2D rb, Vector2 n, float stopped) {
            Vector2 v = rb.velocity, t = new Vector2(-n.y, n.x);
            float vt = v.x * t.x + v.y * t.y;
            float cut = Mathf.Min(Mathf.Abs(vt), Friction * stopped);
            rb.velocity = v - t * (vt > 0 ? cut : -cut);
        }

        static void Contacts() {
            List<Collider2D> cols = Colliders();
            Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
            Box[] boxes = new Box[cols.Count];
            Vector2[][] outlines = new Vector2[cols.Count][];
            for (int i = 0; i < cols.Count; i++) {
                bodies[i] = cols[i].attachedRigidbody;
                boxes[i] = cols[i].WorldBox();
                outlines[i] = cols[i].Outline();
            }
            var now = new Dictionary<(Collider2D, Collider2D), bool>(new PairComparer());
            for (int i = 0; i < cols.Count; i++) {
                for (int j = i + 1; j < cols.Count; j++) {
                    if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
                    bool trigger = cols[i].isTrigger || cols[j].isTrigger;
                    if (!trigger && !Dynamic(bodies[i]) && !Dynamic(bodies[j])) continue;
                    float m = trigger ? -PenEps : TouchEps;
                    if (boxes[i].PenX(boxes[j]) > -m && boxes[i].PenY(boxes[j]) > -m
                        && Overlap(outlines[i], outlines[j], out _) > -m) now[(cols[i], cols[j])] = trigger;
                }
            }
            var old = pairs;
            pairs = now;
            foreach (var kv in old) {
                if (!now.TryGetValue(kv.Key, out bool t) || t != kv.Value) Send(kv.Key, kv.Value, "Exit2D");
            }
            foreach (var kv in now) {
                Send(kv.Key, kv.Value, old.TryGetValue(kv.Key, out bool t) && t == kv.Value ? "Stay2D" : "Enter2D");
            }
        }

        static void Send((Collider2D, Collider2D) p, bool trigger, string phase) {
            SendTo(p.Item1, p.Item2, trigger, phase);
            SendTo(p.Item2, p.Item1, trigger, phase);
        }

        static void SendTo(Collider2D self, Collider2D other, bool trigger, string phase) {
            if (self == null || other == null || !self.gameObject.activeInHierarchy) return;
            if (trigger) {
                self.gameObject.SendMessage("OnTrigger" + phase, other, SendMessageOptions.DontRequireReceiver);
                return;
            }
            Collision2D col = new Collision2D { collider = other };
            self.gameObject.SendMessage("OnCollision" + phase, col, SendMessageOptions.DontRequireReceiver);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point) {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Colliders())
                if (c.Contains(point)) hits.Add(c);
            return hits.ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Colliders()) {
                float d2;
                if (c is CircleCollider2D circle) {
                    Vector2 d = point - circle.World(Vector2.zero);
                    float r = circle.WorldRadius();
                    d2 = Mathf.Max(0, Mathf.Sqrt(d.x * d.x + d.y * d.y) - r);
                    d2 *= d2;
                } else {
                    d2 = Distance(c.Outline(), point);
                    d2 *= d2;
                }
                if (d2 <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }

        // The nearest collider along the ray; a zero direction finds the front-most one at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            RaycastHit2D best = new RaycastHit2D();
            float len = Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 dir = len > 0 ? direction * (1f / len) : Vector2.zero;
            foreach (Collider2D c in Colliders()) {
                float t;
                if (c.Contains(origin)) t = 0;
                else if (len == 0) continue;
                else if (!RayHit(c, origin, dir, out t)) continue;
                if (best.collider == null || t < best.distance
                    || t == best.distance && c.transform.position.z <= best.collider.transform.position.z)
                    best = new RaycastHit2D { collider = c, distance = t };
            }
            return best;
        }

        static bool RayHit(Collider2D c, Vector2 o, Vector2 d, out float t) {
            if (c is CircleCollider2D circle) {
                Vector2 m = o - circle.World(Vector2.zero);
                float r = circle.WorldRadius();
                float b = m.x * d.x + m.y * d.y, q = m.x * m.x + m.y * m.y - r * r;
                float disc = b * b - q;
                t = -b - Mathf.Sqrt(Mathf.Max(disc, 0));
                return disc >= 0 && t >= 0;
            }
            Box box = c.WorldBox();
            float tmin = 0, tmax = float.PositiveInfinity;
            t = 0;
            for (int axis = 0; axis < 2; axis++) {
                float p = axis == 0 ? o.x : o.y, v = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? box.x0 : box.y0, hi = axis == 0 ? box.x1 : box.y1;
                if (v == 0) {
                    if (p < lo || p > hi) return false;
                    continue;
                }
                float t1 = (lo - p) / v, t2 = (hi - p) / v;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            t = tmin;
            return tmin <= tmax;
        }
    }
}
