/// <summary>
/// The animals living on the map; the order is the order of GiftCinematicManager's holders.
/// </summary>
public enum AnimalType {
	Bear,
	Cat,
	Cow,
	Elephant,
	Hippo,
	Monkey,
	Pig,
	Racoon,
	Sheep
}
