using UnityEngine;

/// <summary>
/// Add this camera script to have the camera's viewport control the dimensions of the UI.
/// Anchor your object to full bottom then checkbox in the UI "Manual" to have it aligned to the camera as well.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera we will try to stay within the bounds of.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left bound.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right bound.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Height of the UI when the camera's extent equals the distance between the bounds.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen points start at the bottom-left, so the bottom-right bound gives y and the
			// height is top minus bottom. For example, a=(100,400) and b=(500,100) on a 1000x500
			// screen give (0.1,0.2,0.4,0.6).
			Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
				(b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

			// Orthographic size scales with the share of screen height covered, so a 0.6 height
			// with fullSize 1 gives 0.6.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
