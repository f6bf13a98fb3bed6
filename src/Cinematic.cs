using UnityEngine;

/// <summary>
/// The delivery cinematic; AnimaEventsCinematicTransfer forwards the animation events to it.
/// </summary>
public class Cinematic : MonoBehaviour {
	public static Cinematic cinematic;

	public void OnAnimalTakeGiftFinished() {
	}

	public void TakeGiftFromBox() {
	}

	public void RemoveBoxLid() {
	}

	public void OnAnimalReactionFinished() {
	}

	public void OnAnimalPostcardTaken() {
	}

	public void OnAnimalStartedPose() {
	}

	public void TakeCareOfCard() {
	}

	public void AnimalInPoseAnimation() {
	}

	public void AnimalBackFromPose() {
	}
}
