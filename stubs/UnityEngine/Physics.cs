// Stand-in for Unity's 3D and 2D physics: box colliders hit by rays (rotation ignored), 2D colliders whose
// bounds overlap send OnTriggerEnter2D/OnCollisionEnter2D once per contact, and bodies that follow their
// velocity and fall under gravity unless kinematic. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation, unlike Unity, whose bounds enclose the rotated
        /// box; ray and pointer hits use this box as it is.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 scaled = Vector3.Scale(size, s);
                return new Bounds(transform.position + Vector3.Scale(center, s),
                                  new Vector3(Math.Abs(scaled.x), Math.Abs(scaled.y), Math.Abs(scaled.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public static class Physics
    {
        internal const float Gravity = -9.81f;

        /// <summary>The nearest enabled BoxCollider on an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            // Only BoxColliders are tested, unlike Unity, which also hits sphere, capsule, mesh
            // and other 3D colliders.
            foreach (BoxCollider box in Engine.Components<BoxCollider>().ToList())
            {
                if (!box.Live) continue;
                float d = Enter(ray, box.bounds);
                if (d >= 0 && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        // Distance along the ray to where it enters the box, or -1 (also when it starts inside).
        static float Enter(Ray ray, Bounds b)
        {
            float tMin = 0, tMax = float.PositiveInfinity;
            Vector3 min = b.min, max = b.max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < min[i] || o > max[i]) return -1;
                    continue;
                }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tMin) tMin = t1;
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return -1;
            }
            return b.Contains(ray.origin) ? -1 : tMin;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }

    public abstract class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>World-space box around the shape (z size 0).</summary>
        public abstract Bounds bounds { get; }

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// This tests the bounding box, so a polygon counts points inside its box but outside its
        /// outline, unlike Unity's Collider2D.OverlapPoint, which tests the shape itself.
        /// </summary>
        internal virtual bool OverlapPoint(Vector2 p)
        {
            Bounds b = bounds;
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        /// <summary>The Rigidbody2D on this object or the nearest parent holding one.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // The box around local points as placed in the world.
        protected Bounds Around(IEnumerable<Vector2> localPoints)
        {
            bool any = false;
            Vector3 min = default, max = default;
            foreach (Vector2 p in localPoints)
            {
                Vector3 w = transform.TransformPoint(new Vector3(p.x + offset.x, p.y + offset.y, 0));
                if (!any) { min = max = w; any = true; continue; }
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), 0);
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), 0);
            }
            if (!any) return new Bounds(transform.position, Vector3.zero);
            Vector3 size = max - min;
            return new Bounds(new Vector3(min.x + size.x / 2, min.y + size.y / 2, transform.position.z), new Vector3(size.x, size.y, 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                float x = size.x / 2, y = size.y / 2;
                return Around(new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) });
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        Vector3 WorldCenter => transform.TransformPoint(new Vector3(offset.x, offset.y, 0));

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius;
                Vector3 c = WorldCenter;
                return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(2 * r, 2 * r, 0));
            }
        }

        internal override bool OverlapPoint(Vector2 p)
        {
            Vector3 c = WorldCenter;
            float r = WorldRadius, dx = p.x - c.x, dy = p.y - c.y;
            return dx * dx + dy * dy <= r * r;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        /// <summary>The outline in local space (a unit square unless the scene gives one).</summary>
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public override Bounds bounds => Around(points ?? new Vector2[0]);
    }

    /// <summary>What a 2D collision message carries: the other side.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static partial class Engine
    {
        const float Gravity2D = -9.81f;

        // 2D collider pairs overlapping at the end of the last physics step.
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static partial void ResetPhysics() { contacts = new HashSet<(Collider2D, Collider2D)>(); }

        static partial void PhysicsStep()
        {
            float dt = Time.deltaTime;
            // Bodies move once per call using Time.deltaTime, unlike Unity, which integrates them
            // in fixed steps of Time.fixedDeltaTime.
            foreach (Rigidbody2D rb in Components<Rigidbody2D>().ToList())
            {
                if (rb == null || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + Gravity2D * rb.gravityScale * dt);
                rb.transform.position += new Vector3(rb.velocity.x * dt, rb.velocity.y * dt, 0);
            }
            foreach (Rigidbody rb in Components<Rigidbody>().ToList())
            {
                if (rb == null || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += new Vector3(0, Physics.Gravity * dt, 0);
                rb.transform.position += rb.velocity * dt;
            }

            List<Collider2D> live = Components<Collider2D>().Where(c => c.Live).ToList();
            var bodies = live.Select(c => c.Body).ToList();
            var boxes = live.Select(c => c.bounds).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D, Collider2D, Rigidbody2D, Rigidbody2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    Bounds a = boxes[i], b = boxes[j];
                    // Pairs are tested by their bounding boxes, so circles and polygons touch as
                    // boxes, unlike Unity, which tests the real shapes; edges that only touch do
                    // not count.
                    if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y) continue;
                    var pair = (live[i], live[j]);
                    now.Add(pair);
                    if (!contacts.Contains(pair)) started.Add((live[i], live[j], ra, rb));
                }
            contacts = now;

            // Only entering pairs get a message: unlike Unity, no Stay2D or Exit2D trigger or
            // collision message is ever sent.
            foreach (var (a, b, ra, rb) in started)
            {
                // A message sent earlier in this step may have switched one side off.
                if (!a.Live || !b.Live) { contacts.Remove((a, b)); continue; }
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, ra, "OnTriggerEnter2D", b);
                    Send(b, rb, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, ra, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Send(b, rb, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
        }

        // To the collider's object, and to its body's object when that is another (a parent).
        static void Send(Collider2D self, Rigidbody2D body, string message, object arg)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != go) body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
