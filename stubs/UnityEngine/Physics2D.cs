// Stand-in for the Unity engine's plain 2D physics: a dynamic Rigidbody2D moves by its velocity
// and gravity; colliders are tested by their axis-aligned bounds; overlaps send the trigger and
// collision messages; Raycast, Linecast and OverlapCircle test the same shapes. No collision
// response: bodies pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool simulated = true;
        /// <summary>
        /// isKinematic and bodyType are separate fields in this stub, so setting one leaves the
        /// other unchanged; in Unity, setting isKinematic switches bodyType between Kinematic and
        /// Dynamic.
        /// </summary>
        public bool isKinematic;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        /// <summary>
        /// Step reads neither collisionDetectionMode nor interpolation, so both are stored but have
        /// no effect, unlike Unity.
        /// </summary>
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyInterpolation2D interpolation;

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float m = mass <= 0 ? 1 : mass;
            velocity += mode == ForceMode2D.Impulse ? force / m : force * (Time.fixedDeltaTime / m);
        }

        /// <summary>
        /// Torque is divided by mass in this stub; Unity divides it by the body's rotational
        /// inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime / (mass <= 0 ? 1 : mass); }

        /// <summary>
        /// The transform moves at once in this stub; Unity moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }

        internal bool Moves { get { return simulated && !isKinematic && bodyType == RigidbodyType2D.Dynamic; } }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            if (Moves) velocity += Physics2D.gravity * (gravityScale * dt);
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0)
                transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>The shape's corners (or extent points) in local space.</summary>
        internal virtual Vector2[] LocalPoints() { return new[] { offset }; }

        public Bounds bounds
        {
            get
            {
                Vector2[] points = LocalPoints();
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 p in points)
                {
                    Vector3 w = transform.TransformPoint(p);
                    minX = Math.Min(minX, w.x); maxX = Math.Max(maxX, w.x); minY = Math.Min(minY, w.y); maxY = Math.Max(maxY, w.y);
                }
                return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, transform.position.z), new Vector3(maxX - minX, maxY - minY, 0));
            }
        }

        internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2[] LocalPoints()
        {
            float hx = size.x / 2, hy = size.y / 2;
            return new[] { offset + new Vector2(-hx, -hy), offset + new Vector2(hx, -hy), offset + new Vector2(hx, hy), offset + new Vector2(-hx, hy) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2[] LocalPoints()
        {
            return new[] { offset + new Vector2(-radius, -radius), offset + new Vector2(radius, -radius), offset + new Vector2(radius, radius), offset + new Vector2(-radius, radius) };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        private List<Vector2[]> paths = new List<Vector2[]>();

        public int pathCount
        {
            get { return Math.Max(1, paths.Count); }
            set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); }
        }

        public Vector2[] GetPath(int index) { return paths.Count == 0 && index == 0 ? points : paths[index]; }

        public void SetPath(int index, Vector2[] path)
        {
            pathCount = Math.Max(pathCount, index + 1);
            paths[index] = path;
            if (index == 0) points = path;
        }

        internal override Vector2[] LocalPoints()
        {
            Vector2[] all = paths.Count == 0 ? points : paths.SelectMany(p => p).ToArray();
            return all.Length == 0 ? new[] { offset } : all.Select(p => p + offset).ToArray();
        }
    }

    public class AreaEffector2D : Behaviour { }

    public class ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        private static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState() { ignoredPairs.Clear(); ignoredLayers.Clear(); touching.Clear(); }

        private static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
        {
            return a.GetHashCode() <= b.GetHashCode() ? (a, b) : (b, a);
        }

        public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }

        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
        {
            if (a is null || b is null) return;
            if (ignore) ignoredPairs.Add(Key(a, b)); else ignoredPairs.Remove(Key(a, b));
        }

        public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }

        public static void IgnoreLayerCollision(int a, int b, bool ignore)
        {
            (int, int) k = a <= b ? (a, b) : (b, a);
            if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k);
        }

        private static List<Collider2D> LiveColliders()
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
                if (!body.destroyed) body.Step(dt);

            List<Collider2D> colliders = LiveColliders();
            // Each collider's body and bounds are read once a step, not once a pair.
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any pair with at least one body is tested, so kinematic–kinematic and
                    // kinematic–static pairs of non-trigger colliders also get collision messages,
                    // which Unity by default does not send.
                    if (bodies[i] == null && bodies[j] == null || bodies[i] == bodies[j]) continue;
                    (int, int) layers = a.gameObject.layer <= b.gameObject.layer ? (a.gameObject.layer, b.gameObject.layer) : (b.gameObject.layer, a.gameObject.layer);
                    if (ignoredLayers.Contains(layers) || ignoredPairs.Contains(Key(a, b))) continue;
                    if (Overlap(bounds[i], bounds[j])) now.Add(Key(a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now)
                Notify(a, b, touching.Contains((a, b)) ? "Stay2D" : "Enter2D");
            foreach ((Collider2D a, Collider2D b) in touching)
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed) Notify(a, b, "Exit2D");
            touching = now;
        }

        private static void Notify(Collider2D a, Collider2D b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
            }
            else
            {
                Deliver(a, "OnCollision" + phase, Contact(a, b));
                Deliver(b, "OnCollision" + phase, Contact(b, a));
            }
        }

        private static Collision2D Contact(Collider2D self, Collider2D other)
        {
            Bounds s = self.bounds, o = other.bounds;
            Vector2 d = (Vector2)s.center - (Vector2)o.center;
            float px = s.extents.x + o.extents.x - Math.Abs(d.x), py = s.extents.y + o.extents.y - Math.Abs(d.y);
            Vector2 normal = px < py ? new Vector2(Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y));
            Vector2 point = new Vector2(Math.Max(s.min.x, o.min.x) + Math.Min(s.max.x, o.max.x), Math.Max(s.min.y, o.min.y) + Math.Min(s.max.y, o.max.y)) * 0.5f;
            return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
        }

        /// <summary>Unity sends the message to the collider's object and to its rigidbody's object.</summary>
        private static void Deliver(Collider2D self, string message, object other)
        {
            if (self.destroyed) return;
            Host.SendToObject(self.gameObject, message, other);
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Host.SendToObject(body.gameObject, message, other);
        }

        private static bool InMask(Collider2D c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                float tMin = 0, tMax = distance;
                Vector2 normal = -dir;
                if (!Slab(origin.x, dir.x, b.min.x, b.max.x, ref tMin, ref tMax, ref normal, new Vector2(-1, 0))) continue;
                if (!Slab(origin.y, dir.y, b.min.y, b.max.y, ref tMin, ref tMax, ref normal, new Vector2(0, -1))) continue;
                if (tMin < bestT)
                {
                    bestT = tMin;
                    best = new RaycastHit2D { collider = c, point = origin + dir * tMin, normal = normal, distance = tMin };
                }
            }
            return best;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax, ref Vector2 normal, Vector2 axisNormal)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            Vector2 n = axisNormal;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; n = -axisNormal; }
            if (t1 > tMin) { tMin = t1; normal = n; }
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        internal static Collider2D OverlapPoint(Vector2 point)
        {
            return LiveColliders().FirstOrDefault(c =>
            {
                Bounds b = c.bounds;
                return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
            });
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (Collider2D c in LiveColliders())
            {
                if (!InMask(c, layerMask)) continue;
                Bounds b = c.bounds;
                float dx = Math.Max(b.min.x - point.x, Math.Max(0, point.x - b.max.x));
                float dy = Math.Max(b.min.y - point.y, Math.Max(0, point.y - b.max.y));
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }
    }
}
