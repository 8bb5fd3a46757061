// Stand-in for UnityEngine.Collider and its Box/Sphere/Capsule kinds: world bounds from the transform, trigger flag, enabled.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal override bool loopEnabled { get { return enabled; } }
        public Collider() { Physics.Hook(); }

        internal Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        /// <summary>
        /// Bounds are worked out here even when the collider is disabled or its object inactive,
        /// whereas Unity then gives an empty box.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal bool active { get { return enabled && !m_destroyed && gameObject != null && gameObject.live && gameObject.activeInHierarchy; } }

        // The world box of a local box at `center` with half sizes `half`, turned and scaled by the transform.
        protected Bounds WorldBox(Vector3 center, Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            half = Vector3.Scale(half, Abs(t.lossyScale));
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            Vector3 e = Abs(ax) * half.x + Abs(ay) * half.y + Abs(az) * half.z;
            return new Bounds(t.TransformPoint(center), e * 2f);
        }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z)); }
        protected float MaxScale { get { Vector3 s = Abs(transform.lossyScale); return Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return WorldBox(center, size * 0.5f); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * MaxScale)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.one * radius;
                half[direction] = Mathf.Max(height * 0.5f, radius);
                return WorldBox(center, half);
            }
        }
    }
}
