// Stand-in for the Unity engine: the event system's handler interfaces, pointer data, EventSystem and EventTrigger, written for this project.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData {
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
	}

	public class EventSystem : MonoBehaviour {
		static EventSystem active;

		public static EventSystem current { get { return active ? active : null; } }
		public bool sendNavigationEvents { get; set; } = true;

		/// <summary>
		/// The last system enabled becomes current and disabling it leaves none, whereas Unity
		/// keeps every enabled system and reports the first.
		/// </summary>
		void OnEnable() { active = this; }

		void OnDisable() {
			if (active == this) active = null;
		}
	}

	public enum EventTriggerType { PointerClick }

	public class EventTrigger : MonoBehaviour, IPointerClickHandler {
		public class Entry {
			public EventTriggerType eventID;
			public UnityEvent<BaseEventData> callback = new UnityEvent<BaseEventData>();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();

		public void OnPointerClick(PointerEventData eventData) {
			foreach (Entry entry in triggers.ToArray())
				if (entry.eventID == EventTriggerType.PointerClick) entry.callback.Invoke(eventData);
		}
	}
}
