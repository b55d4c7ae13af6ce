// Stand-in for UnityEngine's Component (Unity engine, not available here): a part of a GameObject, with the engine's enable/disable hooks.

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Live;
        internal bool m_Awoken;
        internal bool m_PendingDestroy;
        internal bool m_Destroying;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();

        internal override void SetName(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        // Engine-internal: the component became active and enabled in a loaded scene / stopped being so / is destroyed.
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineDestroy() { }

        internal bool IsPendingDestroy => m_PendingDestroy || m_GameObject.m_PendingDestroy;
    }
}
