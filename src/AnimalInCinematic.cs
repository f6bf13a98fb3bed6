using UnityEngine;

/// <summary>
/// The animal in the delivery cinematic.
/// </summary>
public class AnimalInCinematic : MonoBehaviour {
	/// <summary>
	/// Where the mail goes in the animal's hand.
	/// </summary>
	public Transform handTransform;
	Animator animator;

	void Awake() {
		animator = GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Plays the state named after the reaction from its start.
	/// </summary>
	public void PlayReaction(ReactionType reactionType) {
		animator.Play(reactionType.ToString(), 0, 0f);
	}
}
