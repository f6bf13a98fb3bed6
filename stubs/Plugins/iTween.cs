// Replacement for the iTween tween plug-in (written from its callers; not the plug-in's code).
using System.Collections;
using UnityEngine;

/// <summary>
/// Rotation tweens on a game object: each runs as an iTween component on its target and takes the
/// shorter way round on every angle. A new RotateTo replaces the one running.
/// </summary>
public class iTween : MonoBehaviour {
	Vector3 from, to;
	float time, passed;
	bool isLocal, started;

	/// <summary>
	/// Rotates to the world euler angles over time seconds.
	/// </summary>
	public static void RotateTo(GameObject target, Vector3 rotation, float time) {
		Hashtable args = new Hashtable();
		args["rotation"] = rotation;
		args["time"] = time;
		RotateTo(target, args);
	}

	/// <summary>
	/// Options as a Hashtable (see iTweenParams.ToHash): "rotation", "time", "islocal".
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args) {
		foreach (iTween running in target.GetComponents<iTween>()) {
			running.enabled = false;
			Destroy(running);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.to = (Vector3)args["rotation"];
		tween.time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
	}

	Vector3 angles {
		get { return isLocal ? transform.localEulerAngles : transform.eulerAngles; }
		set {
			if (isLocal)
				transform.localEulerAngles = value;
			else
				transform.eulerAngles = value;
		}
	}

	void Update() {
		if (!started) {
			started = true;
			from = angles;
			to = from + new Vector3(Shorter(to.x - from.x), Shorter(to.y - from.y), Shorter(to.z - from.z));
		}
		passed += Time.deltaTime;
		angles = Vector3.Lerp(from, to, time > 0f ? passed / time : 1f);
		if (passed >= time)
			Destroy(this);
	}

	static float Shorter(float turn) {
		turn -= Mathf.Floor(turn / 360f) * 360f;
		return turn > 180f ? turn - 360f : turn;
	}
}
