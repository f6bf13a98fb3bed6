/// <summary>
/// Game-wide numbers of the delivery round.
/// </summary>
public class PostmanManager {
	/// <summary>
	/// How many deliverables the bag and the bike basket hold at most, one per addressee.
	/// </summary>
	public const int maxCountAdressee = 3;
}
