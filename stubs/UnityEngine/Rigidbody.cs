// Stand-in for UnityEngine's Rigidbody (Unity engine, not available here): a body moved by gravity, forces and drag each physics step; no rotation.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;

        private Vector3 _velocity;
        private Vector3 _force;
        private Vector3 _acceleration;
        private Vector3 _impulse;
        private Vector3 _velocityChange;

        // Velocity of this step before it was pushed out of colliders (what collisions report).
        internal Vector3 StepVelocity;

        public float mass
        {
            get => m_Mass;
            set => m_Mass = value;
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value;
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
        }

        // A body made kinematic comes to rest; it moves only with its transform.
        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                if (value) _velocity = Vector3.zero;
                m_IsKinematic = value;
            }
        }

        public Vector3 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        // Applied at the next physics step; a kinematic body ignores forces.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: _force += force; break;
                case ForceMode.Acceleration: _acceleration += force; break;
                case ForceMode.Impulse: _impulse += force; break;
                case ForceMode.VelocityChange: _velocityChange += force; break;
            }
        }

        // A force away from explosionPosition, falling off linearly to nothing at explosionRadius (radius 0: no falloff).
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 offset = transform.position - explosionPosition;
            float distance = offset.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            Vector3 direction = distance > 0f ? offset / distance : Vector3.up;
            AddForce(direction * strength);
        }

        internal void Integrate(float dt)
        {
            Vector3 v = _velocity;
            if (!m_IsKinematic)
            {
                Vector3 force = _force;
                ConstantForce constantForce = GetComponent<ConstantForce>();
                if (constantForce != null && constantForce.isActiveAndEnabled) force += constantForce.force;
                v += (force / m_Mass + _acceleration) * dt + _impulse / m_Mass + _velocityChange;
                if (m_UseGravity) v += Physics.gravity * dt;
                v *= Mathf.Max(0f, 1f - m_Drag * dt);
                _velocity = v;
            }
            StepVelocity = v;
            _force = _acceleration = _impulse = _velocityChange = Vector3.zero;
        }

        // Removes the part of the velocity that points against the surface normal n.
        internal void StopAgainst(Vector3 n)
        {
            float into = Vector3.Dot(_velocity, n);
            if (into < 0f) _velocity -= n * into;
        }

        internal override void OnEngineEnable() { PhysicsWorld.Bodies.Add(this); }

        internal override void OnEngineDisable() { PhysicsWorld.Bodies.RemoveAll(b => ReferenceEquals(b, this)); }
    }
}
