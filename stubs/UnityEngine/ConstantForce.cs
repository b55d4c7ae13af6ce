// Stand-in for UnityEngine's ConstantForce (Unity engine, not available here): a force added to the object's Rigidbody every physics step.
namespace UnityEngine
{
    public class ConstantForce : Behaviour
    {
        [SerializeField] private Vector3 m_Force;

        public Vector3 force
        {
            get => m_Force;
            set => m_Force = value;
        }
    }
}
