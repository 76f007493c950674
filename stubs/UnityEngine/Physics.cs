// Stand-in for the Unity engine (not the engine itself): axis-aligned box colliders with trigger
// and collision messages, a ray cast, and rigid bodies that fall to the ground plane y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        static int counter;
        internal readonly int id = ++counter;
        public bool isTrigger;
        internal virtual (Vector3 center, Vector3 half) Box => (transform.position, Vector3.zero);
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box stays aligned to the world axes and ignores the transform's rotation and scale,
        /// unlike Unity's BoxCollider, which turns and scales with the transform.
        /// </summary>
        internal override (Vector3 center, Vector3 half) Box => (transform.position + center, size / 2);
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;

        /// <summary>A force on a body of unit mass, applied over the next physics step.</summary>
        public void AddForce(Vector3 f) => force += f;
    }

    public static class Physics
    {
        public const float Gravity = 9.81f;
        static Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

        internal static void Clear() => contacts = new Dictionary<(int, int), (Collider, Collider)>();

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                Vector3 p = rb.transform.position;
                if (p.y > 0 || rb.velocity.y > 0) rb.velocity.y -= Gravity * dt;
                rb.velocity += rb.force * dt;
                rb.force = Vector3.zero;
                p += rb.velocity * dt;
                if (p.y < 0) { p.y = 0; if (rb.velocity.y < 0) rb.velocity.y = 0; }
                rb.transform.position = p;
            }
            foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Step(dt);
            Contacts();
        }

        static bool Overlap(Collider a, Collider b)
        {
            var (ca, ha) = a.Box;
            var (cb, hb) = b.Box;
            return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y && Math.Abs(ca.z - cb.z) < ha.z + hb.z;
        }

        static void Contacts()
        {
            var cols = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.transform.root == b.transform.root || !Overlap(a, b)) continue;
                    if (a.id > b.id) (a, b) = (b, a);
                    now[(a.id, b.id)] = (a, b);
                }
            var before = contacts;
            contacts = now;
            foreach (var (key, (a, b)) in now)
            {
                // Trigger messages go to any overlapping pair here, with or without a Rigidbody,
                // whereas Unity sends them only when one side has a Rigidbody.
                if (!a.Live || !b.Live) continue;
                bool fresh = !before.ContainsKey(key);
                // Solid contacts send OnCollisionEnter only, once, and never the OnCollisionStay
                // or OnCollisionExit that Unity sends.
                if (a.isTrigger || b.isTrigger) Pair(a, b, fresh ? "OnTriggerEnter" : "OnTriggerStay", x => x);
                else if (fresh) Pair(a, b, "OnCollisionEnter", x => new Collision { collider = x });
            }
            foreach (var (key, (a, b)) in before)
                if (!now.ContainsKey(key) && a.Live && b.Live && (a.isTrigger || b.isTrigger)) Pair(a, b, "OnTriggerExit", x => x);
        }

        static void Pair(Collider a, Collider b, string message, Func<Collider, object> arg)
        {
            foreach (var mb in a.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
                if (a.Live && b.Live) { Engine.Begin(mb); Engine.Send(mb, message, arg(b)); }
            foreach (var mb in b.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToArray())
                if (a.Live && b.Live) { Engine.Begin(mb); Engine.Send(mb, message, arg(a)); }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity)
        {
            hit = default;
            float best = maxDistance;
            Vector3 d = direction.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled))
            {
                var (center, half) = c.Box;
                float tMin = 0, tMax = float.PositiveInfinity;
                bool inside = true, miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = (axis == 0 ? center.x - half.x : axis == 1 ? center.y - half.y : center.z - half.z);
                    float hi = (axis == 0 ? center.x + half.x : axis == 1 ? center.y + half.y : center.z + half.z);
                    if (o <= lo || o >= hi) inside = false;
                    if (Math.Abs(v) < 1e-9f) { if (o < lo || o > hi) miss = true; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                    if (tMin > tMax) miss = true;
                }
                if (miss || inside || tMin > best) continue;
                best = tMin;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }
    }
}
