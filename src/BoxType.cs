/// <summary>
/// The kinds of parcel box; the box generator picks the prefab.
/// </summary>
public enum BoxType {
}
