/// <summary>
/// The post-office minigames.
/// </summary>
public enum MinigameType {
}
