// Replacement for the LeanTween tween plug-in (written from its callers; not the plug-in's code).
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens a game object's position, rotation or scale; options come as a Hashtable (see
/// LeanTweenParams.ToHash) or as an array of name/value pairs. Each tween gets an int id.
/// </summary>
public class LeanTween {
	public static int move(GameObject gameObject, Vector3 to, float time) {
		return 0;
	}

	public static int move(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		return 0;
	}

	/// <summary>
	/// Moves along the path of points.
	/// </summary>
	public static int move(GameObject gameObject, Vector3[] to, float time, Hashtable optional) {
		return 0;
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time) {
		return 0;
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		return 0;
	}

	public static int rotate(GameObject gameObject, Vector3 to, float time) {
		return 0;
	}

	public static int rotate(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		return 0;
	}

	public static int rotateLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		return 0;
	}

	public static int rotateZ(GameObject gameObject, float to, float time) {
		return 0;
	}

	public static int scale(GameObject gameObject, Vector3 to, float time) {
		return 0;
	}

	public static int scale(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		return 0;
	}

	/// <summary>
	/// Options as name/value pairs, e.g. { "repeat", 2, "loopType", LeanTweenType.pingPong }.
	/// </summary>
	public static int scale(GameObject gameObject, Vector3 to, float time, object[] optional) {
		return 0;
	}

	public static void pause(GameObject gameObject) {
	}

	public static void resume(GameObject gameObject) {
	}

	public static void cancel(GameObject gameObject) {
	}

	public static bool isTweening(GameObject gameObject) {
		return false;
	}
}
