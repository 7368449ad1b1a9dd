// Stand-in for the Unity engine (UnityEngine): a plain physics step (gravity, forces, no bounce),
// trigger and collision messages from overlapping bounds, and raycasts. Not Unity's physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Step moves awake, non-kinematic bodies by gravity and velocity, then compares the bounds of
    /// each pair of live colliders to send trigger and collision messages; Raycast asks each
    /// non-trigger collider for its distance and keeps the nearest. This ForceMode has no
    /// Acceleration, which Unity's has.
    /// </summary>
    public enum ForceMode { Force, Impulse, VelocityChange }

    public abstract class Collider : Component {
        public bool isTrigger;
        public Rigidbody attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody body = t.gameObject.rigidbody;
                    if (body != null) return body;
                }
                return null;
            }
        }
        public abstract Bounds bounds { get; }

        /// <summary>Distance along the ray to this collider, or -1; tri is the mesh triangle met.</summary>
        internal virtual float Cast(Ray ray, out int tri) {
            tri = -1;
            Bounds b = bounds;
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++) {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-8f) {
                    if (o < b.min[i] || o > b.max[i]) return -1;
                    continue;
                }
                float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    /// <summary>An axis-aligned box; rotation is not applied to it.</summary>
    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Size is used as is, with no center offset and no scale from the transform, both of which
        /// Unity's box applies.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class SphereCollider : Collider {
        public float radius = 0.5f;
        /// <summary>
        /// The radius is not scaled by the transform and there is no center offset, unlike Unity's
        /// sphere.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, Vector3.one * radius * 2); } }

        internal override float Cast(Ray ray, out int tri) {
            tri = -1;
            Vector3 m = ray.origin - transform.position;
            float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - radius * radius, disc = b * b - c;
            if (disc < 0 || (c > 0 && b > 0)) return -1;
            return Math.Max(0, -b - (float)Math.Sqrt(disc));
        }
    }

    public class MeshCollider : Collider {
        public Mesh sharedMesh;

        public override Bounds bounds {
            get {
                Vector3[] points = sharedMesh.vertices.Select(transform.TransformPoint).ToArray();
                return Bounds.FromMinMax(points.Aggregate(Vector3.Min), points.Aggregate(Vector3.Max));
            }
        }

        internal override float Cast(Ray ray, out int tri) {
            tri = -1;
            float best = -1;
            int[] t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3) {
                Vector3 a = transform.TransformPoint(sharedMesh.vertices[t[i]]);
                Vector3 e1 = transform.TransformPoint(sharedMesh.vertices[t[i + 1]]) - a;
                Vector3 e2 = transform.TransformPoint(sharedMesh.vertices[t[i + 2]]) - a;
                Vector3 p = Vector3.Cross(ray.direction, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-8f) continue;
                Vector3 s = ray.origin - a, q = Vector3.Cross(s, e1);
                float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, d = Vector3.Dot(e2, q) / det;
                if (u < 0 || v < 0 || u + v > 1 || d < 0 || (best >= 0 && d >= best)) continue;
                best = d;
                tri = i / 3;
            }
            return best;
        }
    }

    public class Rigidbody : Component {
        private Vector3 currentVelocity;
        internal bool asleep;
        /// <summary>
        /// Step never turns a body by this, while Unity rotates bodies by their angular velocity.
        /// </summary>
        public Vector3 angularVelocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;

        public Vector3 velocity {
            get { return currentVelocity; }
            set { currentVelocity = value; asleep = false; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode); }
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) {
            angularVelocity += Change(torque, mode);
            asleep = false;
        }
        private Vector3 Change(Vector3 f, ForceMode mode) {
            return mode == ForceMode.VelocityChange ? f : mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime;
        }
        /// <summary>
        /// This moves the transform at once, whereas Unity's MovePosition takes effect during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void Sleep() {
            currentVelocity = angularVelocity = Vector3.zero;
            asleep = true;
        }
    }

    public class Collision {
        public Collider collider;
    }

    public struct Ray {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit {
        public Transform transform;
        public Rigidbody rigidbody;
        public int triangleIndex;
    }

    public static class Physics {
        private static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static void Clear() { ignored.Clear(); contacts.Clear(); }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }

        /// <summary>The nearest non-trigger collider that the ray meets (triggers are not hit, as with
        /// "Queries Hit Triggers" off).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            hit = new RaycastHit { triangleIndex = -1 };
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live()) {
                if (c.isTrigger) continue;
                float d = c.Cast(ray, out int tri);
                if (d < 0 || d > best) continue;
                best = d;
                found = true;
                hit = new RaycastHit { transform = c.transform, rigidbody = c.attachedRigidbody, triangleIndex = tri };
            }
            return found;
        }

        private static Collider[] Live() {
            return Engine.components.OfType<Collider>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
        }

        internal static void Step() {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in Engine.components.OfType<Rigidbody>().ToArray()) {
                if (body.destroyed || !body.gameObject.activeInHierarchy || body.isKinematic || body.asleep) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
            }
            Collider[] all = Live();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++) {
                for (int j = i + 1; j < all.Length; j++) {
                    Collider a = all[i], b = all[j];
                    if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || ignored.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger, was = contacts.Contains((a, b));
                    // Only OnCollisionEnter is sent here; Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    if (bounds[i].Intersects(bounds[j])) {
                        now.Add((a, b));
                        if (trigger) Both(a, b, was ? "OnTriggerStay" : "OnTriggerEnter", false);
                        else if (!was) Both(a, b, "OnCollisionEnter", true);
                    } else if (was && trigger) {
                        Both(a, b, "OnTriggerExit", false);
                    }
                }
            }
            contacts = now;
        }

        private static void Both(Collider a, Collider b, string message, bool collision) {
            Engine.SendToObject(a.gameObject, message, collision ? new Collision { collider = b } : b);
            Engine.SendToObject(b.gameObject, message, collision ? new Collision { collider = a } : a);
        }
    }
}
