// Stand-in for UnityEngine's ForceMode (Unity engine, not available here): how Rigidbody.AddForce applies its vector.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }
}
