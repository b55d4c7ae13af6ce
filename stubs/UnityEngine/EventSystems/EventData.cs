// Stand-in for UnityEngine.EventSystems' BaseEventData and PointerEventData (Unity UI, not available here): the event argument, tied to its EventSystem.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
