// Replacement for the LeanTween tween plug-in (written from its callers; not the plug-in's code).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens a game object's position, rotation or scale; options come as a Hashtable (see
/// LeanTweenParams.ToHash) or as an array of name/value pairs. Each tween gets an int id.
/// Tweens advance once a frame on a hidden object of their own.
/// </summary>
public class LeanTween : MonoBehaviour {
	class Tween {
		public GameObject gameObject;
		public Func<Vector3> get;
		public Action<Vector3> set;
		public Vector3 from, to;
		public Vector3[] path;
		public bool orientToPath, pingPong, started, paused;
		public float time, delay, passed;
		public int legs;
		public LeanTweenType ease;
		public string onComplete;
		public GameObject onCompleteTarget;
	}

	static LeanTween runner;
	static int lastId;
	readonly List<Tween> tweens = new List<Tween>();

	static List<Tween> Tweens {
		get {
			if (runner == null) {
				GameObject go = new GameObject("~LeanTween");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<LeanTween>();
			}
			return runner.tweens;
		}
	}

	static int Add(GameObject gameObject, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time, Hashtable optional, Vector3[] path = null) {
		optional = optional ?? new Hashtable();
		Tween t = new Tween { gameObject = gameObject, get = get, set = set, to = to, time = time, path = path };
		t.ease = optional.ContainsKey("ease") ? (LeanTweenType)optional["ease"] : LeanTweenType.linear;
		t.delay = optional.ContainsKey("delay") ? Convert.ToSingle(optional["delay"]) : 0f;
		t.orientToPath = optional.ContainsKey("orientToPath") && (bool)optional["orientToPath"];
		t.pingPong = optional.ContainsKey("loopType") && (LeanTweenType)optional["loopType"] == LeanTweenType.pingPong;
		t.legs = (optional.ContainsKey("repeat") ? Convert.ToInt32(optional["repeat"]) : 1) * (t.pingPong ? 2 : 1);
		t.onComplete = optional["onComplete"] as string;
		t.onCompleteTarget = optional["onCompleteTarget"] as GameObject;
		Tweens.Add(t);
		return ++lastId;
	}

	void Update() {
		foreach (Tween t in tweens.ToArray()) {
			if (!tweens.Contains(t) || t.paused)
				continue;
			if (t.gameObject == null) {
				tweens.Remove(t);
				continue;
			}
			t.passed += Time.deltaTime;
			if (t.passed < t.delay)
				continue;
			if (!t.started && t.get != null)
				t.from = t.get();
			t.started = true;
			float done = t.time > 0f ? (t.passed - t.delay) / t.time : t.legs;
			if (done >= t.legs) {
				Apply(t, t.pingPong ? 0f : 1f);
				tweens.Remove(t);
				if (t.onComplete != null)
					(t.onCompleteTarget ?? t.gameObject).SendMessage(t.onComplete);
				continue;
			}
			int leg = (int)done;
			float part = done - leg;
			Apply(t, Ease(t.ease, t.pingPong && leg % 2 == 1 ? 1f - part : part));
		}
	}

	static void Apply(Tween t, float k) {
		if (t.path == null) {
			t.set(t.from + (t.to - t.from) * k);
			return;
		}
		float length = 0f;
		for (int i = 1; i < t.path.Length; i++)
			length += Vector3.Distance(t.path[i - 1], t.path[i]);
		float along = Mathf.Clamp01(k) * length;
		for (int i = 1; i < t.path.Length; i++) {
			float segment = Vector3.Distance(t.path[i - 1], t.path[i]);
			if (along > segment && i < t.path.Length - 1) {
				along -= segment;
				continue;
			}
			Vector3 direction = t.path[i] - t.path[i - 1];
			t.gameObject.transform.position = t.path[i - 1] + (segment > 0f ? direction * (along / segment) : Vector3.zero);
			if (t.orientToPath && direction.sqrMagnitude > 0f)
				t.gameObject.transform.rotation = Quaternion.LookRotation(direction);
			return;
		}
		t.gameObject.transform.position = t.path[0];
	}

