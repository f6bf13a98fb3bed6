// Plain stand-in for the maker's cross-promotion overlay: the game side it calls.

/// <summary>
/// What the cross-promotion overlay asks of the game: settings, pages, analytics keys and
/// whether the game is busy.
/// </summary>
public interface ICsConnector {
	int GetGameId();

	bool GetShowPromotion();
	void SetShowPromotion(bool on);

	bool HasSoundSettings();
	bool GetSoundEnabled();
	void SetSoundEnabled(bool on);
	bool GetMusicEnabled();
	void SetMusicEnabled(bool on);

	void CloseParentsPage();
	void OpenParentsPageLandscape();
	void OpenParentsPagePortrait();
	void ClosePromoPage();
	void OpenPromoPage();
	bool IsOnScreenPromoPage();

	string GetGooglePlayFlurryKey();
	string GetIOSFlurryKey();
	string GetSamsungFlurryKey();
	string GetAmazonFlurryKey();
	string GetOfficeFlurryKey();
	string GetToysRUsFlurryKey();
	string GetOtherFlurryKey();

	void EnableTestMode();

	bool HasInAppPurchase();
	bool GetInAppPurchaseEnabled();
	void SetInAppPurchaseEnabled(bool on);
	bool HasCustomToggle();
	bool GetCustomToggleEnabled();
	void SetCustomToggleEnabled(bool on);

	bool IsApplicationBusy();
}
