/*
 * Keeps this camera framed on a world-space region. Each LateUpdate projects two corner transforms
 * through the source camera, which defaults to the main camera. It then sets this camera's
 * normalized viewport rect and its orthographic size from that region.
 */
using UnityEngine;

/// <summary>
/// Simple helper class that ensures the camera always covers the specified area.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start()
	{
		mCam = camera;
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Screen y grows upward, so bottomRight's y is the bottom edge and the height is tl.y
			// minus br.y, all divided into 0 to 1 viewport units.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
