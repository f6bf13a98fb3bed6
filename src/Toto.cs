using UnityEngine;

/// <summary>
/// Toto in the post office, who turns to look at things.
/// </summary>
public class Toto : MonoBehaviour {
	public void LookAtTarget(Transform target, float duration, float speed) {
	}
}
