/*
 * Backs the cross-promotion overlay's ICsConnector. Sound, music and promotion flags are read from
 * and written through SavingManager, parents and promo pages open by loading scenes, and analytics
 * keys are returned per store. Each setter saves at once, so a toggle persists without a separate
 * save step. In-app purchase and custom toggle values live only in static fields and are never
 * saved.
 */
using DPDeploy;
using System;

public class CustomCsConnector : ICsConnector
{
    #region ICsConnector implementation

	/// <summary>
	/// Raised by EnableTestMode; Intro subscribes to it to spawn a debug console.
	/// </summary>
	public Action OnEnableTestMode;

	/// <summary>
	/// Static caches that the getters refresh from SavingManager on every call, so the saved value
	/// wins over a cached one.
	/// </summary>
	static bool soundEnabled = true;
	static bool musicEnabled = true;

	public int GetGameId() 
	{
		return 31;
	}
    
	public bool GetShowPromotion()
	{    
		return SavingManager.GetManager().promotionEnabled;
	}
    
	public void SetShowPromotion(bool on)
	{
        var manager = SavingManager.GetManager();
		
		manager.promotionEnabled = on;
		manager.Save();
	}
	
	public bool HasSoundSettings()
    {
		return true;
    }
    
	public bool GetSoundEnabled()
	{
		soundEnabled = SavingManager.GetManager().soundEnabled;
		return soundEnabled;
	}
	
	public void SetSoundEnabled(bool on)
	{
		soundEnabled = on;
		
		var manager = SavingManager.GetManager();
		
		manager.soundEnabled = on;
		manager.Save();
	}
    
	public bool GetMusicEnabled()
	{
		musicEnabled = SavingManager.GetManager().musicEnabled;
		return musicEnabled;
	}
	
	public void SetMusicEnabled(bool on)
	{
		musicEnabled = on;
		
		var manager = SavingManager.GetManager();
		
		manager.musicEnabled = on;
		manager.Save();
	}
	
	public void CloseParentsPage()
	{
		// Goes through PostmanLoader, while the promo page methods call Application.LoadLevel with
		// scene names directly.
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.Intro);
	}
	
	public void OpenParentsPageLandscape()
	{
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.CsParentsPageLandscape);
	}
	
	public void OpenParentsPagePortrait()
	{
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.CsParentsPageLandscape);
	}
    
	public void ClosePromoPage()
	{
		UnityEngine.Application.LoadLevel("intro");
	}
	
	public void OpenPromoPage()
	{
		UnityEngine.Application.LoadLevel("PromoPage");
	}
	
	public bool IsOnScreenPromoPage()
	{
		return true;
	}
	
	public string GetGooglePlayFlurryKey()
    {
        return "YOUR_GOOGLE_PLAY_FLURRY_KEY";
    }
    
	public string GetIOSFlurryKey()
    {
        return "YOUR_IOS_FLURRY_KEY";
    }
	
	public string GetSamsungFlurryKey()
    {
        return string.Empty;
    }
    
	public string GetAmazonFlurryKey()
    {
        return "YOUR_AMAZON_FLURRY_KEY";
    }
    
	public string GetOfficeFlurryKey()
    {
        return string.Empty;
    }
    
	public string GetToysRUsFlurryKey()
    {
        return string.Empty;
    }
    
	public string GetOtherFlurryKey()
    {
        // An empty string is returned unless DPDeploy.BuildChecker.GetPlan() matches the one plan
        // checked here.
        var key = string.Empty;
		
		bool huawei = DPDeploy.BuildChecker.GetPlan() == "AndroidHuawei";
		
		if (huawei)
		    key = "YOUR_HUAWEI_FLURRY_KEY";
		
		return key;
    }
	
	/* DEBUG */
	
	public void EnableTestMode() 
	{
		if (OnEnableTestMode != null)
		{
			OnEnableTestMode();
		}
	}
	
	/* Extra tinks */
	
	static bool inAppPurchaseEnabled = false;
	
	/// <summary>
	/// Reports the in-app purchase option as absent, though its enabled flag can still be set and
	/// read.
	/// </summary>
	public bool HasInAppPurchase() 
	{
		return false;
	}
	
	public bool GetInAppPurchaseEnabled() 
	{
		return inAppPurchaseEnabled;
	}
	
	public void SetInAppPurchaseEnabled(bool on) 
	{
		inAppPurchaseEnabled = on;
	}
	
	static bool customToggleEnabled = false;
	
	public bool HasCustomToggle() 
	{
		return false;
	}
	
	public bool GetCustomToggleEnabled() 
	{
		return customToggleEnabled;
	}
	
	public void SetCustomToggleEnabled(bool on) 
	{
		customToggleEnabled = on;
	}
	
	public bool IsApplicationBusy() 
	{
		// The app counts as busy exactly while CustomLoader reports a load in progress.
		return CustomLoader.IsLoading();
	}
	
	#endregion
}
