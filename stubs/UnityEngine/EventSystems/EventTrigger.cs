// Stand-in for Unity's EventTrigger: callbacks by event type; the host delivers a click.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : Behaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers { get; private set; } = new List<Entry>();

        public void OnPointerClick(BaseEventData eventData)
        {
            triggers.FindAll(e => e.eventID == EventTriggerType.PointerClick).ForEach(e => e.callback.Invoke(eventData));
        }

        internal override void OnCopied() => triggers = new List<Entry>();
    }
}
