// Stand-in for the physics scene Unity keeps (Unity engine, not available here): the live colliders and bodies, the queries, and the step run after each FixedUpdate round.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        // Unity's default contact offset: solid boxes this close count as touching.
        private const float ContactOffset = 0.01f;

        internal static readonly List<Collider> Colliders = new List<Collider>();
        internal static readonly List<Rigidbody> Bodies = new List<Rigidbody>();
        internal static Vector3 Gravity = DefaultGravity;
        private static Dictionary<(int, int), Pair> _pairs = new Dictionary<(int, int), Pair>();

        private static Vector3 DefaultGravity => new Vector3(0f, -9.81f, 0f);

        static PhysicsWorld()
        {
            EngineHost.Resetting += () =>
            {
                Colliders.Clear();
                Bodies.Clear();
                _pairs.Clear();
                Gravity = DefaultGravity;
            };
        }

        private struct Pair
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        private sealed class Entry
        {
            public Collider Collider;
            public Rigidbody Body;
            public Vector3 Min;
            public Vector3 Max;
            public bool Solid => !Collider.isTrigger;
            public bool Dynamic => !(Body is null) && !Body.isKinematic;
        }

        // ---- queries ----

        internal static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool found = false;
            // Each collider counts as its axis-aligned world box, so rotated boxes, spheres,
            // capsules and meshes are hit at their bounds, unlike Unity, which tests each
            // collider's own shape.
            foreach (Collider collider in Colliders)
            {
                if (!collider.IsLive || !InMask(collider, layerMask)) continue;
                if (RaycastCollider(collider, origin, direction, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        // A ray starting inside the box does not hit it, as in Unity.
        internal static bool RaycastCollider(Collider collider, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = default;
            if (direction.sqrMagnitude == 0f) return false;
            Vector3 d = direction.normalized;
            collider.GetWorldBox(out Vector3 min, out Vector3 max);
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / d[i];
                float t2 = (max[i] - origin[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Mathf.Min(exit, t2);
            }
            if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance) return false;
            hitInfo = new RaycastHit(collider, origin + d * enter, enter);
            return true;
        }

        internal static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in Colliders)
            {
                if (!collider.IsLive || !InMask(collider, layerMask)) continue;
                collider.GetWorldBox(out Vector3 min, out Vector3 max);
                // The sphere is tested against that box too, where Unity uses the collider's
                // actual shape.
                Vector3 closest = Vector3.Min(Vector3.Max(position, min), max);
                if ((closest - position).sqrMagnitude <= radius * radius) result.Add(collider);
            }
            return result.ToArray();
        }

        private static bool InMask(Collider collider, int layerMask) => (layerMask & (1 << collider.gameObject.layer)) != 0;

        // ---- the step ----

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Rigidbody body in Bodies)
                if (body != null) bodies.Add(body);
            // Parents first, so that each dynamic body ends where its own velocity takes it, whatever its parent did.
            bodies.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));

            Vector3[] start = new Vector3[bodies.Count];
            for (int i = 0; i < bodies.Count; i++)
            {
                start[i] = bodies[i].transform.position;
                bodies[i].Integrate(dt);
            }
            for (int i = 0; i < bodies.Count; i++)
                if (!bodies[i].isKinematic) bodies[i].transform.position = start[i] + bodies[i].velocity * dt;

            List<Entry> entries = new List<Entry>();
            foreach (Collider collider in Colliders)
            {
                if (!collider.IsLive) continue;
                Rigidbody body = collider.attachedRigidbody;
                Entry entry = new Entry { Collider = collider, Body = body != null ? body : null };
                collider.GetWorldBox(out entry.Min, out entry.Max);
                entries.Add(entry);
            }

            // Only static and kinematic solid boxes push a dynamic body out, and only along one
            // axis, so two dynamic bodies pass through each other, where in Unity they collide and
            // push apart.
            PushOut(bodies, entries);
            foreach (Entry entry in entries) entry.Collider.GetWorldBox(out entry.Min, out entry.Max);
            FindContacts(entries);
        }

        private static void PushOut(List<Rigidbody> bodies, List<Entry> entries)
        {
            List<Entry> obstacles = entries.FindAll(e => e.Solid && !e.Dynamic);
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic) continue;
                List<Entry> own = entries.FindAll(e => e.Solid && ReferenceEquals(e.Body, body));
                for (int pass = 0; pass < 4; pass++)
                {
                    bool moved = false;
                    foreach (Entry entry in own)
                    {
                        entry.Collider.GetWorldBox(out Vector3 min, out Vector3 max);
                        foreach (Entry obstacle in obstacles)
                        {
                            if (ReferenceEquals(obstacle.Body, body) || !Penetration(min, max, obstacle.Min, obstacle.Max, out Vector3 push)) continue;
                            if (IsBelow(obstacle.Collider.transform, body.transform) || Connected(body, obstacle.Body)) continue;
                            body.transform.position += push;
                            min += push;
                            max += push;
                            body.StopAgainst(push.normalized);
                            moved = true;
                        }
                    }
                    if (!moved) break;
                }
            }
        }

        private static void FindContacts(List<Entry> entries)
        {
            Dictionary<(int, int), Pair> current = new Dictionary<(int, int), Pair>();
            for (int i = 0; i < entries.Count; i++)
            {
                Entry a = entries[i];
                if (a.Body is null) continue;
                for (int j = 0; j < entries.Count; j++)
                {
                    Entry b = entries[j];
                    if (!(b.Body is null) && j <= i || ReferenceEquals(a.Body, b.Body)) continue;
                    bool trigger = !a.Solid || !b.Solid;
                    if (!trigger && !a.Dynamic && !b.Dynamic) continue;
                    if (!Overlap(a, b, trigger ? 0f : ContactOffset) || Connected(a.Body, b.Body)) continue;
                    int idA = a.Collider.GetInstanceID(), idB = b.Collider.GetInstanceID();
                    (int, int) key = idA < idB ? (idA, idB) : (idB, idA);
                    current[key] = new Pair { A = a.Collider, B = b.Collider, Trigger = trigger };
                }
            }

            List<Pair> exits = new List<Pair>();
            foreach (KeyValuePair<(int, int), Pair> old in _pairs)
            {
                bool goes = !current.TryGetValue(old.Key, out Pair now) || now.Trigger != old.Value.Trigger;
                // A pair ended by a disabled, inactive or destroyed collider ends silently.
                if (goes && old.Value.Trigger && old.Value.A.IsLive && old.Value.B.IsLive) exits.Add(old.Value);
            }
            List<(Pair pair, Entry a, Entry b)> enters = new List<(Pair, Entry, Entry)>();
            Dictionary<Collider, Entry> byCollider = null;
            foreach (KeyValuePair<(int, int), Pair> pair in current)
            {
                if (_pairs.TryGetValue(pair.Key, out Pair before) && before.Trigger == pair.Value.Trigger) continue;
                byCollider ??= BuildIndex(entries);
                enters.Add((pair.Value, byCollider[pair.Value.A], byCollider[pair.Value.B]));
            }
            _pairs = current;

            // Only OnTriggerExit, OnTriggerEnter and OnCollisionEnter are sent here, while Unity
            // also sends OnTriggerStay, OnCollisionStay and OnCollisionExit.
            foreach (Pair pair in exits)
            {
                Send(pair.A, "OnTriggerExit", pair.B);
                Send(pair.B, "OnTriggerExit", pair.A);
            }
            foreach ((Pair pair, Entry a, Entry b) in enters)
            {
                if (pair.Trigger)
                {
                    Send(a.Collider, "OnTriggerEnter", b.Collider);
                    Send(b.Collider, "OnTriggerEnter", a.Collider);
                }
                else
                {
                    Send(a.Collider, "OnCollisionEnter", MakeCollision(a, b));
                    Send(b.Collider, "OnCollisionEnter", MakeCollision(b, a));
                }
            }
        }

        private static Dictionary<Collider, Entry> BuildIndex(List<Entry> entries)
        {
            Dictionary<Collider, Entry> index = new Dictionary<Collider, Entry>(ReferenceEqualityComparer.Instance);
            foreach (Entry entry in entries) index[entry.Collider] = entry;
            return index;
        }

        // What self's side is told about other.
        private static Collision MakeCollision(Entry self, Entry other)
        {
            Vector3 selfVelocity = self.Body != null ? self.Body.StepVelocity : Vector3.zero;
            Vector3 otherVelocity = other.Body != null ? other.Body.StepVelocity : Vector3.zero;
            Vector3 lo = Vector3.Max(self.Min, other.Min), hi = Vector3.Min(self.Max, other.Max);
            Vector3 point = (lo + hi) * 0.5f;
            return new Collision(other.Collider, other.Body, otherVelocity - selfVelocity, new ContactPoint(point));
        }

        // To the collider's GameObject, and to its Rigidbody's GameObject when that is another one.
        private static void Send(Collider self, string message, object value)
        {
            if (self == null) return;
            GameObject target = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            if (body != null && body.gameObject != target && body.gameObject != null)
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }

        private static bool Overlap(Entry a, Entry b, float offset) =>
            a.Min.x - offset < b.Max.x && b.Min.x - offset < a.Max.x &&
            a.Min.y - offset < b.Max.y && b.Min.y - offset < a.Max.y &&
            a.Min.z - offset < b.Max.z && b.Min.z - offset < a.Max.z;

        // The shortest move that takes box a out of box b, false when they do not overlap.
        private static bool Penetration(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, out Vector3 push)
        {
            push = Vector3.zero;
            if (aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y || bMin.y >= aMax.y || aMin.z >= bMax.z || bMin.z >= aMax.z) return false;
            int axis = -1;
            float depth = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Mathf.Min(aMax[i], bMax[i]) - Mathf.Max(aMin[i], bMin[i]);
                if (o <= 0f) return false;
                if (o < depth)
                {
                    depth = o;
                    axis = i;
                }
            }
            push[axis] = aMin[axis] + aMax[axis] >= bMin[axis] + bMax[axis] ? depth : -depth;
            return true;
        }

        // Bodies joined by a joint do not collide with each other (Unity's Joint.enableCollision is off by default).
        private static bool Connected(Rigidbody a, Rigidbody b)
        {
            if (a == null || b == null) return false;
            // Any joint between the two bodies turns off their contacts, whatever its
            // enableCollision, whereas Unity lets jointed bodies collide when that flag is set.
            foreach (Joint joint in a.GetComponents<Joint>())
                if (ReferenceEquals(joint.connectedBody, b)) return true;
            foreach (Joint joint in b.GetComponents<Joint>())
                if (ReferenceEquals(joint.connectedBody, a)) return true;
            return false;
        }

        private static bool IsBelow(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
                if (ReferenceEquals(t, ancestor)) return true;
            return false;
        }

        private static int Depth(Transform t)
        {
            int depth = 0;
            for (t = t.parent; t != null; t = t.parent) depth++;
            return depth;
        }
    }

    internal static partial class EngineLoop
    {
        static partial void StepPhysics(float dt) { PhysicsWorld.Step(dt); }
    }
}
