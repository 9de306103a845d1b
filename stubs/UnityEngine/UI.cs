// Stand-in for the Unity engine: the UI components (no canvas), written for this project.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }

		public void SetNativeSize() { }
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour {
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable, IPointerClickHandler {
		public UnityEvent onClick { get; set; } = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData) {
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		bool on = true;
		ToggleGroup toggleGroup;

		public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

		public ToggleGroup group {
			get { return toggleGroup; }
			set {
				if (!(toggleGroup is null)) toggleGroup.toggles.Remove(this);
				toggleGroup = value;
				if (!(value is null)) value.toggles.Add(this);
			}
		}

		// Turning one on turns the others of its group off first, then tells its own listeners.
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (value && toggleGroup != null)
					foreach (Toggle other in toggleGroup.toggles.ToArray())
						if (other != this) other.isOn = false;
				onValueChanged.Invoke(value);
			}
		}

		public void OnPointerClick(PointerEventData eventData) {
			if (isActiveAndEnabled && interactable) isOn = toggleGroup != null || !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour {
		internal List<Toggle> toggles = new List<Toggle>();

		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t && t.isActiveAndEnabled && t.isOn).ToList(); }
	}

	public class Slider : Selectable {
		float current;

		public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

		public float value {
			get { return current; }
			set {
				// Always clamped to 0 to 1, as there is no minValue or maxValue here, unlike
				// Unity's Slider.
				value = Mathf.Clamp01(value);
				if (current == value) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		public RectTransform content;

		public virtual void OnBeginDrag(PointerEventData eventData) { }

		/// <summary>
		/// Moves content by the screen delta along x only, without Unity's direction flags, bounds,
		/// inertia or canvas scaling.
		/// </summary>
		public void OnDrag(PointerEventData eventData) {
			if (content != null) content.anchoredPosition = new Vector2(content.anchoredPosition.x + eventData.delta.x, content.anchoredPosition.y);
		}

		public virtual void OnEndDrag(PointerEventData eventData) { }
	}
}
