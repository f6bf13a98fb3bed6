using UnityEngine;

/// <summary>
/// The saved settings; Save writes them.
/// </summary>
public class SavingManager {
	static SavingManager manager;

	public bool promotionEnabled;
	public bool soundEnabled;
	public bool musicEnabled;

	/// <summary>
	/// The one manager, read from PlayerPrefs when first asked for; every flag is on until saved off.
	/// </summary>
	public static SavingManager GetManager() {
		if (manager == null) {
			manager = new SavingManager();
			manager.promotionEnabled = PlayerPrefs.GetInt("promotionEnabled", 1) == 1;
			manager.soundEnabled = PlayerPrefs.GetInt("soundEnabled", 1) == 1;
			manager.musicEnabled = PlayerPrefs.GetInt("musicEnabled", 1) == 1;
		}
		return manager;
	}

	public void Save() {
		PlayerPrefs.SetInt("promotionEnabled", promotionEnabled ? 1 : 0);
		PlayerPrefs.SetInt("soundEnabled", soundEnabled ? 1 : 0);
		PlayerPrefs.SetInt("musicEnabled", musicEnabled ? 1 : 0);
		PlayerPrefs.Save();
	}
}
