// Stand-in for Unity's 2D physics: rigidbodies move by their velocity each fixed step; a moving
// body that meets a solid collider bounces off it (velocity reflected on the contact normal) and
// both get OnCollisionEnter2D; overlapping triggers get OnTriggerEnter2D / OnTriggerExit2D.
// Circles and axis-aligned boxes only; no gravity, no rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Rigidbody2D() => Physics2D.bodies.Add(this);

        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        /// <summary>
        /// Drag is stored but never read by the step, so velocity is not damped as Unity damps it.
        /// </summary>
        public float drag;
        public float gravityScale = 1;
        public bool simulated = true;
        public bool freezeRotation;
        public RigidbodyType2D bodyType;
        public CollisionDetectionMode2D collisionDetectionMode;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public Vector2 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Moves the transform at once; Unity moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
        /// <summary>
        /// Sleep and WakeUp do nothing here; Unity changes whether the body is simulated until it
        /// is woken.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    public abstract class Collider2D : Behaviour
    {
        protected Collider2D() => Physics2D.colliders.Add(this);

        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal Vector2 Center => (Vector2)transform.TransformPoint(offset);
        public Bounds bounds => new Bounds(Center, Extent * 2);
        internal abstract Vector2 Extent { get; }
        public bool OverlapPoint(Vector2 p) => Physics2D.Overlap(this, p, 0, out _);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float Radius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal override Vector2 Extent => new Vector2(Radius, Radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override Vector2 Extent => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
    }

    /// <summary>
    /// Polygon and edge colliders collide here as a box of size; Unity uses the collider's own
    /// points.
    /// </summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public class EdgeCollider2D : BoxCollider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Rigidbody2D otherRigidbody => otherCollider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector2 relativeVelocity { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
        public int contactCount => contacts.Length;
        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Gives 0 for any name; Unity gives the layer's index, or -1 for a name with no layer.
        /// </summary>
        public static int NameToLayer(string name) => 0;
        /// <summary>
        /// Gives -1, every bit set, whatever the names; Unity sets only the bits of the named
        /// layers.
        /// </summary>
        public static int GetMask(params string[] names) => -1;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Gravity and gravityScale are stored but never applied, so bodies fall only when given
        /// velocity or force, unlike in Unity.
        /// </summary>
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;

        static Physics2D()
        {
            Engine.FixedStep += Step;
            Engine.OnReset += () =>
            {
                touching.Clear();
                bodies.Clear();
                colliders.Clear();
            };
        }

        // Every body and collider made; the destroyed ones are dropped as they are met.
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();

        static List<T> Live<T>(List<T> all) where T : Component
        {
            all.RemoveAll(c => c.destroyed);
            return all.Where(c => c.gameObject != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToList();
        }

        internal static void Init() { }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); }
            else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
        }

        public static bool GetIgnoreLayerCollision(int a, int b) => ignoredLayers.Contains((a, b));

        static List<Collider2D> Colliders() => Live(colliders).Where(c => c.enabled).ToList();

        // Whether a collider overlaps a circle; normal points from the collider towards the circle's centre.
        internal static bool Overlap(Collider2D c, Vector2 p, float r, out Vector2 normal)
        {
            var center = c.Center;
            if (c is CircleCollider2D cc)
            {
                var d = p - center;
                normal = d.sqrMagnitude > 1e-8f ? d.normalized : Vector2.up;
                return d.magnitude < cc.Radius + r;
            }
            var e = c.Extent;
            var closest = new Vector2(Mathf.Clamp(p.x, center.x - e.x, center.x + e.x), Mathf.Clamp(p.y, center.y - e.y, center.y + e.y));
            var dd = p - closest;
            if (dd.sqrMagnitude > 1e-8f)
            {
                normal = dd.normalized;
                return dd.magnitude < r;
            }
            // Centre inside the box: push out through the nearest side.
            float dx = e.x - Math.Abs(p.x - center.x), dy = e.y - Math.Abs(p.y - center.y);
            normal = dx < dy ? new Vector2(Math.Sign(p.x - center.x), 0) : new Vector2(0, Math.Sign(p.y - center.y));
            return true;
        }

        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal)
        {
            if (a is CircleCollider2D ca) return Overlap(b, a.Center, ca.Radius, out normal);
            if (b is CircleCollider2D cb)
            {
                bool hit = Overlap(a, b.Center, cb.Radius, out var n);
                normal = -n;
                return hit;
            }
            var d = a.Center - b.Center;
            var s = a.Extent + b.Extent;
            normal = Math.Abs(d.x) / s.x > Math.Abs(d.y) / s.y ? new Vector2(Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y));
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y;
        }

        static void Step()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            float dt = Time.fixedDeltaTime * Time.timeScale;
            var live = Live(bodies);
            if (live.Count == 0) return;
            foreach (var body in live)
            {
                if (body.destroyed || !body.simulated || body.bodyType == RigidbodyType2D.Static) continue;
                var own = body.GetComponentsInChildren<Collider2D>().Where(c => c.enabled).ToList();
                var move = body.velocity * dt;
                float size = own.Count > 0 ? Math.Max(0.05f, own.Min(c => Math.Min(c.Extent.x, c.Extent.y))) : 1;
                int steps = Math.Max(1, (int)Math.Ceiling(move.magnitude / (size / 2)));
                for (int i = 0; i < steps && !body.destroyed; i++)
                {
                    var t = body.transform;
                    t.position += (Vector3)(body.velocity * dt / steps);
                    foreach (var mine in own)
                        foreach (var other in colliders)
                        {
                            if (mine.destroyed || other.destroyed || body.destroyed || !other.enabled || !mine.enabled) continue;
                            if (other.attachedRigidbody == body || !other.gameObject.activeInHierarchy) continue;
                            if (ignoredLayers.Contains((mine.gameObject.layer, other.gameObject.layer))) continue;
                            if (!Overlap(mine, other, out var normal)) continue;
                            var pair = (mine, other);
                            bool fresh = !touching.Contains(pair) && now.Add(pair);
                            now.Add(pair);
                            if (mine.isTrigger || other.isTrigger)
                            {
                                if (fresh) { Send(mine, "OnTriggerEnter2D", other); Send(other, "OnTriggerEnter2D", mine); }
                                continue;
                            }
                            // A kinematic body passes through solids; a dynamic one meeting it does the bouncing.
                            if (body.bodyType != RigidbodyType2D.Dynamic) continue;
                            // Push out along the normal and bounce.
                            for (int k = 0; k < 8 && Overlap(mine, other, out normal); k++) t.position += (Vector3)(normal * 0.02f);
                            var v = body.velocity;
                            // Reflects the whole velocity, as with full bounciness; Unity's
                            // default material has no bounciness, so the body stops rather than
                            // bounces.
                            if (Vector2.Dot(v, normal) < 0 && body.bodyType == RigidbodyType2D.Dynamic) body.velocity = Vector2.Reflect(v, normal);
                            // Only OnCollisionEnter2D is sent; Unity also sends OnCollisionStay2D,
                            // OnCollisionExit2D and OnTriggerStay2D.
                            if (fresh)
                            {
                                var point = mine.Center - normal * (mine is CircleCollider2D c ? c.Radius : 0);
                                Send(mine, "OnCollisionEnter2D", Contact(other, mine, point, normal, v));
                                Send(other, "OnCollisionEnter2D", Contact(mine, other, point, -normal, -v));
                            }
                        }
                }
            }
            // Pairs that stay overlapping are kept; those that parted get their exit.
            foreach (var pair in touching)
                if (!now.Contains(pair) && !pair.Item1.destroyed && !pair.Item2.destroyed && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                    Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
                }
            touching = now;
        }

        static Collision2D Contact(Collider2D other, Collider2D self, Vector2 point, Vector2 normal, Vector2 relative) => new Collision2D
        {
            collider = other, otherCollider = self, relativeVelocity = relative,
            contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } },
        };

        static void Send(Collider2D c, string message, object arg)
        {
            if (c.destroyed) return;
            // Skips disabled behaviours, while Unity sends collision and trigger messages to
            // disabled MonoBehaviours too.
            foreach (var comp in c.gameObject.components.ToArray())
                if (comp is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, message, arg);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject)
                foreach (var comp in rb.gameObject.components.ToArray())
                    if (comp is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Call(mb, message, arg);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => c.gameObject.activeInHierarchy && (queriesHitTriggers || !c.isTrigger) && Overlap(c, point, radius, out _)).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            OverlapCircleAll(point, radius).Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircleAll(point, radius).FirstOrDefault();

        public static Collider2D OverlapPoint(Vector2 point) => OverlapCircleAll(point, 0).FirstOrDefault();
    }
}
