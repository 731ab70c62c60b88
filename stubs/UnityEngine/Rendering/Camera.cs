// Stand-in for the Unity engine: Camera (settings held, the projections computed). Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public float[] layerCullDistances { get; set; } = new float[32];
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public bool useOcclusionCulling { get; set; } = true;

		/// <summary>The part of the screen it draws to: rect clipped to the viewport, in pixels.</summary>
		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return Rect.MinMaxRect(x0 * Screen.width, y0 * Screen.height, x1 * Screen.width, y1 * Screen.height);
			}
		}
		/// <summary>
		/// The aspect here is always worked out from pixelRect and cannot be assigned; Unity's
		/// aspect also has a setter.
		/// </summary>
		public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

		public static Camera current { get; internal set; }
		public static Camera main => Live().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static Camera[] allCameras => Live().ToArray();
		internal static IEnumerable<Camera> Live() =>
			Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c && c.enabled);

		// Half the view's height and width at one unit in front (perspective) or in all (orthographic).
		Vector2 HalfExtent(float z)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfExtent(v.z);
			return new Vector3(0.5f + 0.5f * v.x / half.x, 0.5f + 0.5f * v.y / half.y, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfExtent(position.z);
			var v = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}
}
