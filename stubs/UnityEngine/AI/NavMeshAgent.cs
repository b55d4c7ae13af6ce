// Stand-in for UnityEngine.AI's NavMeshAgent (Unity engine, not available here): walks its transform along a straight path at its speed, facing where it goes.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> _active = new List<NavMeshAgent>();

        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private int m_AgentTypeID;

        private readonly List<Vector3> _corners = new List<Vector3>();
        private Vector3 _velocity;

        static NavMeshAgent()
        {
            EngineHost.Resetting += () => _active.Clear();
        }

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        public float height
        {
            get => m_Height;
            set => m_Height = value;
        }

        public int agentTypeID
        {
            get => m_AgentTypeID;
            set => m_AgentTypeID = value;
        }

        public Vector3 velocity => _velocity;

        // Along the rest of the path; 0 without a path or once arrived.
        public float remainingDistance
        {
            get
            {
                float distance = 0f;
                Vector3 from = transform.position;
                foreach (Vector3 corner in _corners)
                {
                    distance += Vector3.Distance(from, corner);
                    from = corner;
                }
                return distance;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            _corners.Clear();
            _corners.Add(target);
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            Vector3[] corners = path.corners;
            if (!isActiveAndEnabled || path.status == NavMeshPathStatus.PathInvalid || corners.Length == 0) return false;
            _corners.Clear();
            _corners.AddRange(corners);
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) =>
            NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);

        internal override void OnEngineEnable() { _active.Add(this); }

        // Unity drops the path of an agent that is turned off.
        internal override void OnEngineDisable()
        {
            _active.RemoveAll(a => ReferenceEquals(a, this));
            _corners.Clear();
            _velocity = Vector3.zero;
        }

        internal static void StepAll(float dt)
        {
            if (dt <= 0f) return;
            foreach (NavMeshAgent agent in _active.ToArray())
                if (agent != null) agent.Walk(dt);
        }

        /// <summary>
        /// The agent moves at full speed from its first frame and stops dead on the last corner,
        /// with none of Unity's acceleration, auto-braking or stopping distance. Any step left over
        /// after reaching a corner carries on toward the next one.
        /// </summary>
        private void Walk(float dt)
        {
            Vector3 start = transform.position;
            Vector3 position = start;
            float step = m_Speed * dt;
            while (_corners.Count > 0)
            {
                float distance = Vector3.Distance(position, _corners[0]);
                if (distance > step)
                {
                    position = Vector3.MoveTowards(position, _corners[0], step);
                    break;
                }
                position = _corners[0];
                step -= distance;
                _corners.RemoveAt(0);
            }
            if (position == start && _corners.Count == 0)
            {
                _velocity = Vector3.zero;
                return;
            }
            transform.position = position;
            _velocity = _corners.Count > 0 ? (position - start) / dt : Vector3.zero;
            Vector3 facing = position - start;
            facing.y = 0f;
            // The agent turns to face its way at once, where Unity turns it at angularSpeed.
            if (facing.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(facing);
        }
    }
}