	static float Ease(LeanTweenType ease, float k) {
		const float back = 1.70158f;
		switch (ease) {
			case LeanTweenType.easeOutQuad:
				return 1f - (1f - k) * (1f - k);
			case LeanTweenType.easeOutCubic:
				return 1f - (1f - k) * (1f - k) * (1f - k);
			case LeanTweenType.easeInBack:
				return k * k * ((back + 1f) * k - back);
			case LeanTweenType.easeOutBack:
				k -= 1f;
				return 1f + k * k * ((back + 1f) * k + back);
			case LeanTweenType.easeOutBounce:
				if (k < 1f / 2.75f)
					return 7.5625f * k * k;
				if (k < 2f / 2.75f)
					return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
				if (k < 2.5f / 2.75f)
					return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
				return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
			default:
				return k;
		}
	}

	static Hashtable Pairs(object[] pairs) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			hash[pairs[i]] = pairs[i + 1];
		return hash;
	}

	public static int move(GameObject gameObject, Vector3 to, float time) {
		return move(gameObject, to, time, (Hashtable)null);
	}

	public static int move(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.position, v => t.position = v, to, time, optional);
	}

	/// <summary>
	/// Moves along the path of points, from the first to the last at an even speed.
	/// </summary>
	public static int move(GameObject gameObject, Vector3[] to, float time, Hashtable optional) {
		return Add(gameObject, null, null, Vector3.zero, time, optional, to);
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time) {
		return moveLocal(gameObject, to, time, null);
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.localPosition, v => t.localPosition = v, to, time, optional);
	}

	public static int rotate(GameObject gameObject, Vector3 to, float time) {
		return rotate(gameObject, to, time, null);
	}

	/// <summary>
	/// Turns to the world euler angles, each angle to the target or the target a turn less or more,
	/// whichever is nearest the start (-40 to 40 swings through 0; 3600 about Z from 0 turns nine times).
	/// </summary>
	public static int rotate(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		return Add(gameObject, () => Nearest(t.eulerAngles, to), v => t.eulerAngles = v, to, time, optional);
	}

	public static int rotateLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		return Add(gameObject, () => Nearest(t.localEulerAngles, to), v => t.localEulerAngles = v, to, time, optional);
	}

	/// <summary>
	/// The start angles, each a turn more or less where that is nearer the target: the same turning
	/// as to the target or the target a turn less or more, whichever is nearest the start.
	/// </summary>
	static Vector3 Nearest(Vector3 from, Vector3 to) {
		return new Vector3(Nearest(from.x, to.x), Nearest(from.y, to.y), Nearest(from.z, to.z));
	}

	static float Nearest(float from, float to) {
		float turned = to > from ? from + 360f : from - 360f;
		return Mathf.Abs(to - turned) < Mathf.Abs(to - from) ? turned : from;
	}

	/// <summary>
	/// Turns about the local Z axis to the angle to, tweened as a number (1432 from 0 turns four times).
	/// </summary>
	public static int rotateZ(GameObject gameObject, float to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		Vector3 angles = t.localEulerAngles;
		return Add(gameObject, () => t.localEulerAngles, v => t.localEulerAngles = v, new Vector3(angles.x, angles.y, to), time, optional);
	}

	public static int scale(GameObject gameObject, Vector3 to, float time) {
		return scale(gameObject, to, time, (Hashtable)null);
	}

	public static int scale(GameObject gameObject, Vector3 to, float time, Hashtable optional) {
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.localScale, v => t.localScale = v, to, time, optional);
	}

	/// <summary>
	/// Options as name/value pairs, e.g. { "repeat", 2, "loopType", LeanTweenType.pingPong }.
	/// </summary>
	public static int scale(GameObject gameObject, Vector3 to, float time, object[] optional) {
		return scale(gameObject, to, time, Pairs(optional));
	}

	/// <summary>
	/// Pauses every tween on the object.
	/// </summary>
	public static void pause(GameObject gameObject) {
		Tweens.ForEach(t => t.paused |= t.gameObject == gameObject);
	}

	public static void resume(GameObject gameObject) {
		Tweens.ForEach(t => t.paused &= t.gameObject != gameObject);
	}

	/// <summary>
	/// Ends every tween on the object where it stands, without its onComplete.
	/// </summary>
	public static void cancel(GameObject gameObject) {
		Tweens.RemoveAll(t => t.gameObject == gameObject);
	}

	/// <summary>
	/// Whether a tween, running or paused, is on the object.
	/// </summary>
	public static bool isTweening(GameObject gameObject) {
		return Tweens.Exists(t => t.gameObject == gameObject);
	}
}
