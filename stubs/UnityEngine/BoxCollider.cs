// Stand-in for UnityEngine's BoxCollider (Unity engine, not available here): a box (center, size) in the transform's space, rotation ignored.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        internal override void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = AbsScale(transform);
            Vector3 c = transform.position + Vector3.Scale(m_Center, transform.lossyScale);
            Vector3 half = Vector3.Scale(new Vector3(Mathf.Abs(m_Size.x), Mathf.Abs(m_Size.y), Mathf.Abs(m_Size.z)), scale) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }
}
