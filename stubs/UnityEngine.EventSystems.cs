// Stand-in for Unity's UnityEngine.EventSystems: EventSystem.current (the last one that woke or was
// enabled, while alive) and a RaycastAll that finds nothing, since no UI is rendered.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentField;

        public static EventSystem current
        {
            get => currentField != null ? currentField : null;
            set => currentField = value;
        }

        void Awake() => currentField = this;

        internal override void EnabledChanged()
        {
            if (enabled) currentField = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
