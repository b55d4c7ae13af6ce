// Stand-in for UnityEngine's MonoBehaviour (Unity engine, not available here): the base of the game's scripts, with coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal EngineLoop.Messages m_Messages;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        // Runs the first step at once; null (and an error) when the GameObject is inactive, as Unity.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) EngineLoop.StopCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) EngineLoop.StopCoroutine(c);
        }
    }
}
