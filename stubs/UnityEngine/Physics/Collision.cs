// Stand-in for UnityEngine's Collision and ContactPoint (Unity engine, not available here): what OnCollisionEnter receives about the other collider.
namespace UnityEngine
{
    public class Collision
    {
        private readonly Collider m_Collider;
        private readonly Rigidbody m_Rigidbody;

        internal Collision(Collider other, Rigidbody otherBody, Vector3 relativeVelocity, ContactPoint contact)
        {
            m_Collider = other;
            m_Rigidbody = otherBody;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { contact };
        }

        // The other body's velocity minus this one's (before the contact stopped them).
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        public Collider collider => m_Collider;
        public Rigidbody rigidbody => m_Rigidbody;
        public Transform transform => m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform;
        public GameObject gameObject => m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject;
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point, Vector3 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector3 point { get; }

        // Points from the other collider toward the receiving one.
        public Vector3 normal { get; }
    }
}
