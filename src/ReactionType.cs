/// <summary>
/// How an animal reacts to the gift it unpacks.
/// </summary>
public enum ReactionType {
}
