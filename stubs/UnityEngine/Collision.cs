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
    }

    public struct ContactPoint
    {
        internal ContactPoint(Vector3 point)
        {
            this.point = point;
        }

        public Vector3 point { get; }
    }
}
