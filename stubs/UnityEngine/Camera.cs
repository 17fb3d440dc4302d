// Stand-in for the Unity engine (not rebuilt): an orthographic camera looking along +z, and the
// ray-cast against box colliders.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The default here is 240, where Unity's default orthographicSize is 5. This stub is
		/// always orthographic and ignores the camera's rotation.
		/// </summary>
		public float orthographicSize = 240f;

		/// <summary>The first camera of the scene on an object tagged MainCamera.</summary>
		public static Camera main {
			get {
				// Unity's Camera.main skips disabled cameras, but this stub returns the first
				// tagged object's Camera whether or not it is enabled.
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null)
						return go.GetComponent<Camera>();
				return null;
			}
		}

		float unitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x - Screen.width * 0.5f) * unitsPerPixel, eye.y + (position.y - Screen.height * 0.5f) * unitsPerPixel, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) / unitsPerPixel + Screen.width * 0.5f, (position.y - eye.y) / unitsPerPixel + Screen.height * 0.5f, position.z - eye.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray { origin = origin, direction = new Vector3(0f, 0f, 1f) };
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest box collider that the ray enters within the distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Engine.objects) {
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || go.destroyed)
					continue;
				float t;
				if (Enter(ray, go.transform, box, out t) && t <= distance && (!found || t < hitInfo.distance)) {
					hitInfo.transform = go.transform;
					hitInfo.distance = t;
					found = true;
				}
			}
			return found;
		}

		static bool Enter(Ray ray, Transform at, BoxCollider box, out float enter)
		{
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { at.position.x, at.position.y, at.position.z };
			float[] h = { box.size.x * at.localScale.x / 2f, box.size.y * at.localScale.y / 2f, box.size.z * at.localScale.z / 2f };
			// near starts at 0, so a ray starting inside a box hits it at distance 0. Unity's
			// Raycast does not report colliders that contain the origin, and this stub also
			// ignores box rotation and centre offset.
			float near = 0f, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float half = System.Math.Abs(h[i]);
				if (d[i] == 0f) {
					if (o[i] < c[i] - half || o[i] > c[i] + half) {
						enter = 0f;
						return false;
					}
					continue;
				}
				float t1 = (c[i] - half - o[i]) / d[i], t2 = (c[i] + half - o[i]) / d[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			enter = near;
			return near <= far;
		}
	}
}
