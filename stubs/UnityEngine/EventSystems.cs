// Stand-in for the Unity engine: the event system's handler interfaces, pointer data, EventSystem and EventTrigger, written for this project.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public class EventSystem : MonoBehaviour {
		static EventSystem active;

		public static EventSystem current { get { return active ? active : null; } }
		public bool sendNavigationEvents { get; set; } = true;

		void OnEnable() { active = this; }

		void OnDisable() {
			if (active == this) active = null;
		}
	}

	public enum EventTriggerType { PointerClick }

	public class EventTrigger : MonoBehaviour, IPointerClickHandler {
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();

		public virtual void OnPointerClick(PointerEventData eventData) {
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(eventData);
		}
	}
}
