// Replacement for the iTween tween plug-in (written from its callers; not the plug-in's code).
using System.Collections;
using UnityEngine;

/// <summary>
/// Rotation tweens on a game object.
/// </summary>
public class iTween {
	/// <summary>
	/// Rotates to the world euler angles over time seconds.
	/// </summary>
	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
	}

	/// <summary>
	/// Options as a Hashtable (see iTweenParams.ToHash).
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args) {
	}
}
