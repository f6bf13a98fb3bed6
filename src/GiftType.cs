/// <summary>
/// The kinds of gift a parcel can hold.
/// </summary>
public enum GiftType {
	FishBowl
}
