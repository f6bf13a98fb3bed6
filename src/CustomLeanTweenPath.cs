using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves along part of a LeanTweenPath.
/// </summary>
public static class CustomLeanTweenPath {
	/// <summary>
	/// Moves gameObject along path from the fraction from to the fraction to in time seconds, then
	/// calls the method named onComplete on onCompleteTarget.
	/// </summary>
	public static void move(GameObject gameObject, LeanTweenPath path, float time, float from, float to, string onComplete, GameObject onCompleteTarget) {
		Vector3[] points = path.vec3;
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
			length += Vector3.Distance(points[i - 1], points[i]);

		// The fractions are of the path's length; the points between them are kept as they are.
		List<Vector3> part = new List<Vector3>();
		float start = from * length, end = to * length, along = 0f;
		for (int i = 1; i < points.Length; i++) {
			float segment = Vector3.Distance(points[i - 1], points[i]);
			if (part.Count == 0 && start <= along + segment)
				part.Add(Vector3.Lerp(points[i - 1], points[i], segment > 0f ? (start - along) / segment : 0f));
			if (end <= along + segment) {
				part.Add(Vector3.Lerp(points[i - 1], points[i], segment > 0f ? (end - along) / segment : 0f));
				break;
			}
			along += segment;
			if (part.Count > 0)
				part.Add(points[i]);
		}

		LeanTweenParams p = new LeanTweenParams();
		p.onComplete = onComplete;
		p.onCompleteTarget = onCompleteTarget;
		LeanTween.move(gameObject, part.ToArray(), time, p.ToHash());
	}
}
