using UnityEngine;

/// <summary>
/// Animates a gift kept on the map.
/// </summary>
public class GiftAnimator : MonoBehaviour {
	public string openState = "Open";
	Animator animator;

	void Awake() {
		animator = GetComponentInChildren<Animator>(true);
	}

	public void EnableAnimator() {
		animator.enabled = true;
	}

	/// <summary>
	/// Plays the open state from its start, even when it already ran.
	/// </summary>
	public void PlayOpenAnim() {
		animator.Play(openState, 0, 0f);
	}
}
