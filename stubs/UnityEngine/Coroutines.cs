// Stand-in for UnityEngine's coroutine types (Unity engine, not available here): YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, Coroutine.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Waits in scaled game time (Time.time).
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    // Waits in unscaled game time (Time.unscaledTime), so it runs on under timeScale 0.
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal Coroutine m_Nested;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }
}
