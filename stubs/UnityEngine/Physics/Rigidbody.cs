// Stand-in for UnityEngine.Rigidbody: moves its object by velocity (and gravity) each physics step; forces change velocity.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        bool sleeping;
        public Rigidbody() { Physics.Hook(); }

        /// <summary>
        /// A body sleeps only through this call here, whereas Unity also puts slow bodies to sleep
        /// by itself.
        /// </summary>
        public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }

        static Vector3 Change(Vector3 v, ForceMode mode, float m)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return v * (dt / m);
                case ForceMode.Acceleration: return v * dt;
                case ForceMode.Impulse: return v / m;
                default: return v;
            }
        }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { if (isKinematic) return; sleeping = false; velocity += Change(force, mode, mass); }
        /// <summary>
        /// Torque is divided by mass here, whereas Unity scales it by the body's inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode) { if (isKinematic) return; sleeping = false; angularVelocity += Change(torque, mode, mass); }

        internal bool dynamic { get { return !isKinematic && !m_destroyed && gameObject.live && gameObject.activeInHierarchy; } }

        internal void Step(float dt)
        {
            if (sleeping) { if (velocity.sqrMagnitude > 0f) sleeping = false; else return; }
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }
}
