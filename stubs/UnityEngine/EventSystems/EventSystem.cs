// Stand-in for UnityEngine.EventSystems' EventSystem (Unity UI, not available here): the current selection; selecting sends OnDeselect/OnSelect. No input modules, no raycasts.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// EventSystem.current here gives the most recently enabled EventSystem; Unity's gives the
    /// first one in its list, which is the earliest enabled unless current was assigned.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        public static EventSystem current => m_EventSystems.Count > 0 ? m_EventSystems[m_EventSystems.Count - 1] : null;

        public bool alreadySelecting => m_SelectionGuard;

        public void SetSelectedGameObject(GameObject selected) =>
            SetSelectedGameObject(selected, m_DummyData ??= new BaseEventData(this));

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        internal override void OnEngineEnable() => m_EventSystems.Add(this);

        internal override void OnEngineDisable() => m_EventSystems.Remove(this);
    }
}
