using UnityEngine;

/// <summary>
/// Attaching this script to a camera will allow it to dictate the cutoff. This is useful for RTS games where there may be an area of the screen dedicated for the game, and areas dedicated for the core UI. The key is keeping the UI root the full size of the screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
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
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right corner gives the rect's y. For example,
			// on a 1000x500 screen with tl at (100,400) and br at (600,100), the rect is (0.1,
			// 0.2, 0.5, 0.6).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// Scales with the rect's height: a height of 0.6 gives 0.6 × fullSize.
			float size = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
