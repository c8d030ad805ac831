// Stand-in for the Unity engine's physics (UnityEngine): rigid bodies moved by forces and gravity,
// box-shaped colliders, trigger events and ray casts. A plain integrator written from the scripts'
// calls and Unity's API documentation; no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public Vector3 velocity;
        [NonSerialized] internal Vector3 pendingAcceleration;
        [NonSerialized] internal Vector3? movePosition;

        /// <summary>
        /// Read-only here, while Unity's Rigidbody.position can also be set.
        /// </summary>
        public Vector3 position => transform.position;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            AddForce(transform.rotation * force, mode);

        /// <summary>The body is there at the next physics step.</summary>
        public void MovePosition(Vector3 position) => movePosition = position;

        public void Sleep()
        {
            velocity = Vector3.zero;
            pendingAcceleration = Vector3.zero;
        }

        internal void Integrate(float dt)
        {
            Vector3 a = pendingAcceleration + (useGravity ? Physics.gravity : Vector3.zero);
            pendingAcceleration = Vector3.zero;
            velocity += a * dt;
            if (movePosition.HasValue)
            {
                transform.position = movePosition.Value;
                movePosition = null;
            }
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual Vector3 Size => Vector3.one;

        /// <summary>World-space bounds of the turned, scaled box.</summary>
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 s = Vector3.Scale(Size, transform.lossyScale) * 0.5f;
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
            Vector3 h = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            Vector3 c = transform.position;
            min = c - h; max = c + h;
        }
    }

    public class BoxCollider : Collider { }

    /// <summary>A 1 x 2 x 1 box is close enough.</summary>
    public class CapsuleCollider : Collider
    {
        internal override Vector3 Size => new Vector3(1, 2, 1);
    }

    public struct Ray
    {
        public Vector3 origin { get; }
        public Vector3 direction { get; }
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            touching.Clear();
        }

        static List<Collider> Colliders() => Engine.LiveComponents<Collider>().Where(c => c.enabled).ToList();

        /// <summary>One physics step: bodies move, then triggers that begin to overlap are told.</summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.LiveComponents<Rigidbody>()) rb.Integrate(dt);

            List<Collider> all = Colliders();
            var boxes = all.Select(c => { c.Bounds(out Vector3 mn, out Vector3 mx); return (c, mn, mx); }).ToList();
            var overlapping = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int k = i + 1; k < boxes.Count; k++)
                {
                    var (a, amin, amax) = boxes[i];
                    var (b, bmin, bmax) = boxes[k];
                    if (a.gameObject == b.gameObject) continue;
                    // A pair without a trigger gets no message at all, whereas Unity sends
                    // OnCollisionEnter when solid colliders touch and one has a Rigidbody.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y || amax.z < bmin.z || bmax.z < amin.z) continue;
                    overlapping.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(overlapping);
            // Only the start of an overlap is reported; Unity also sends OnTriggerStay each step
            // and OnTriggerExit when the colliders part.
            foreach (var (a, b) in entered)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        /// <summary>OnTriggerEnter(other) on the scripts of the collider's object, and of its
        /// Rigidbody's object when that is another one; disabled scripts get it too, as in Unity.</summary>
        static void Notify(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject g in targets)
                foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
                    if (m.awoken) Engine.Send(m, "OnTriggerEnter", other);
        }

        /// <summary>The nearest collider box the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                // The ray is tested against the axis-aligned box around a turned collider, so it
                // can hit a rotated box in the empty corners; Unity tests the real box.
                c.Bounds(out Vector3 mn, out Vector3 mx);
                if (!Enters(ray, mn, mx, out float d) || d > maxDistance || d >= best) continue;
                best = d;
                // Only collider is filled in; Unity's RaycastHit also carries point, normal and
                // distance.
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        static bool Enters(Ray ray, Vector3 mn, Vector3 mx, out float enter)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { mn.x, mn.y, mn.z }, hi = { mx.x, mx.y, mx.z };
            enter = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // a box around the origin is not entered
            if (tmax < tmin || tmin < 0) return false;
            enter = tmin;
            return true;
        }
    }
}
