// Stand-in for the Unity engine: Transform and RectTransform, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 localPos;
		Quaternion localRot;
		Vector3 localScl = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

		/// <summary>
		/// World position is just the parent's position plus the local one, and rotation adds Euler
		/// angles, ignoring the parent rotation and scale that Unity applies.
		/// </summary>
		public Vector3 position {
			get { return parentTransform is null ? localPos : parentTransform.position + localPos; }
			set { localPos = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Quaternion rotation {
			get { return parentTransform is null ? localRot : Quaternion.Euler(parentTransform.eulerAngles + localRot.eulerAngles); }
			set { localRot = parentTransform is null ? value : Quaternion.Euler(value.eulerAngles - parentTransform.eulerAngles); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		// Keeps the world position and rotation, as Unity's SetParent does by default.
		public void SetParent(Transform newParent) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (!(parentTransform is null)) parentTransform.children.Remove(this);
			parentTransform = null;
			if (!(newParent is null)) Attach(newParent);
			position = pos;
			rotation = rot;
			Engine.Refresh(gameObject);
		}

		internal void Attach(Transform newParent) {
			parentTransform = newParent;
			newParent.children.Add(this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public Vector2 sizeDelta { get; set; }
	}
}
