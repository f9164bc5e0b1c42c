// Stand-in for Unity's Camera (the engine is not here): nothing is drawn; the camera keeps its settings and
// projects with its pose, field of view (or orthographic size) and the screen size.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		float[] cullDistances = new float[32];
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		/// <summary>The viewport, in screen fractions.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public float far { get { return farClipPlane; } set { farClipPlane = value; } }
		/// <summary>Per-layer culling distances (0 = the far plane); read and written as copies of 32 values.</summary>
		public float[] layerCullDistances { get { return (float[])cullDistances.Clone(); } set { cullDistances = (float[])value.Clone(); } }

		/// <summary>The first enabled camera tagged MainCamera on an active scene object.</summary>
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

		float PixelWidth { get { return rect.width * Screen.width; } }
		float PixelHeight { get { return rect.height * Screen.height; } }
		float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		/// <summary>Screen pixels from the bottom-left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = HalfHeightAt(l.z), hx = hy * PixelWidth / PixelHeight;
			return new Vector3(rect.x * Screen.width + (l.x / hx + 1f) * 0.5f * PixelWidth,
				rect.y * Screen.height + (l.y / hy + 1f) * 0.5f * PixelHeight, l.z);
		}

		/// <summary>The ray from the near plane through that screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float nx = (position.x - rect.x * Screen.width) / PixelWidth * 2f - 1f;
			float ny = (position.y - rect.y * Screen.height) / PixelHeight * 2f - 1f;
			float hy = HalfHeightAt(1f), hx = hy * PixelWidth / PixelHeight;
			Quaternion r = transform.rotation;
			if (orthographic)
				return new Ray(transform.position + r * new Vector3(nx * hx, ny * hy, nearClipPlane), r * Vector3.forward);
			Vector3 d = new Vector3(nx * hx, ny * hy, 1f);
			return new Ray(transform.position + r * (d * nearClipPlane), r * d);
		}
	}
}
