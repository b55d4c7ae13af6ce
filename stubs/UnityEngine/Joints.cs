// Stand-in for UnityEngine's joints (Unity engine, not available here): Joint, FixedJoint, CharacterJoint, SpringJoint and SoftJointLimit hold their settings only; nothing is solved.
namespace UnityEngine
{
    /// <summary>
    /// Adding this joint adds no Rigidbody here; Unity's joints require a Rigidbody and add one
    /// along with the joint.
    /// </summary>
    public class Joint : Component
    {
        [SerializeField] private Rigidbody m_ConnectedBody;

        public Rigidbody connectedBody
        {
            get => m_ConnectedBody;
            set => m_ConnectedBody = value;
        }
    }

    public class FixedJoint : Joint
    {
    }

    public class SpringJoint : Joint
    {
        [SerializeField] private float m_Spring = 10f;
        [SerializeField] private float m_Damper = 0.2f;

        public float spring
        {
            get => m_Spring;
            set => m_Spring = value;
        }

        public float damper
        {
            get => m_Damper;
            set => m_Damper = value;
        }
    }

    public class CharacterJoint : Joint
    {
        [SerializeField] private Vector3 m_SwingAxis = Vector3.up;
        [SerializeField] private SoftJointLimit m_LowTwistLimit = new SoftJointLimit { limit = -20f };
        [SerializeField] private SoftJointLimit m_HighTwistLimit = new SoftJointLimit { limit = 70f };
        [SerializeField] private SoftJointLimit m_Swing1Limit = new SoftJointLimit { limit = 40f };
        [SerializeField] private bool m_EnableProjection;

        public Vector3 swingAxis
        {
            get => m_SwingAxis;
            set => m_SwingAxis = value;
        }

        public SoftJointLimit lowTwistLimit
        {
            get => m_LowTwistLimit;
            set => m_LowTwistLimit = value;
        }

        public SoftJointLimit highTwistLimit
        {
            get => m_HighTwistLimit;
            set => m_HighTwistLimit = value;
        }

        public SoftJointLimit swing1Limit
        {
            get => m_Swing1Limit;
            set => m_Swing1Limit = value;
        }

        public bool enableProjection
        {
            get => m_EnableProjection;
            set => m_EnableProjection = value;
        }
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
    }
}
