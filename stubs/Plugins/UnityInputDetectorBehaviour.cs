// Replacement for the touch input library's detector component (written from its callers; not the library's code).
using UnityEngine;

/// <summary>
/// Tells when its object is touched: a press whose ray from the main camera first hits, within mask,
/// a collider of this object.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour {
	public delegate void TouchHandler(UnityInputDetectorTouch touch);

	public event TouchHandler OnTouch;

	/// <summary>
	/// Layer mask of the objects touches can hit, shared by every detector.
	/// </summary>
	public static int mask;

	void Update() {
		RaycastHit hit;
		if (Input.GetMouseButtonDown(0) && Camera.main != null && OnTouch != null
			&& Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, mask)
			&& hit.transform.gameObject == gameObject) {
			OnTouch(new UnityInputDetectorTouch());
		}
	}
}
