// Replacement for the LeanTween tween plug-in's path component (written from its callers; not the plug-in's code).
using UnityEngine;

/// <summary>
/// A path set up in the scene: its control transforms and their points.
/// </summary>
public class LeanTweenPath : MonoBehaviour {
	public Transform[] pts;

	public Vector3[] vec3 {
		get { return null; }
	}
}
