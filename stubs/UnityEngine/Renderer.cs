// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity engine, not available here): keep enabled and their
// material; nothing is drawn. As in Unity, reading `material` gives this renderer's own copy of the shared material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;

        private Material _instance;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set { m_SharedMaterial = value; _instance = null; }
        }

        public Material material
        {
            get
            {
                if (m_SharedMaterial != null && _instance != m_SharedMaterial)
                {
                    _instance = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                    m_SharedMaterial = _instance;
                }
                return m_SharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
