// Stand-in for UnityEngine's Physics (Unity engine, not available here): gravity and the ray, line and sphere queries against the colliders' world boxes.
namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity
        {
            get => PhysicsWorld.Gravity;
            set => PhysicsWorld.Gravity = value;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            PhysicsWorld.Raycast(origin, direction, maxDistance, layerMask, out hitInfo);

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            Vector3 line = end - start;
            return PhysicsWorld.Raycast(start, line, line.magnitude, layerMask, out hitInfo);
        }

        // Colliders whose box touches or lies inside the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            PhysicsWorld.OverlapSphere(position, radius, layerMask);
    }
}
