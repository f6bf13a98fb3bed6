using UnityEngine;

/// <summary>
/// The animal in the delivery cinematic.
/// </summary>
public class AnimalInCinematic : MonoBehaviour {
	/// <summary>
	/// Where the mail goes in the animal's hand.
	/// </summary>
	public Transform handTransform;

	public void PlayReaction(ReactionType reactionType) {
	}
}
