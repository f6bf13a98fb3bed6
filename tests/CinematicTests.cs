/*
 * Plays a delivery cinematic through animation events and checks where the deliverable, its box
 * and its gift end up and which callbacks fire. Scene builds the traffic manager and the bag, and
 * puts the mail in the bag. It records the mail's three callbacks in heard, and gives the
 * cinematic a panda and an animal with hands and an animator whose events go to an
 * AnimaEventsCinematicTransfer. The parcel test sets the transfer's target itself, while the
 * postcard test leaves it empty. A third test covers GiftCinematicManager's poses per animal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CinematicTests : EngineTest {
	/// <summary>
	/// Callback names in the order they fired: "panda", "animal" or "discovered".
	/// </summary>
	readonly List<string> heard = new List<string>();
	Bag bag;
	Transform pandaHand, animalHand;
	Animator animator;
	AnimaEventsCinematicTransfer transfer;

	/// <summary>
	/// The map's traffic and bag, the cinematic's panda and animal, whose clips ("name length
	/// event@time ...", in tenths of a second) send their events to its AnimaEventsCinematicTransfer.
	/// </summary>
	Cinematic Scene(IDeliverable mail, string clips) {
		Make<VehicleCinematicManager>("traffic");
		bag = Make<Bag>("bag");
		EngineLoop.Step();
		bag.AddDeliverable(mail);
		mail.OnDeliverableInPandaHand += () => heard.Add("panda");
		mail.OnDeliverableInAnimalHand += () => heard.Add("animal");
		mail.OnDeliverableDiscovered += () => heard.Add("discovered");
		Cinematic cinematic = Make<Cinematic>("cinematic");
		cinematic.deliverable = mail;
		cinematic.pandaInCinematic = Make<PandaInCinematic>("panda", cinematic.transform);
		pandaHand = cinematic.pandaInCinematic.pandaHand = Make<Transform>("panda hand", cinematic.pandaInCinematic.transform);
		pandaHand.position = new Vector3(1, 1, 0);
		cinematic.animalInCinematic = Make<AnimalInCinematic>("animal", cinematic.transform);
		animalHand = cinematic.animalInCinematic.handTransform = Make<Transform>("animal hand", cinematic.animalInCinematic.transform);
		animalHand.position = new Vector3(-1, 2, 0);
		animator = cinematic.animalInCinematic.gameObject.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.Split(',').Select(c => {
			string[] p = c.Split(' ');
			// Lengths and event times are in whole tenths, so "take 30 ... RemoveBoxLid@15" is a 3
			// s clip with that event at 1.5 s. With no Trim here, entries must follow their commas
			// with no space.
			AnimationClip clip = new AnimationClip { name = p[0], length = int.Parse(p[1]) / 10f };
			foreach (string e in p.Skip(2))
				clip.AddEvent(new AnimationEvent { functionName = e.Split('@')[0], time = int.Parse(e.Split('@')[1]) / 10f });
			return clip;
		}).ToArray() };
		transfer = cinematic.animalInCinematic.gameObject.AddComponent<AnimaEventsCinematicTransfer>();
		return cinematic;
	}

	[Fact]
	public void AnimationEventsHandAParcelOverOpenItAndLeaveTheGiftOnTheMap() {
		Parcel parcel = new GameObject("parcel").AddComponent<Parcel>();
		ParcelBox box = Make<ParcelBox>("box");
		box.lid = Make<Transform>("lid", box.transform);
		// The lid starts raised at y = 5, so its closed position after the first step shows that
		// the cinematic closed it.
		box.lid.localPosition = new Vector3(0, 5, 0);
		box.lidClosedPosition = new Vector3(0, 0.5f, 0);
		parcel.AttachParcelBox(box);
		ParcelGift gift = Make<ParcelGift>("fish bowl");
		Make<TransformInMap>("in map", gift.transform).transform.localPosition = Vector3.up;
		// Two markers place the gift one unit up on the map and 0.2 up inside the box.
		Make<TransformInCinematicBox>("in box", gift.transform).transform.localPosition = new Vector3(0, 0.2f, 0);
		GiftCinematicManager poses = Make<GiftCinematicManager>("poses", gift.transform);
		poses.Setup();
		// The cat's pose puts the gift at (0, 0, 1), at scale 2, turned 90 degrees about y.
		poses.SetPositionForCinematic(AnimalType.Cat, new Vector3(0, 0, 1), new Vector3(2, 2, 2), new Vector3(0, 90, 0));
		Animator fish = Make<Animator>("fish", gift.transform);
		fish.enabled = false;
		gift.gameObject.AddComponent<GiftAnimator>();
		parcel.AttachGift(gift);
		parcel.addressee = AnimalType.Cat;
		Make<GiftsSavedForMap>("gifts on map");
		PostmanAnimal cat = Make<PostmanAnimal>("cat");
		cat.animalType = AnimalType.Cat;
		cat.giftPosition = Make<Transform>("cat's gift place");
		cat.giftPosition.position = new Vector3(10, 0, 10);
		// The reaction clip is named after ReactionType's default value, and the test expects that
		// state right after the take clip.
		string reaction = default(ReactionType).ToString();
		Cinematic cinematic = Scene(parcel, "take 30 OnAnimalTakeGiftFinished@5 RemoveBoxLid@15 TakeGiftFromBox@25,"
			+ reaction + " 20 OnAnimalReactionFinished@17,pose 10 OnAnimalStartedPose@1 AnimalInPoseAnimation@5 AnimalBackFromPose@9");
		cinematic.postmanAnimal = cat;
		transfer.targetCinematic = cinematic;

		// The panda holds the box, its lid closed.
		EngineLoop.Step();
		Assert.Equal(pandaHand, box.transform.parent);
		Near(pandaHand.position, box.transform.position);
		Near(box.lidClosedPosition, box.lid.localPosition);
		Assert.Equal(new[] { "panda" }, heard);

		animator.Play("take");
		// At 1 s, past the take clip's 0.5 s event, the box is in the animal's hand at scale 3.
		EngineLoop.Run(1f);
		Assert.Equal(animalHand, box.transform.parent);
		Near(animalHand.position, box.transform.position);
		Near(Vector3.one * 3, box.transform.localScale);
		Assert.Equal(new[] { "panda", "animal" }, heard);

		// At 2 s, past RemoveBoxLid at 1.5 s, the lid is hidden and the gift sits in the box at
		// its in-box offset.
		EngineLoop.Run(1f);
		Assert.False(box.lid.gameObject.activeSelf);
		Assert.Equal(box.transform, gift.transform.parent);
		Near(new Vector3(0, 0.2f, 0), gift.transform.localPosition);

		// Taken from the box, the gift is in the hand, the box gone and the reaction playing.
		EngineLoop.Run(1f);
		Assert.Equal(animalHand, gift.transform.parent);
		Near(animalHand.position, gift.transform.position);
		Assert.True(parcel.parcelBox == null);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName(reaction));
		Assert.Equal(2, heard.Count);
		// The third callback, discovered, comes within 0.6 s of the reaction starting.
		EngineLoop.Run(0.6f);
		Assert.Equal("discovered", heard.Last());

		// After the reaction the gift moves to the cat's pose, and is held there when the pose starts.
		EngineLoop.Run(0.75f);
		// 0.75 s later the gift is partway along its move toward z = 1.
		float moved = gift.transform.localPosition.z;
		Assert.True(moved > 0.05f && moved < 0.95f);
		animator.Play("pose");
		// 0.2 s into the pose, past OnAnimalStartedPose at 0.1 s, the gift holds the cat's pose
		// exactly; by 0.6 s the fish animator is on and in Open.
		EngineLoop.Run(0.2f);
		Near(new Vector3(0, 0, 1), gift.transform.localPosition);
		Near(new Vector3(0, 90, 0), gift.transform.localEulerAngles);
		Near(new Vector3(2, 2, 2), gift.transform.localScale);
		EngineLoop.Run(0.4f);
		Assert.True(fish.enabled && fish.GetCurrentAnimatorStateInfo(0).IsName("Open"));

		// Back from the pose: the gift is kept on the map for the cat and the parcel leaves the bag.
		EngineLoop.Run(0.4f);
		Assert.Equal(GiftsSavedForMap.giftsSavedForMap.transform, gift.transform.parent);
		Near(new Vector3(10, 1, 10), gift.transform.position);
		Assert.True(parcel == null);
		Assert.Empty(bag.deliverableList);
	}

	[Fact]
	public void APostcardIsTakenAndPutAwayThroughTheSceneCinematic() {
		Postcard card = Make<Postcard>("postcard");
		Make<Transform>("3D_minigame_pc_card_front", Make<PostcardModel>("model", card.transform).transform);
		Scene(card, "card 20 OnAnimalPostcardTaken@5 TakeCareOfCard@15");
		EngineLoop.Step();
		Assert.Empty(heard);

		// With no target of its own, the transfer finds the scene's cinematic.
		Assert.Null(transfer.targetCinematic);
		// The 2 s card clip sends OnAnimalPostcardTaken at 0.5 s, heard as "animal", and
		// TakeCareOfCard at 1.5 s, after which the postcard is destroyed and the bag is empty.
		animator.Play("card");
		EngineLoop.Run(1f);
		Assert.Equal(new[] { "animal" }, heard);
		EngineLoop.Run(1f);
		Assert.Equal(new[] { "animal", "discovered" }, heard);
		Assert.True(card == null);
		Assert.Empty(bag.deliverableList);
	}

	[Fact]
	public void GiftPosesAreKeptPerAnimalAndAZeroScaleReadsAsOne() {
		GiftCinematicManager poses = Make<GiftCinematicManager>("poses");
		// Before Setup the manager has no holders, so the getters return zero and setting a pose
		// stores nothing.
		Assert.Equal(Vector3.zero, poses.GetGiftScale(AnimalType.Cow));
		poses.SetPositionForCinematic(AnimalType.Cow, Vector3.one, Vector3.one, Vector3.one);
		Assert.Equal(0, poses.GiftCount);

		poses.Setup();
		// Setup makes one holder for each AnimalType in enum order, with Sheep's at index 8.
		Assert.Equal(System.Enum.GetValues(typeof(AnimalType)).Cast<AnimalType>(), poses.giftPositionHolders.Select(h => h.animalType));
		Assert.Equal("Sheep", poses.giftPositionHolders[8].AnimalName);
		poses.SetPositionForCinematic(AnimalType.Cow, new Vector3(1, 2, 3), new Vector3(0, 0, 0), new Vector3(0, 45, 0));
		poses.SetPositionForCinematic(AnimalType.Pig, Vector3.zero, new Vector3(2, 2, 2), Vector3.zero);
		Assert.Equal(new Vector3(1, 2, 3), poses.GetGiftCinematicPos(AnimalType.Cow));
		Assert.Equal(new Vector3(0, 45, 0), poses.GetGiftEulerAngles(AnimalType.Cow));
		// The zero scale set for the cow reads back as one, the pig keeps its 2, and the untouched
		// bear reads a zero position.
		Assert.Equal(Vector3.one, poses.GetGiftScale(AnimalType.Cow));
		Assert.Equal(new Vector3(2, 2, 2), poses.GetGiftScale(AnimalType.Pig));
		Assert.Equal(Vector3.zero, poses.GetGiftCinematicPos(AnimalType.Bear));

		// Setting up again discards the poses.
		poses.Setup();
		Assert.Equal(Vector3.zero, poses.GetGiftCinematicPos(AnimalType.Cow));
	}
}
