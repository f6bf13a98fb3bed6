// Replacement for the coroutine task script (written from its callers; not the script's code).
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a coroutine on a hidden object of its own and tells when it has finished.
/// </summary>
public class Task {
	public delegate void FinishedHandler(bool manual);

	/// <summary>
	/// Raised when the coroutine ends; manual is true when it was stopped rather than run out.
	/// </summary>
	public event FinishedHandler Finished;

	class Runner : MonoBehaviour {
	}

	static Runner runner;
	readonly IEnumerator coroutine;

	/// <summary>
	/// With autoStart false the coroutine waits for Start.
	/// </summary>
	public Task(IEnumerator c, bool autoStart = true) {
		coroutine = c;
		if (autoStart)
			Start();
	}

	public void Start() {
		if (runner == null) {
			GameObject go = new GameObject("~Task");
			Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.StartCoroutine(Run());
	}

	/// <summary>
	/// A started task's coroutine begins on the next frame.
	/// </summary>
	IEnumerator Run() {
		yield return null;
		yield return coroutine;
		if (Finished != null)
			Finished(false);
	}
}
