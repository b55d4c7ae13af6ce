// Stand-in for Unity Standard Assets' CarAIControl (asset package, not available here): steers and throttles the CarController toward its target each FixedUpdate, slowing near it; brakes without one.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof(CarController))]
    public class CarAIControl : MonoBehaviour
    {
        [SerializeField] private float m_CautiousSpeedFactor = 0.05f;
        [SerializeField] private float m_CautiousMaxDistance = 100f;
        [SerializeField] private float m_SteerSensitivity = 0.05f;
        [SerializeField] private float m_AccelSensitivity = 0.04f;
        [SerializeField] private float m_BrakeSensitivity = 1f;
        [SerializeField] private bool m_Driving;
        [SerializeField] private Transform m_Target;

        private CarController m_CarController;

        private void Awake()
        {
            m_CarController = GetComponent<CarController>();
        }

        /// <summary>
        /// Desired speed here depends on distance to the target alone; the Standard Assets script
        /// also weighs spin, adds Perlin-noise wander to steering and speed, and steers away from
        /// cars it touches.
        /// </summary>
        private void FixedUpdate()
        {
            if (m_Target == null || !m_Driving)
            {
                m_CarController.Move(0f, 0f, -1f, 1f);
                return;
            }

            Vector3 toTarget = m_Target.position - transform.position;
            float cautiousness = Mathf.InverseLerp(m_CautiousMaxDistance, 0f, toTarget.magnitude);
            float desiredSpeed = Mathf.Lerp(m_CarController.MaxSpeed, m_CarController.MaxSpeed * m_CautiousSpeedFactor, cautiousness);
            float sensitivity = desiredSpeed < m_CarController.CurrentSpeed ? m_BrakeSensitivity : m_AccelSensitivity;
            float accel = Mathf.Clamp((desiredSpeed - m_CarController.CurrentSpeed) * sensitivity, -1f, 1f);

            Vector3 forward = transform.forward, right = transform.right;
            float targetAngle = Mathf.Atan2(Vector3.Dot(toTarget, right), Vector3.Dot(toTarget, forward)) * Mathf.Rad2Deg;
            float steer = Mathf.Clamp(targetAngle * m_SteerSensitivity, -1f, 1f);

            m_CarController.Move(steer, accel, accel, 0f);
        }

        public void SetTarget(Transform target)
        {
            m_Target = target;
            m_Driving = true;
        }
    }
}
