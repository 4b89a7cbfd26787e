// Stand-in for the Unity engine: plain physics over world axis-aligned boxes. Not a physics engine;
// gravity, drag, push-out with a wall bounce, trigger and collision messages, ray and line tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moves each active non-kinematic Rigidbody one fixed step, pushes the body out of other solid
    /// colliders along the axis of least overlap, then sends collision and trigger messages;
    /// raycasts test the same world boxes. All of it works on axis-aligned world bounds, not on the
    /// true shapes Unity uses.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public bool useGravity = true, isKinematic;

        public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 center;
        /// <summary>
        /// A plain Collider has zero size at its transform's position in this stub; in Unity its
        /// bounds cover the collider's shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>The box turned with its transform, as world axis-aligned bounds.</summary>
        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 e = Vector3.Scale(transform.lossyScale, size) / 2;
                Vector3 ax = r * new Vector3(e.x, 0, 0), ay = r * new Vector3(0, e.y, 0), az = r * new Vector3(0, 0, e.z);
                var extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                          Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                          Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
                return new Bounds(transform.position + r * Vector3.Scale(transform.lossyScale, center), extents);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.position + transform.rotation * Vector3.Scale(s, center), new Vector3(r, r, r));
            }
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        internal static readonly HashSet<long> contacts = new HashSet<long>();
        internal static readonly Dictionary<long, KeyValuePair<Collider, Collider>> triggers = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        const float Touching = 0.01f;

        static long Key(Collider a, Collider b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;

        static List<Collider> Colliders() => Engine.Find<Collider>().FindAll(c => c.enabled && c.owner.activeInHierarchy);

        static float Overlap(Bounds a, Bounds b, int axis) => a.extents[axis] + b.extents[axis] - Math.Abs(a.center[axis] - b.center[axis]);

        /// <summary>One fixed step: move the bodies, push them out of solid colliders, then send the
        /// collision and trigger messages.</summary>
        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            var touching = new HashSet<long>();
            var entered = new List<KeyValuePair<Collider, Collider>>();
            foreach (Component comp in Engine.components.ToArray())
            {
                if (!(comp is Rigidbody body) || body.destroyed || body.isKinematic || !body.owner.activeInHierarchy) continue;
                Integrate(body, dt);
                Collider own = body.owner.collider;
                if (own == null || !own.enabled || own.isTrigger) continue;
                foreach (Collider other in colliders)
                {
                    if (other.owner == body.owner || other.isTrigger) continue;
                    Bounds a = own.bounds, b = other.bounds;
                    int axis = 0;
                    float least = float.MaxValue;
                    for (int i = 0; i < 3; i++)
                    {
                        float o = Overlap(a, b, i);
                        if (o < least) { least = o; axis = i; }
                    }
                    if (least < -Touching) continue;
                    long key = Key(own, other);
                    // A contact starts in the step that resolves it, so its message sees the bounced
                    // velocity; within Touching it is only kept.
                    if (least <= 0)
                    {
                        if (contacts.Contains(key)) touching.Add(key);
                        continue;
                    }
                    touching.Add(key);
                    if (!contacts.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(own, other));
                    float side = a.center[axis] >= b.center[axis] ? 1 : -1;
                    Vector3 push = Vector3.zero;
                    push[axis] = side * least;
                    body.transform.position += push;
                    Vector3 v = body.velocity;
                    // Speed into a side wall is reversed at 80% and speed into a floor or ceiling
                    // is zeroed, with no physics material involved; in Unity the default material
                    // does not bounce.
                    if (v[axis] * side < 0) v[axis] = axis == 1 ? 0 : -v[axis] * 0.8f;
                    body.velocity = v;
                }
                Sleep(body);
            }
            contacts.Clear();
            contacts.UnionWith(touching);
            // Only OnCollisionEnter is ever sent in this stub; Unity also sends OnCollisionStay
            // and OnCollisionExit.
            foreach (var pair in entered)
            {
                Message(pair.Key, "OnCollisionEnter", new Collision { collider = pair.Value });
                Message(pair.Value, "OnCollisionEnter", new Collision { collider = pair.Key });
            }
            Triggers(colliders);
        }

        static void Integrate(Rigidbody body, float dt)
        {
            // Gravity is fixed at 9.81 downward here; Unity takes it from the settable
            // Physics.gravity.
            if (body.useGravity) body.velocity += new Vector3(0, -9.81f * dt, 0);
            body.velocity *= Math.Max(0, 1 - body.drag * dt);
            body.angularVelocity *= Math.Max(0, 1 - body.angularDrag * dt);
            if (body.angularVelocity.magnitude > body.maxAngularVelocity)
                body.angularVelocity = body.angularVelocity.normalized * body.maxAngularVelocity;
            body.transform.position += body.velocity * dt;
            float spin = body.angularVelocity.magnitude;
            if (spin > 0) body.transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
            Sleep(body);
        }

        /// <summary>Below a small speed and spin a body rests: both exactly zero.</summary>
        static void Sleep(Rigidbody body)
        {
            if (body.velocity.magnitude < 0.02f && body.angularVelocity.magnitude < 0.02f)
            {
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }

        static void Triggers(List<Collider> colliders)
        {
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.owner == b.owner) continue;
                    if (a.owner.rigidbody == null && b.owner.rigidbody == null) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    if (Overlap(ba, bb, 0) > 0 && Overlap(ba, bb, 1) > 0 && Overlap(ba, bb, 2) > 0)
                        now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                }
            foreach (var old in triggers)
            {
                if (now.ContainsKey(old.Key)) continue;
                Collider a = old.Value.Key, b = old.Value.Value;
                if (!colliders.Contains(a) || !colliders.Contains(b)) continue;
                Message(a, "OnTriggerExit", b);
                Message(b, "OnTriggerExit", a);
            }
            foreach (var pair in now)
            {
                string message = triggers.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Message(pair.Value.Key, message, pair.Value.Value);
                Message(pair.Value.Value, message, pair.Value.Key);
            }
            triggers.Clear();
            foreach (var pair in now) triggers[pair.Key] = pair.Value;
        }

        static void Message(Collider to, string message, object arg)
        {
            if (to.destroyed || !to.owner.activeInHierarchy) return;
            foreach (Component c in to.owner.components.ToArray())
                if (c is MonoBehaviour b) Engine.Send(b, message, arg);
        }

        /// <summary>Distance along the ray to the box, or -1; a ray that starts inside does not hit it.</summary>
        static float Hit(Bounds b, Vector3 origin, Vector3 dir)
        {
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float min = b.center[i] - b.extents[i], max = b.center[i] + b.extents[i];
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min || origin[i] > max) return -1;
                    continue;
                }
                float t1 = (min - origin[i]) / dir[i], t2 = (max - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.owner.layer)) == 0) continue;
                // The ray is tested against the axis-aligned box, so a rotated box or a sphere is
                // hit at its enclosing box, not at its surface as in Unity.
                float t = Hit(c.bounds, ray.origin, ray.direction);
                if (t < 0 || t > maxDistance || t >= best) continue;
                best = t;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            float length = Vector3.Distance(start, end);
            return Raycast(new Ray(start, end - start), out RaycastHit hit, length, ~(1 << 2));
        }
    }
}
