/// <summary>
/// The kinds of postcard; the postcard generator picks the prefab.
/// </summary>
public enum PostcardType {
}
