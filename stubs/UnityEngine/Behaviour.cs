// Stand-in for UnityEngine's Behaviour (Unity engine, not available here): a Component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineLoop.RefreshComponent(this);
            }
        }

        // True once OnEnable has run and until OnDisable, as Unity.
        public bool isActiveAndEnabled => m_Live;
    }
}
