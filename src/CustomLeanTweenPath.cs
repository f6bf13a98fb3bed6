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
	}
}
