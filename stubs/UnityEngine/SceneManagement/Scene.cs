// Stand-in for UnityEngine.SceneManagement's Scene and LoadSceneMode (Unity engine, not available here): a handle on a loaded scene.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    // Engine-internal: what a Scene handle points at (a registered scene, DontDestroyOnLoad, or the prefab home).
    internal sealed class SceneData
    {
        private static int s_NextHandle;

        internal readonly string m_Name;
        internal readonly int m_Handle = ++s_NextHandle;
        internal bool m_IsLoaded;

        internal SceneData(string name, bool loaded)
        {
            m_Name = name;
            m_IsLoaded = loaded;
        }
    }

    public struct Scene
    {
        internal readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name => m_Data?.m_Name;
        public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;
        public override int GetHashCode() => m_Data?.m_Handle ?? 0;
    }
}
