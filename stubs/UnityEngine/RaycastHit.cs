// Stand-in for UnityEngine's RaycastHit (Unity engine, not available here): where a ray met a collider.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider m_Collider;

        internal RaycastHit(Collider collider, Vector3 point, float distance)
        {
            m_Collider = collider;
            this.point = point;
            this.distance = distance;
        }

        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
    }
}
