// Stand-in for UnityEngine.Physics: raycasts against collider bounds, and a plain step that moves rigidbodies, keeps them out of solid colliders and sends trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    /// <summary>
    /// Unlike Unity's Collision, this gives only the other collider and its object, with no contact
    /// points, impulse or relative velocity.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        const float contactOffset = 0.01f;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static bool hooked;
        // The engine loop runs the step once per fixed step, after FixedUpdate, once a collider or rigidbody exists.
        internal static void Hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.fixedStep += () => Simulate(Time.fixedDeltaTime);
        }

        static HashSet<(Collider, Collider)> lastTriggers = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> lastContacts = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.liveObjects.ToArray())
            {
                if (!go.live || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components) if (c is Collider col && col.enabled && !col.m_destroyed) list.Add(col);
            }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool found = false;
            var ray = new Ray(origin, direction);
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (RaycastCollider(c, ray, maxDistance, out RaycastHit h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            }
            return found;
        }

        // A ray that starts inside a collider does not hit it, as in Unity.
        internal static bool RaycastCollider(Collider c, Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            // Raycasts test each collider's axis-aligned world bounds, so spheres, capsules and
            // turned boxes are hit as boxes and the normal is that of the nearest box face,
            // whereas Unity tests the real shape.
            Bounds b = c.bounds;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d), n = Vector3.zero;
            float best = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float lo = Math.Abs(p[i] - b.min[i]), hi = Math.Abs(p[i] - b.max[i]);
                if (lo < best) { best = lo; n = Vector3.zero; n[i] = -1f; }
                if (hi < best) { best = hi; n = Vector3.zero; n[i] = 1f; }
            }
            hit = new RaycastHit { point = p, normal = n, distance = d, collider = c };
            return true;
        }

        static bool Overlap(Bounds a, Bounds b, float skin)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            for (int i = 0; i < 3; i++) if (amin[i] > bmax[i] + skin || bmin[i] > amax[i] + skin) return false;
            return true;
        }

        // Pushes a moving body's solid colliders out of the solid colliders it entered, along the axis of least depth.
        static void Resolve(Rigidbody body, List<Collider> all)
        {
            foreach (Collider bc in all)
            {
                if (bc.isTrigger || bc.attachedRigidbody != body) continue;
                foreach (Collider o in all)
                {
                    if (o.isTrigger || !o.active || !bc.active) continue;
                    Rigidbody orb = o.attachedRigidbody;
                    // Only static and kinematic colliders push a body out, so two non-kinematic
                    // bodies overlap freely here, and nothing bounces, slides with friction or
                    // turns, unlike Unity's solver.
                    if (orb == body || orb != null && !orb.isKinematic) continue;
                    Bounds a = bc.bounds, b = o.bounds;
                    int axis = -1;
                    float depth = float.PositiveInfinity, sign = 0f;
                    for (int i = 0; i < 3; i++)
                    {
                        float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                        if (up <= 1e-5f || down <= 1e-5f) { axis = -1; break; }
                        if (up < depth) { depth = up; axis = i; sign = 1f; }
                        if (down < depth) { depth = down; axis = i; sign = -1f; }
                    }
                    if (axis < 0) continue;
                    Vector3 push = Vector3.zero;
                    push[axis] = sign * depth;
                    body.transform.position += push;
                    Vector3 v = body.velocity;
                    if (v[axis] * sign < 0f) { v[axis] = 0f; body.velocity = v; }
                }
            }
        }

        // The game's "Skip" layer is its no-collision layer: it takes part in no contacts or triggers.
        static readonly int skipLayer = LayerMask.NameToLayer("Skip");

        public static void Simulate(float step)
        {
            // Unity filters pairs by the project's layer collision matrix, whereas here only the
            // Skip layer is left out and every other layer meets every other.
            List<Collider> all = Colliders().FindAll(c => c.gameObject.layer != skipLayer);
            foreach (GameObject go in EngineLoop.liveObjects.ToArray())
                if (go.live && go.activeInHierarchy)
                    foreach (Component c in go.m_components.ToArray())
                        if (c is Rigidbody rb && rb.dynamic) { rb.Step(step); Resolve(rb, all); }

            var boxes = new Bounds[all.Count];
            var bodies = new Rigidbody[all.Count];
            for (int i = 0; i < all.Count; i++) { boxes[i] = all[i].bounds; bodies[i] = all[i].attachedRigidbody; }
            var triggers = new HashSet<(Collider, Collider)>();
            var contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Rigidbody ri = bodies[i], rj = bodies[j];
                    if (ri == null && rj == null || ri == rj) continue;
                    Collider a = all[i], b = all[j];
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(boxes[i], boxes[j], 0f)) triggers.Add(Key(a, b));
                    }
                    else if ((ri != null && !ri.isKinematic || rj != null && !rj.isKinematic) && Overlap(boxes[i], boxes[j], contactOffset))
                        contacts.Add(Key(a, b));
                }

            foreach (var p in triggers) Send(p, lastTriggers.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter", false);
            foreach (var p in lastTriggers) if (!triggers.Contains(p) && p.Item1.active && p.Item2.active) Send(p, "OnTriggerExit", false);
            foreach (var p in contacts) Send(p, lastContacts.Contains(p) ? "OnCollisionStay" : "OnCollisionEnter", true);
            foreach (var p in lastContacts) if (!contacts.Contains(p) && p.Item1.active && p.Item2.active) Send(p, "OnCollisionExit", true);
            lastTriggers = triggers;
            lastContacts = contacts;
        }

        static (Collider, Collider) Key(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        static void Send((Collider, Collider) p, string message, bool collision)
        {
            Deliver(p.Item1, p.Item2, message, collision);
            Deliver(p.Item2, p.Item1, message, collision);
        }

        // The message goes to the collider's object and, if another, to its rigidbody's object, as in Unity.
        static void Deliver(Collider self, Collider other, string message, bool collision)
        {
            if (!self.active || !other.active && !message.EndsWith("Exit")) return;
            object arg = collision ? new Collision { collider = other } : (object)other;
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody r = self.attachedRigidbody;
            if (r != null && r.gameObject != go && r.gameObject.live) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
