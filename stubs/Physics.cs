// Stand-in for the Unity engine: plain axis-aligned box physics (no rotation or scale).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Only the collider's own object is searched here, whereas Unity's attachedRigidbody also
        /// returns a Rigidbody found on a parent object.
        /// </summary>
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        internal virtual Vector3 Size { get { return Vector3.one; } }
        internal virtual Vector3 Offset { get { return Vector3.zero; } }
        public Bounds bounds { get { return new Bounds(transform.position + Offset, Size); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Size { get { return size; } }
        internal override Vector3 Offset { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public Vector3 center { get; set; }
        internal override Vector3 Size { get { return new Vector3(2 * radius, height, 2 * radius); } }
        internal override Vector3 Offset { get { return center; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider.transform; } }
        public float distance { get; set; }
    }

    /// <summary>
    /// Only the other collider is carried here; Unity's Collision also reports contact points,
    /// impulse and relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // live contacts: pair of colliders and whether it is a trigger contact
        internal static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        static List<Collider> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.enabled && c.Alive).ToList();
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit);
        }

        /// <summary>The nearest box that the segment enters, ignoring boxes that contain start; triggers count.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 dir = end - start;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                if (start.x > min.x && start.x < max.x && start.y > min.y && start.y < max.y && start.z > min.z && start.z < max.z) continue;
                float tEnter = 0, tExit = 1;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        if (start[i] < min[i] || start[i] > max[i]) miss = true;
                        continue;
                    }
                    float t1 = (min[i] - start[i]) / dir[i], t2 = (max[i] - start[i]) / dir[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tEnter) { tEnter = t1; axis = i; }
                    if (t2 < tExit) tExit = t2;
                    if (tEnter > tExit) miss = true;
                }
                if (miss || axis < 0 || tEnter >= best) continue;
                best = tEnter;
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = start + dir * tEnter, normal = normal, collider = c, distance = dir.magnitude * tEnter };
            }
            return best != float.MaxValue;
        }

        static float Volume(Bounds a, Bounds b)
        {
            float v = 1;
            for (int i = 0; i < 3; i++) v *= Math.Max(0, Math.Min(a.max[i], b.max[i]) - Math.Max(a.min[i], b.min[i]));
            return v;
        }

        static bool Overlap(Bounds a, Bounds b, float margin)
        {
            for (int i = 0; i < 3; i++)
                if (a.max[i] + margin < b.min[i] || b.max[i] + margin < a.min[i]) return false;
            return true;
        }

        /// <summary>One physics step: bodies move, solid bodies are pushed out of static solids, contacts are reported.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> colliders = Colliders();
            HashSet<Collider> live = new HashSet<Collider>(colliders);
            HashSet<Collider> withBody = new HashSet<Collider>(colliders.Where(c => c.GetComponent<Rigidbody>() != null));
            // Only colliders without a Rigidbody are solid obstacles here, so dynamic bodies pass
            // through one another, unlike Unity, which also resolves contacts between two
            // rigidbodies.
            List<Collider> statics = colliders.Where(c => !c.isTrigger && !withBody.Contains(c)).ToList();
            foreach (Rigidbody body in withBody.Select(c => c.GetComponent<Rigidbody>()).Distinct().ToList())
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                foreach (Collider own in body.GetComponents<Collider>().Where(c => !c.isTrigger && c.enabled))
                    // the deepest overlap first, so that a seam between two boxes does not stop a body
                    foreach (Collider other in statics.OrderByDescending(c => Volume(own.bounds, c.bounds)).ToList())
                    {
                        Bounds a = own.bounds, b = other.bounds;
                        if (!Overlap(a, b, -1e-6f)) continue;
                        int axis = 0;
                        float push = float.MaxValue;
                        for (int i = 0; i < 3; i++)
                        {
                            float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                            float p = up < down ? up : -down;
                            if (Math.Abs(p) < Math.Abs(push)) { push = p; axis = i; }
                        }
                        Vector3 shift = Vector3.zero;
                        shift[axis] = push;
                        body.transform.position += shift;
                        Vector3 v = body.velocity;
                        v[axis] = 0;
                        body.velocity = v;
                    }
            }

            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (!withBody.Contains(a) && !withBody.Contains(b)) continue;
                    if (Overlap(a.bounds, b.bounds, 0.01f)) now[(a, b)] = a.isTrigger || b.isTrigger;
                }

            foreach (var pair in contacts.ToList())
            {
                bool trigger;
                bool alive = live.Contains(pair.Key.Item1) && live.Contains(pair.Key.Item2);
                if (alive && (!now.TryGetValue(pair.Key, out trigger) || trigger != pair.Value))
                    Send(pair.Key, pair.Value ? "OnTriggerExit" : "OnCollisionExit", pair.Value);
            }
            foreach (var pair in now)
            {
                bool trigger;
                bool known = contacts.TryGetValue(pair.Key, out trigger) && trigger == pair.Value;
                if (!known) Send(pair.Key, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter", pair.Value);
                else if (pair.Value) Send(pair.Key, "OnTriggerStay", true);
            }
            contacts = now;
        }

        static void Send((Collider, Collider) pair, string message, bool trigger)
        {
            Deliver(pair.Item1, pair.Item2, message, trigger);
            Deliver(pair.Item2, pair.Item1, message, trigger);
        }

        static void Deliver(Collider self, Collider other, string message, bool trigger)
        {
            if (!self || !other) return;
            object arg = trigger ? (object)other : new Collision { collider = other };
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.Alive) Engine.Call(b, message, arg);
        }
    }
}
