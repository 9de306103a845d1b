// Stand-in for the Unity engine: an orthographic Camera, renderers and 2D colliders, written for this project.
namespace UnityEngine {
	public class Camera : Behaviour {
		/// <summary>
		/// Takes the first enabled camera on an active object, without the MainCamera tag check
		/// that Unity makes.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects)
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Camera camera && camera.enabled) return camera;
				return null;
			}
		}

		// An orthographic view 10 units high.
		float UnitsPerPixel { get { return 10f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float u = UnitsPerPixel;
			return new Vector3(eye.x + (position.x - Screen.width / 2f) * u, eye.y + (position.y - Screen.height / 2f) * u, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 eye = transform.position;
			float u = UnitsPerPixel;
			return new Vector3((position.x - eye.x) / u + Screen.width / 2f, (position.y - eye.y) / u + Screen.height / 2f, position.z - eye.z);
		}
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
	}

	public class SpriteRenderer : Renderer {
		public Color color { get; set; } = Color.white;
		public int sortingLayerID { get; set; }
	}

	public class Collider2D : Behaviour { }
}
