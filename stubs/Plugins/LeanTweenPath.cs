// Replacement for the LeanTween tween plug-in's path component (written from its callers; not the plug-in's code).
using UnityEngine;

/// <summary>
/// A path set up in the scene: its control transforms and their points.
/// </summary>
public class LeanTweenPath : MonoBehaviour {
	public Transform[] pts;

	/// <summary>
	/// The control points' current world positions.
	/// </summary>
	public Vector3[] vec3 {
		get { return System.Array.ConvertAll(pts, p => p.position); }
	}
}
