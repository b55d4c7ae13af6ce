// Stand-in for UnityEngine.Object (Unity engine, not available here): names, Unity's null for destroyed objects, Destroy, Instantiate, Find.
namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId;

        /// <summary>
        /// IDs here count up from one in creation order; in Unity, objects made at run time get
        /// negative instance IDs.
        /// </summary>
        internal int m_InstanceID = ++s_NextId;
        internal bool m_Destroyed;
        private string m_Name = "";

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;
        internal static int NextInstanceID() => ++s_NextId;

        public int GetInstanceID() => m_InstanceID;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;

        public override int GetHashCode() => m_InstanceID;

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target) => EngineLoop.DontDestroyOnLoad(target);

        public static Object Instantiate(Object original) => EngineLoop.Instantiate(original, null, true, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            EngineLoop.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            EngineLoop.Instantiate(original, null, true, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        // Objects on active GameObjects of the loaded scenes (DontDestroyOnLoad included); T may be an interface.
        public static T FindObjectOfType<T>()
        {
            foreach (object o in EngineLoop.FindObjects(typeof(T), false)) return (T)o;
            return default;
        }

        public static T[] FindObjectsOfType<T>()
        {
            var found = EngineLoop.FindObjects(typeof(T), false);
            var result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)(object)found[i];
            return result;
        }

        internal Object CloneObject()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_InstanceID = NextInstanceID();
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }
    }
}
