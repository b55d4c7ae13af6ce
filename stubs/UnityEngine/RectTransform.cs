// Stand-in for UnityEngine's RectTransform (Unity engine, not available here): a Transform that keeps its anchoredPosition; no layout.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchoredPosition;

        public Vector2 anchoredPosition
        {
            get => m_AnchoredPosition;
            set => m_AnchoredPosition = value;
        }
    }
}
