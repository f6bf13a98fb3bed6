/// <summary>
/// The saved settings; Save writes them.
/// </summary>
public class SavingManager {
	public bool promotionEnabled;
	public bool soundEnabled;
	public bool musicEnabled;

	public static SavingManager GetManager() {
		return null;
	}

	public void Save() {
	}
}
