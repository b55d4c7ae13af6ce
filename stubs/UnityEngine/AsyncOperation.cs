// Stand-in for UnityEngine's AsyncOperation (Unity engine, not available here): a scene load whose progress runs up over a few frames.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;
        internal float m_Progress;
        internal bool m_IsDone;

        public float progress => m_Progress;

        // While false the load stops at 0.9, as Unity.
        public bool allowSceneActivation { get; set; } = true;
    }
}
