// Stand-in for UnityEngine's Collider (Unity engine, not available here): base of the box and sphere colliders, each an axis-aligned world box.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        // The Rigidbody on this object or its nearest parent.
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            PhysicsWorld.RaycastCollider(this, ray.origin, ray.direction, maxDistance, out hitInfo);

        // Position from the transform, size from lossyScale; rotation is ignored.
        internal abstract void GetWorldBox(out Vector3 min, out Vector3 max);

        internal bool IsLive => this != null && m_Live && m_Enabled;

        internal override void OnEngineEnable() { PhysicsWorld.Colliders.Add(this); }

        internal override void OnEngineDisable() { PhysicsWorld.Colliders.RemoveAll(c => ReferenceEquals(c, this)); }

        internal static Vector3 AbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }
    }
}
