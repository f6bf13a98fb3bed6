// Replacement for the touch input library's detector component (written from its callers; not the library's code).
using UnityEngine;

/// <summary>
/// Tells when its object is touched: a press of the mouse button casts the main camera's ray through
/// the pointer against the colliders on the mask's layers.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour {
	public delegate void TouchHandler(UnityInputDetectorTouch touch);

	public event TouchHandler OnTouch;

	/// <summary>
	/// Layer mask of the objects touches can hit, shared by every detector.
	/// </summary>
	public static int mask;

	void Update() {
		if (!Input.GetMouseButtonDown(0) || Camera.main == null) {
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mask)
			&& hit.collider.gameObject == gameObject && OnTouch != null) {
			OnTouch(new UnityInputDetectorTouch { position = Input.mousePosition });
		}
	}
}
