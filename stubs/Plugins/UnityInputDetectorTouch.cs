// Replacement for the touch input library's touch (written from its callers; not the library's code).
using UnityEngine;

/// <summary>
/// One touch handed to UnityInputDetectorBehaviour.OnTouch.
/// </summary>
public class UnityInputDetectorTouch {
	/// <summary>
	/// Where the touch is, in screen pixels.
	/// </summary>
	public Vector3 position;
}
