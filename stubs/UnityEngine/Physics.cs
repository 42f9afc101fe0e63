// Stand-in for Unity's physics, plain: colliders are their world bounds (axis-aligned boxes), queries test those
// boxes, rigidbodies move by their velocity (and gravity), and overlapping pairs get the trigger and collision
// messages. No collision response: bodies pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Built-in layers by Unity's numbers; a project layer gets the next free number (8 on) when first named.</summary>
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(builtIn, name);
            if (i >= 0 && name != "") return i;
            // A name that is neither built in nor seen before gets the next free number from 8 on,
            // unlike Unity, which returns -1 for an undefined layer.
            if (!layers.TryGetValue(name, out i)) layers[name] = i = 8 + layers.Count;
            return i;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => rigidbody != null ? rigidbody.transform : collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public abstract class Collider : Component
    {
        bool enabled_ = true;
        public bool enabled { get => enabled_; set { if (enabled_ != value) Engine.StateVersion++; enabled_ = value; } }
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>Corners of the collider's local box.</summary>
        internal abstract Bounds LocalBox { get; }
        public Bounds bounds
        {
            // Queries and contacts use this world box for every collider shape, unlike Unity,
            // which tests spheres, capsules, wheels and meshes by their own shape.
            get { return transform.WorldBox(LocalBox); }
        }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Physics.HitBox(this, bounds, ray, maxDistance, out hit);
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override Bounds LocalBox
        {
            get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return new Bounds(center, s); }
        }
    }

    internal class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Without a mesh on the collider or its MeshFilter this stub uses a unit box, unlike
        /// Unity, where a MeshCollider with no mesh collides with nothing.
        /// </summary>
        internal override Bounds LocalBox => (sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh)?.bounds ?? new Bounds(Vector3.zero, Vector3.one);
    }

    /// <summary>A wheel: its collider box only; no suspension or tyre model.</summary>
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, new Vector3(0.2f, radius * 2f, radius * 2f));
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f));

        /// <summary>Moves by motion and stands on the first solid collider below instead of sinking into it.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Vector3 target = start + motion;
            CollisionFlags flags = CollisionFlags.None;
            float half = bounds.extents.y;
            Vector3 middle = bounds.center;
            // Only a downward probe is made, so the controller passes through walls and ceilings
            // and never reports Sides or Above, unlike Unity, which stops the motion at any
            // collider in the way.
            if (motion.y <= 0f)
            {
                var ray = new Ray(middle + new Vector3(motion.x, 0, motion.z), Vector3.down);
                float reach = half - motion.y + 0.01f;
                RaycastHit best = default; bool found = false;
                foreach (Collider c in Physics.LiveColliders())
                {
                    if (c.isTrigger || c.transform.IsChildOf(transform)) continue;
                    if (Physics.HitBox(c, c.bounds, ray, reach, out RaycastHit h) && (!found || h.distance < best.distance)) { best = h; found = true; }
                }
                if (found)
                {
                    target.y = start.y + (best.point.y + half - middle.y);
                    flags |= CollisionFlags.Below;
                }
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            transform.position = target;
            velocity = Time.deltaTime > 0 ? (target - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        internal float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        internal bool freezeRotation { get; set; }
        internal float maxAngularVelocity { get; set; } = 7f;
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 inertiaTensor { get; set; } = Vector3.one;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;

        internal void Step(float dt)
        {
            if (isKinematic) return;
            Vector3 v = velocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= 1f / (1f + drag * dt);
            Vector3 w = angularVelocity * (1f / (1f + angularDrag * dt));
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            if (freezeRotation) w = Vector3.zero;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            velocity = v; angularVelocity = w;
            transform.position += v * dt;
            if (w.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
        }
    }

    public static class Physics
    {
        internal const int IgnoreRaycastLayer = 4;
        internal const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static bool queriesHitTriggers { get; set; } = true;
        static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        internal static void Reset() { gravity = new Vector3(0, -9.81f, 0); queriesHitTriggers = true; ignoredPairs.Clear(); contacts.Clear(); }
        static (int version, List<Collider> list) live;
        internal static List<Collider> LiveColliders()
        {
            if (live.list == null || live.version != Engine.StateVersion) live = (Engine.StateVersion, Engine.All<Collider>().Where(c => c.Live).ToList());
            return live.list;
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (a == null || b == null) return;
            if (ignore) { ignoredPairs.Add((a, b)); ignoredPairs.Add((b, a)); }
            else { ignoredPairs.Remove((a, b)); ignoredPairs.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => ignoredPairs.Contains((a, b));

        // ---- queries ----
        internal static bool HitBox(Collider c, Bounds b, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d);
            Vector3 n = Vector3.zero; float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float toMin = Mathf.Abs(p[i] - b.min[i]), toMax = Mathf.Abs(p[i] - b.max[i]);
                if (toMin < best) { best = toMin; n = Vector3.zero; n[i] = -1; }
                if (toMax < best) { best = toMax; n = Vector3.zero; n[i] = 1; }
            }
            hit = new RaycastHit { point = p, normal = n, distance = d, collider = c };
            return true;
        }

        static bool Accept(Collider c, int mask, QueryTriggerInteraction q) =>
            (mask & (1 << c.gameObject.layer)) != 0 && (!c.isTrigger || q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers));

        static List<RaycastHit> Cast(Vector3 origin, Vector3 extents, Vector3 direction, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            var ray = new Ray(origin, direction);
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                if (!Accept(c, mask, q)) continue;
                Bounds b = c.bounds; b.extents += extents;
                if (HitBox(c, b, ray, maxDistance, out RaycastHit h))
                {
                    if (extents != Vector3.zero) h.point = c.bounds.ClosestPoint(h.point);
                    hits.Add(h);
                }
            }
            return hits.OrderBy(h => h.distance).ToList();
        }
        static bool First(List<RaycastHit> hits, out RaycastHit hit) { hit = hits.FirstOrDefault(); return hits.Count > 0; }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, Vector3.zero, direction, maxDistance, layerMask, q).Count > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => First(Cast(origin, Vector3.zero, direction, maxDistance, layerMask, q), out hit);
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, maxDistance, layerMask, q);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, q);
        /// <summary>
        /// The hits come sorted by distance here, while Unity gives RaycastAll results in no set
        /// order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, Vector3.zero, direction, maxDistance, layerMask, q).ToArray();
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, q);
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            // The capsule is swept as the box around both end spheres, so its rounded ends count
            // as square corners, unlike Unity's capsule shape.
            Vector3 half = (point2 - point1) * 0.5f;
            Vector3 extents = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z)) + Vector3.one * radius;
            return First(Cast((point1 + point2) * 0.5f, extents, direction, maxDistance, layerMask, q), out hit);
        }

        // ---- the fixed step ----
        internal static void Step(float dt)
        {
            // continuous collision detection: a body's collider counts over the whole path of the step
            var from = LiveColliders().Where(c => c.attachedRigidbody != null && c.attachedRigidbody.collisionDetectionMode != CollisionDetectionMode.Discrete).ToDictionary(c => c, c => c.bounds);
            foreach (Rigidbody rb in Engine.All<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy).ToList())
                rb.Step(dt);

            List<Collider> live = LiveColliders();
            var boxes = live.Select(c => { Bounds b = c.bounds; if (from.TryGetValue(c, out Bounds start)) b.Encapsulate(start); return b; }).ToList();
            var bodies = live.Select(c => c.attachedRigidbody).ToList();
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (!boxes[i].Intersects(boxes[j])) continue;
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = trigger ? ra != null || rb != null || a is CharacterController || b is CharacterController
                                          : (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
                    if (!moving || (ra != null && ra == rb) || ignoredPairs.Contains((a, b))
                        || !boxes[i].Intersects(boxes[j])) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now[key] = trigger;
                }
            var before = contacts;
            contacts = now;
            foreach (var pair in now.ToList())
                if (pair.Key.Item1.Live && pair.Key.Item2.Live) // a collider switched off by an earlier message is out of the step
                    Report(pair.Key.Item1, pair.Key.Item2, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before.ToList())
                if (!now.ContainsKey(pair.Key) && pair.Key.Item1.Live && pair.Key.Item2.Live)
                    Report(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
        }

        static void Report(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
            Bounds ba = a.bounds, bb = b.bounds;
            // Each collision gets one contact at the centre of the boxes' overlap, with the normal
            // running between box centres, unlike Unity, which reports the real contact points.
            Vector3 point = (Vector3.Max(ba.min, bb.min) + Vector3.Min(ba.max, bb.max)) * 0.5f;
            Vector3 normal = (ba.center - bb.center).normalized;
            Deliver(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
            Deliver(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
        }

        static void Deliver(Collider self, string message, object arg)
        {
            if (self.destroyed) return;
            Engine.Send(self.gameObject, message, arg, true);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject && !rb.destroyed) Engine.Send(rb.gameObject, message, arg, true);
        }
    }
}
