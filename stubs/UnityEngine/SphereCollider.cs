// Stand-in for UnityEngine's SphereCollider (Unity engine, not available here): a sphere (center, radius) taken as the box around it.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = AbsScale(transform);
            float r = Mathf.Abs(m_Radius) * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
            Vector3 c = transform.position + Vector3.Scale(m_Center, transform.lossyScale);
            Vector3 half = new Vector3(r, r, r);
            min = c - half;
            max = c + half;
        }
    }
}
