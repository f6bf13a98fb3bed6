using UnityEngine;

/// <summary>
/// The delivery cinematic; AnimaEventsCinematicTransfer forwards the animation events to it and
/// each handler does its step of the handing-over on the deliverable. Traffic waits while it plays.
/// </summary>
public class Cinematic : MonoBehaviour {
	public static Cinematic cinematic;

	/// <summary>
	/// Set by the delivery before the cinematic starts: the addressee on the map, the two actors
	/// and the mail handed over.
	/// </summary>
	public PostmanAnimal postmanAnimal;
	public AnimalInCinematic animalInCinematic;
	public PandaInCinematic pandaInCinematic;
	public IDeliverable deliverable;

	ParcelGift gift {
		get { return ((Parcel)deliverable).parcelGift; }
	}

	void Awake() {
		cinematic = this;
	}

	void OnDestroy() {
		if (cinematic == this)
			cinematic = null;
	}

	/// <summary>
	/// The mail starts in the panda's hand.
	/// </summary>
	void Start() {
		VehicleCinematicManager.instance.DisableVehicles();
		deliverable.SetInCinematicPandaHand(pandaInCinematic);
	}

	public void OnAnimalTakeGiftFinished() {
		deliverable.SetInCinematicAnimalHand(animalInCinematic, false);
	}

	public void TakeGiftFromBox() {
		deliverable.DiscoverDeliverable(animalInCinematic, pandaInCinematic);
	}

	/// <summary>
	/// The lid goes and the gift shows in the open box.
	/// </summary>
	public void RemoveBoxLid() {
		ParcelBox box = ((Parcel)deliverable).parcelBox;
		box.lid.gameObject.SetActive(false);
		gift.PlaceInCinematicBox(box.transform);
	}

	/// <summary>
	/// The gift moves in the hand to its pose for this animal in half a second.
	/// </summary>
	public void OnAnimalReactionFinished() {
		GiftCinematicManager poses = gift.giftCinematicManager;
		LeanTween.moveLocal(gift.gameObject, poses.GetGiftCinematicPos(deliverable.addressee), 0.5f);
		LeanTween.rotateLocal(gift.gameObject, poses.GetGiftEulerAngles(deliverable.addressee), 0.5f, null);
		LeanTween.scale(gift.gameObject, poses.GetGiftScale(deliverable.addressee), 0.5f);
	}

	public void OnAnimalPostcardTaken() {
		deliverable.SetInCinematicAnimalHand(animalInCinematic, false);
	}

	/// <summary>
	/// The gift is held at its pose, however far its move had got.
	/// </summary>
	public void OnAnimalStartedPose() {
		GiftCinematicManager poses = gift.giftCinematicManager;
		LeanTween.cancel(gift.gameObject);
		gift.transform.localPosition = poses.GetGiftCinematicPos(deliverable.addressee);
		gift.transform.localEulerAngles = poses.GetGiftEulerAngles(deliverable.addressee);
		gift.transform.localScale = poses.GetGiftScale(deliverable.addressee);
	}

	public void TakeCareOfCard() {
		deliverable.DiscoverDeliverable(animalInCinematic, pandaInCinematic);
		EndCinematic();
	}

	/// <summary>
	/// The gift comes alive while the animal poses with it.
	/// </summary>
	public void AnimalInPoseAnimation() {
		GiftAnimator giftAnimator = gift.GetComponent<GiftAnimator>();
		giftAnimator.EnableAnimator();
		giftAnimator.PlayOpenAnim();
	}

	public void AnimalBackFromPose() {
		((Parcel)deliverable).PositionGiftOnMapForAnimal(postmanAnimal);
		EndCinematic();
	}

	/// <summary>
	/// The delivered mail leaves the bag and is destroyed; traffic drives on.
	/// </summary>
	void EndCinematic() {
		Bag.bag.RemoveDeliverable(deliverable, true);
		VehicleCinematicManager.instance.EnableVehicles();
	}
}
