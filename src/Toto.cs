using UnityEngine;

/// <summary>
/// Toto in the post office, who turns to look at things.
/// </summary>
public class Toto : MonoBehaviour {
	public LookObject head;

	/// <summary>
	/// Turns the head to the target at speed for duration seconds; a later look replaces this one.
	/// </summary>
	public void LookAtTarget(Transform target, float duration, float speed) {
		head.rotationSpeed = speed;
		head.StartLookAtTarget(target);
		CancelInvoke("StopLooking");
		Invoke("StopLooking", duration);
	}

	void StopLooking() {
		head.StopLookingAtTarget();
	}
}
