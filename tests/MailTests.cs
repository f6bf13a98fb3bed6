/*
 * Tests the mail pipeline: MailFactory builds postcards and parcels through generator components
 * from prefabs, Bag keeps one deliverable per addressee found on the map, the bike's basket stacks
 * parcels on numbered floors, and GiftsSavedForMap holds delivered gifts per animal. Factory
 * builds the three prefabs and the factory; tests step the engine once before making mail, since
 * NewParcel goes through the static MailFactory.mailFactory. Map and Bike add animal scene
 * loaders, a bag and the panda's basket on top.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MailTests : EngineTest {
	/// <summary>
	/// Nine one-pixel textures indexed by AnimalType value, so a shown stamp can be checked against
	/// stampTextures[(int)animal].
	/// </summary>
	readonly Texture[] stampTextures = Enumerable.Range(0, 9).Select(i => (Texture)new Texture2D(1, 1)).ToArray();

	/// <summary>
	/// Adds a stamp whose renderer starts hidden and has its own material; showing the stamp must
	/// enable that renderer.
	/// </summary>
	Stamp StampOn(Transform parent) {
		Stamp stamp = Make<Stamp>("stamp", parent);
		MeshRenderer view = stamp.gameObject.AddComponent<MeshRenderer>();
		view.sharedMaterial = new Material((Shader)null);
		view.enabled = false;
		stamp.animalTextures = stampTextures;
		return stamp;
	}

	/// <summary>
	/// The post office's factory with a postcard, a fish bowl and a box prefab.
	/// </summary>
	protected MailFactory Factory() {
		Postcard card = Make<Postcard>("postcard");
		PostcardModel model = Make<PostcardModel>("model", card.transform);
		Make<Transform>("3D_minigame_pc_card_front", model.transform);
		model.stamp = StampOn(model.transform);
		ParcelGift gift = Make<ParcelGift>("fish bowl");
		// The delivered gift later ends up at (5,1,0) over a gift place at (5,0,0).
		Make<TransformInMap>("in map", gift.transform).transform.localPosition = Vector3.up;
		gift.gameObject.AddComponent<Animator>();
		gift.gameObject.AddComponent<GiftAnimator>();
		ParcelBox box = Make<ParcelBox>("box");
		box.stamp = StampOn(box.transform);
		box.lid = Make<Transform>("lid", box.transform);
		// The lid starts open at 270 degrees; in the panda's hand it must go to lidClosedPosition
		// with zero rotation.
		box.lid.localEulerAngles = new Vector3(270, 0, 0);
		box.lidClosedPosition = Vector3.up;
		foreach (Component prefab in new Component[] { card, gift, box })
			EngineLoop.AsPrefab(prefab.gameObject);
		MailFactory factory = Make<MailFactory>("factory");
		// All generated mail and its parts are expected near this position, (1,2,3).
		factory.transform.position = new Vector3(1, 2, 3);
		factory.gameObject.AddComponent<PostcardGenerator>().postcardPrefabs = new[] { card };
		factory.gameObject.AddComponent<GiftGenerator>().giftPrefabs = new[] { gift };
		factory.gameObject.AddComponent<ParcelBoxGenerator>().boxPrefabs = new[] { box };
		return factory;
	}

	/// <summary>
	/// Needs a factory that has already run its start-up, since it uses the static instance.
	/// </summary>
	protected static Parcel NewParcel(AnimalType animal = AnimalType.Cat) {
		return (Parcel)MailFactory.mailFactory.GenerateMail(MailType.ParcelWithGift, animal);
	}

	[Fact]
	public void TheFactoryMakesAddressedMailAtItsPlace() {
		MailFactory factory = Factory();
		EngineLoop.Step();
		Postcard card = (Postcard)factory.GenerateMail(MailType.Postcard, AnimalType.Cat);
		Parcel bare = (Parcel)factory.GenerateMail(MailType.Parcel, AnimalType.Pig);
		Parcel full = NewParcel(AnimalType.Bear);
		Assert.Equal(new[] { AnimalType.Cat, AnimalType.Pig, AnimalType.Bear }, new IDeliverable[] { card, bare, full }.Select(d => d.addressee));
		foreach (Component part in new Component[] { card, bare, full, full.parcelGift, full.parcelBox })
			Near(factory.transform.position, part.transform.position);
		Assert.NotNull(card.postcardModel);
		// A plain Parcel has neither gift nor box, while ParcelWithGift has both, parented to the
		// parcel.
		Assert.Null(bare.parcelGift ?? (Component)bare.parcelBox);
		Assert.Same(full.transform, full.parcelGift.transform.parent);
		Assert.Same(full.transform, full.parcelBox.transform.parent);
		// An unknown mail type gives null and a warning; with one prefab per generator, only type
		// 0 produces a box or a postcard.
		Assert.Null(factory.GenerateMail((MailType)9, AnimalType.Cat));
		Assert.Contains("Warning: MailFactory : the mailType specified cannot be generated", logs);
		Assert.Equal(GiftType.FishBowl, factory.GenerateGift(GiftType.FishBowl).giftType);
		Assert.NotNull(factory.GenerateBox(default(BoxType)));
		Assert.NotNull(factory.GeneratePostcard(default(PostcardType)));
		Assert.Null(factory.GenerateBox((BoxType)1));
		Assert.Null(factory.GeneratePostcard((PostcardType)1));
	}

	[Fact]
	public void WithoutPrefabsOrGeneratorsMailLacksItsParts() {
		MailFactory factory = Make<MailFactory>("factory");
		factory.gameObject.AddComponent<GiftGenerator>();
		factory.gameObject.AddComponent<ParcelBoxGenerator>();
		EngineLoop.Step();
		// Without a PostcardGenerator there is no postcard at all; generators without prefab lists
		// still give a parcel, but an empty one.
		Assert.Null(factory.GenerateMail(MailType.Postcard, AnimalType.Cat));
		Assert.Null(factory.GeneratePostcard(default(PostcardType)));
		Parcel parcel = (Parcel)factory.GenerateMail(MailType.ParcelWithGift, AnimalType.Cat);
		Assert.Null(parcel.parcelGift ?? (Component)parcel.parcelBox);
	}

	[Fact]
	public void StampsShowTheAddresseeAndTheLidClosesInThePandasHand() {
		Factory();
		EngineLoop.Step();
		Parcel parcel = NewParcel();
		Postcard card = (Postcard)MailFactory.mailFactory.GenerateMail(MailType.Postcard, AnimalType.Cat);
		// DisplayStamp enables the stamp renderer and sets the texture at the animal's index.
		parcel.DisplayStamp(AnimalType.Hippo);
		card.DisplayStamp(AnimalType.Sheep);
		Renderer boxStamp = parcel.parcelBox.stamp.GetComponent<Renderer>(), cardStamp = card.postcardModel.stamp.GetComponent<Renderer>();
		Assert.True(boxStamp.enabled && cardStamp.enabled);
		Assert.Same(stampTextures[(int)AnimalType.Hippo], boxStamp.material.mainTexture);
		Assert.Same(stampTextures[(int)AnimalType.Sheep], cardStamp.material.mainTexture);
		PandaInCinematic panda = Make<PandaInCinematic>("panda");
		panda.pandaHand = Make<Transform>("hand");
		// In the panda's hand the lid closes: localPosition goes to lidClosedPosition and rotation
		// from 270 to zero.
		parcel.SetInCinematicPandaHand(panda);
		Near(Vector3.up, parcel.parcelBox.lid.localPosition);
		Near(Vector3.zero, parcel.parcelBox.lid.localEulerAngles);
	}

	/// <summary>
	/// One scene loader per animal given under the map, then the factory and a bag; the bag fills
	/// from these animals.
	/// </summary>
	Bag Map(params AnimalType[] animals) {
		AnimalMapScenes map = Make<AnimalMapScenes>("map");
		foreach (AnimalType animal in animals)
			Make<AnimalMapSceneLoader>(animal.ToString(), map.transform).animalType = animal;
		Factory();
		return Make<Bag>("bag");
	}

	[Fact]
	public void TheBagHoldsOneDeliverablePerAddresseeUpToItsCapacity() {
		Bag bag = Map(AnimalType.Cat, AnimalType.Pig, AnimalType.Bear, AnimalType.Cow);
		EngineLoop.Step();
		// Filling twice with four animals still leaves three distinct addressees, all postcards
		// parented to the bag, so the bag holds three.
		bag.FillBag();
		bag.FillBag();
		AnimalType[] addressees = bag.deliverableList.Select(d => d.addressee).ToArray();
		Assert.Equal(3, addressees.Distinct().Count());
		Assert.All(bag.deliverableList, d => Assert.True(d is Postcard && d.transform.parent == bag.transform));
		// The fourth animal is the only one not yet addressed.
		AnimalType fourth = bag.GetRandomNonAdressee();
		Assert.DoesNotContain(fourth, addressees);
		IDeliverable oldest = bag.deliverableList[0], replaced = bag.deliverableList[1];
		// Adding a parcel for that animal drops the oldest entry, unparents it, and its addressee
		// becomes the free one.
		bag.AddDeliverable(NewParcel(fourth));
		Assert.False(bag.ContainDeliverable(oldest));
		Assert.Null(oldest.transform.parent);
		Assert.Equal(oldest.addressee, bag.GetRandomNonAdressee());
		Parcel replacement = NewParcel(addressees[1]);
		// A parcel for an addressee already in the bag replaces that entry; the replaced postcard
		// is destroyed after a step, while the dropped oldest survives.
		bag.AddDeliverable(replacement);
		EngineLoop.Step();
		Assert.True(replaced == null && oldest != null);
		Assert.Same(replacement, bag.GetDeliverableFor(addressees[1]));
		Assert.Equal(3, bag.deliverableList.Count);
	}

	[Fact]
	public void WithNoAnimalOnTheMapTheBagStaysEmpty() {
		// With no animal loaders, FillBag adds nothing.
		Bag bag = Map();
		EngineLoop.Step();
		bag.FillBag();
		Assert.Empty(bag.deliverableList);
	}

	/// <summary>
	/// The panda's bike with its three floors, listed in the basket from the top down.
	/// </summary>
	ParcelHolderOnBike[] Bike() {
		ZenleTixPostman panda = Make<ZenleTixPostman>("panda");
		panda.basket = Make<Basket>("basket", panda.transform);
		ParcelHolderOnBike[] floors = Enumerable.Range(0, 3).Select(i => Make<ParcelHolderOnBike>("floor " + i, panda.basket.transform)).ToArray();
		for (int i = 0; i < 3; i++) {
			// Floor i gets _floor = i at height i; the basket's array is reversed so it runs from
			// floor 2 down to floor 0.
			typeof(ParcelHolderOnBike).GetField("_floor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(floors[i], i);
			floors[i].transform.position = new Vector3(0, i, 0);
			floors[i].parcelOriginTransform = panda.transform;
			// Floors start inactive; holding a parcel activates a floor.
			floors[i].gameObject.SetActive(false);
		}
		panda.basket.parcelsHolderOnBike = floors.Reverse().ToArray();
		return floors;
	}

	[Fact]
	public void ParcelsStackOnTheBikeFromFloorZeroAndCloseGaps() {
		ParcelHolderOnBike[] floors = Bike();
		Factory();
		EngineLoop.Step();
		Parcel[] parcels = Enumerable.Range(0, 5).Select(i => NewParcel()).ToArray();
		// PutInBasket and AddParcelThrowing each take the lowest free floor; the fourth parcel
		// finds all three taken, is marked wasOnBike and keeps its box under itself.
		parcels[0].PutInBasket(true);
		parcels[1].PutInBasket(false);
		ZenleTixPostman.zenleTixPostman.basket.AddParcelThrowing(parcels[2]);
		parcels[3].PutInBasket(true);
		Assert.Equal(parcels.Take(3), floors.Select(f => f.parcel));
		Assert.All(floors, f => Assert.True(f.gameObject.activeSelf));
		Assert.True(parcels[3].wasOnBike);
		Assert.Same(parcels[3].transform, parcels[3].parcelBox.transform.parent);
		Assert.Same(floors[2].transform, parcels[2].parcelBox.transform.parent);
		// parcels[1] starts at zero scale; within 2.1 seconds the thrown parcels[2] loses its
		// BallThrower and reaches floor 2 at scale 3.29, and parcels[1] reaches floor 1 at 1.794.
		Near(Vector3.zero, parcels[1].parcelBox.transform.localScale);
		EngineLoop.Run(2.1f);
		Assert.Null(parcels[2].parcelBox.GetComponent<BallThrower>());
		Near(floors[2].transform.position, parcels[2].parcelBox.transform.position, 0.2f);
		Near(3.29f * Vector3.one, parcels[2].parcelBox.transform.localScale);
		Assert.Same(floors[1].transform, parcels[1].parcelBox.transform.parent);
		Near(floors[1].transform.position, parcels[1].parcelBox.transform.position);
		Near(1.794f * Vector3.one, parcels[1].parcelBox.transform.localScale);
		// Removing floor 0's parcel without animation moves the others down at once, freeing floor
		// 2 for parcels[3].
		parcels[0].RemoveFromBasket(false);
		Assert.Equal(new[] { parcels[1], parcels[2], null }, floors.Select(f => f.parcel));
		Assert.Same(floors[0].transform, parcels[1].parcelBox.transform.parent);
		Near(floors[0].transform.position, parcels[1].parcelBox.transform.position);
		parcels[3].PutInBasket(true);
		Assert.Same(parcels[3], floors[2].parcel);
		// With animation the removed parcel shrinks to zero and the gap closes within 1.4 seconds,
		// freeing floor 2 for parcels[4].
		parcels[1].RemoveFromBasket(true);
		EngineLoop.Run(1.4f);
		Assert.Equal(new[] { parcels[2], parcels[3], null }, floors.Select(f => f.parcel));
		Near(Vector3.zero, parcels[1].parcelBox.transform.localScale);
		Assert.Same(floors[1].transform, parcels[3].parcelBox.transform.parent);
		Near(floors[1].transform.position, parcels[3].parcelBox.transform.position);
		parcels[4].PutInBasket(true);
		Assert.Same(parcels[4], floors[2].parcel);
	}

	[Fact]
	public void PuttingMailBackInTheBagTakesParcelsOffTheBike() {
		ParcelHolderOnBike[] floors = Bike();
		Bag bag = Map(AnimalType.Cat, AnimalType.Pig, AnimalType.Cow);
		bag.transform.position = new Vector3(0, 0, 9);
		EngineLoop.Step();
		Parcel parcel = NewParcel();
		bag.AddDeliverable(parcel);
		bag.FillBag();
		parcel.PutInBasket(true);
		// Unparenting first means PutDeliverableBackInBag itself must parent every deliverable to
		// the bag again.
		bag.deliverableList.ForEach(d => d.transform.parent = null);
		// The parcel leaves floor 0, its box goes back under it, and all mail sits at the bag's
		// position, (0,0,9).
		bag.PutDeliverableBackInBag();
		Assert.Null(floors[0].parcel);
		Assert.Same(parcel.transform, parcel.parcelBox.transform.parent);
		Near(bag.transform.position, parcel.parcelBox.transform.position);
		Assert.All(bag.deliverableList, d => Assert.True(d.transform.parent == bag.transform && d.transform.position == bag.transform.position));
	}

	[Fact]
	public void DeliveredGiftsStayOnTheMapOnePerAnimal() {
		GiftsSavedForMap saved = Make<GiftsSavedForMap>("gifts");
		PostmanAnimal cat = Make<PostmanAnimal>("cat");
		cat.animalType = AnimalType.Cat;
		cat.giftPosition = Make<Transform>("gift place");
		cat.giftPosition.position = new Vector3(5, 0, 0);
		Factory();
		EngineLoop.Step();
		Parcel first = NewParcel(), second = NewParcel();
		ParcelGift gift = first.parcelGift;
		Animator animator = gift.GetComponent<Animator>();
		animator.enabled = false;
		// Placing the gift moves it under GiftsSavedForMap at the gift place, enables its animator
		// and plays Open.
		first.PositionGiftOnMapForAnimal(cat);
		Assert.Same(saved.transform, gift.transform.parent);
		Near(new Vector3(5, 1, 0), gift.transform.position);
		Assert.True(animator.enabled && animator.GetCurrentAnimatorStateInfo(0).IsName("Open"));
		// MoveAwayGifts shifts each gift by 1000 on every axis; PutBackGifts returns it and
		// restarts the animation at normalized time 0.
		saved.MoveAwayGifts();
		Near(new Vector3(1005, 1001, 1000), gift.transform.position);
		EngineLoop.Run(0.5f);
		saved.PutBackGifts();
		Near(new Vector3(5, 1, 0), gift.transform.position);
		Assert.Equal(0f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
		// A second gift for the same animal destroys the first; a parcel without gift leaves the
		// second where it is.
		second.PositionGiftOnMapForAnimal(cat);
		((Parcel)MailFactory.mailFactory.GenerateMail(MailType.Parcel, AnimalType.Cat)).PositionGiftOnMapForAnimal(cat);
		EngineLoop.Step();
		Assert.True(gift == null);
		saved.MoveAwayGifts();
		Near(new Vector3(1005, 1001, 1000), second.parcelGift.transform.position);
	}
}
