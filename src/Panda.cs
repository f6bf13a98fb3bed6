using UnityEngine;

/// <summary>
/// The panda in the post office: it walks paths, looks, waves and takes the mail off the scale.
/// </summary>
public class Panda : MonoBehaviour {
	public enum WalkingAnimations {
		Walk,
		HoldGiftWalk
	}

	public delegate void PandaHandler();

	/// <summary>
	/// Raised when FollowPath reaches the end of its path.
	/// </summary>
	public event PandaHandler OnPathEnded;

	/// <summary>
	/// Raised when GetGift or GetPostcard has the mail in hand.
	/// </summary>
	public event PandaHandler OnDeliverableTaken;

	public void StopPlayIdle() {
	}

	public void StopLookAtTarget(float time) {
	}

	public void StartLookAtTarget(Transform target) {
	}

	public void Wave(bool wave) {
	}

	/// <summary>
	/// Walks the path in time seconds with the given walk.
	/// </summary>
	public void FollowPath(LeanTweenPath path, float time, WalkingAnimations walkingAnimation) {
	}

	public void DeactivateClickable() {
	}

	public void GetGift(ParcelBox box) {
	}

	public void GetPostcard(PostcardModel postcardModel) {
	}
}
