// Replacement for the touch input library's detector component (written from its callers; not the library's code).
using UnityEngine;

/// <summary>
/// Tells when its object is touched.
/// </summary>
public class UnityInputDetectorBehaviour : MonoBehaviour {
	public delegate void TouchHandler(UnityInputDetectorTouch touch);

	public event TouchHandler OnTouch;

	/// <summary>
	/// Layer mask of the objects touches can hit, shared by every detector.
	/// </summary>
	public static int mask;
}
