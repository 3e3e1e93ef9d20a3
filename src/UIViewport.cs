using UnityEngine;

/// <summary>
/// Viewport camera type of UI is great for sticking on top of the 3D scene, so they work
/// great as sub-windows within the game. Works with any view, perspective or orthogonal.
///
/// Sample usage:
/// 
///  using UnityEngine;
///  using System.Collections;
///
///  public class MyScript : MonoBehaviour
///  {
///    void Start()
///    {
///      UICamera cam = UICamera.FindCameraForLayer(gameObject.layer);
///      if (cam != null) UIViewport.Enable(cam.camera);
///    }
///  }
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;
	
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

			// Screen y grows upward, so br.y is the rect's bottom edge. Example: 1000x500 screen,
			// tl at (100,400), br at (600,150) gives rect (0.1, 0.3, 0.5, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
				
			// With fullSize 1 and a rect half the screen tall, orthographicSize becomes 0.5.
			float s = fullSize * rect.height;

			// Assigns only on change, so an unchanged frame leaves the camera untouched.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != s) mCam.orthographicSize = s;
		}
	}
}
