// Stand-in for Unity Standard Assets' CarController (asset package, not available here): Move pushes the car's Rigidbody, a car that keeps its grip (no wheels simulated).
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        private const float MphPerMetrePerSecond = 2.23693629f;
        private const float WheelBase = 2.5f;

        [SerializeField] private float m_MaximumSteerAngle = 25f;
        [SerializeField] private float m_Topspeed = 60f;
        [SerializeField] private float m_Acceleration = 7f;
        [SerializeField] private float m_BrakeDeceleration = 10f;
        [SerializeField] private float m_ReverseSpeed = 5f;

        private Rigidbody m_Rigidbody;

        // Miles per hour, as the Standard Assets car.
        public float CurrentSpeed => Body.velocity.magnitude * MphPerMetrePerSecond;
        public float MaxSpeed => m_Topspeed;

        private Rigidbody Body => m_Rigidbody != null ? m_Rigidbody : m_Rigidbody = GetComponent<Rigidbody>();

        // steering -1..1; accel 0..1; footbrake -1..0 brakes, or reverses once stopped; handbrake 0..1 brakes.
        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            steering = Mathf.Clamp(steering, -1f, 1f);
            accel = Mathf.Clamp(accel, 0f, 1f);
            footbrake = -Mathf.Clamp(footbrake, -1f, 0f);
            handbrake = Mathf.Clamp(handbrake, 0f, 1f);
            float dt = Time.fixedDeltaTime;
            Rigidbody body = Body;
            Vector3 velocity = body.velocity;
            Vector3 forward = Flat(transform.forward);
            float speed = Vector3.Dot(velocity, forward);

            // Turning is a yaw about world up from forward speed, steer angle and a fixed 2.5 m
            // wheelbase; the Standard Assets car instead sets its front WheelColliders' steer
            // angle and lets the physics turn the body.
            float yawRate = speed * Mathf.Tan(steering * m_MaximumSteerAngle * Mathf.Deg2Rad) / WheelBase;
            transform.rotation = Quaternion.AngleAxis(yawRate * Mathf.Rad2Deg * dt, Vector3.up) * transform.rotation;
            forward = Flat(transform.forward);

            float topSpeed = m_Topspeed / MphPerMetrePerSecond;
            if (handbrake > 0f || (footbrake > 0f && speed > 0.5f))
                speed = Mathf.MoveTowards(speed, 0f, Mathf.Max(handbrake, footbrake) * m_BrakeDeceleration * dt);
            else if (footbrake > 0f && speed > -m_ReverseSpeed)
                speed = Mathf.Max(speed - footbrake * m_Acceleration * dt, -m_ReverseSpeed);
            if (accel > 0f && handbrake == 0f && speed < topSpeed)
                speed = Mathf.Min(speed + accel * m_Acceleration * dt, topSpeed);

            body.velocity = forward * speed + Vector3.up * velocity.y;
        }

        private static Vector3 Flat(Vector3 v)
        {
            v.y = 0f;
            return v.normalized;
        }
    }
}
