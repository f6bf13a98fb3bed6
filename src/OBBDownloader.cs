using UnityEngine;
using DPDeploy;

// handle the download of bigger data on google android devices

public class OBBDownloader : MonoBehaviour
{
	[SerializeField]
	private string LVLKey;

	public delegate void OBBDownloaderHandler();
	public event OBBDownloaderHandler OnOBBNoSDCard;
	public event OBBDownloaderHandler OnOBBDownloading;
	public event OBBDownloaderHandler OnOBBDownloadComplete;	
	public event OBBDownloaderHandler OnOtherPlatform;

	public bool setManuallyVersionCode;
	[HideInInspector]
	public int versionCode = 1;
	private bool fakeDownloaded;
	private bool completedBefore;
	enum TestMode
	{
		OBBPresent,
		OBBDownload,
		NoSDCard,
		OtherPlatform
	}
	[SerializeField]
	private TestMode testMode = TestMode.OBBDownload;

	public void Initialize()
	{
		// Only the OBBPresent test mode starts as already downloaded, so the editor run completes
		// at once without the fake wait.
		this.fakeDownloaded = this.testMode == TestMode.OBBPresent;
		Debug.Log ("<debug> initialize obb downloader");
		Debug.Log ("<debug> platform is " + BuildChecker.GetPlatform()); 
		//only android platform by google supports this
		if (BuildChecker.GetPlatform () == DeploymentPlatform.Google) {

			Debug.Log("<debug> check platform succeed");
			//pass the LVLKey up
			GooglePlayDownloader.LVLKey = this.LVLKey;
			// Without this flag the downloader keeps its own obb_version; versionCode is hidden in
			// the inspector and used only here.
			if(this.setManuallyVersionCode) {
				GooglePlayDownloader.obb_version = this.versionCode;
			}
			
			Debug.Log("<debug> GooglePlayDownloader initialize");
			//initialize google play downloader related variables
		    GooglePlayDownloader.Initialize();
			//check if we have to download the obb file
			this.FetchOBB();

			//if it's the editor and OtherPlatform is not selected fake download
		} else if (Application.isEditor  && testMode != TestMode.OtherPlatform) {
			this.FakeFetchOBB ();
		} else {
			//fire event that platform is not supported
			if(OnOtherPlatform != null) {
				OnOtherPlatform();
			}
			//else quit the application

			Debug.LogError("OBB files are supported only on " + DeploymentPlatform.Google);
			// Listeners run before quitting; in the editor Application.Quit is ignored, so
			// execution continues.
			Application.Quit();
		}
	}

	//when app loses and regains focus resume the download
	private void OnApplicationPause (bool pause) 
	{
		// Runs only on resume, not on pause, and only on Google, so the editor fake flow is never
		// restarted here.
		if(!pause) {
			if(BuildChecker.GetPlatform () == DeploymentPlatform.Google) {
				this.FetchOBB();
			}
		}
	}

	// check if we need to finish a download
	private bool NeedFinishDownload()
	{


		if (BuildChecker.GetPlatform () == DeploymentPlatform.Google) {
			string path = null;
			string expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();
			
			path = GooglePlayDownloader.GetMainOBBPath(expansionFilePath);
			Debug.Log ("Main OBB file path: " + path);
			// A null main OBB path means the file is not there yet, so a download is still needed.
			return (path == null);
		}
		else if (Application.isEditor  && testMode != TestMode.OtherPlatform) {
			return !this.fakeDownloaded;
		}
		else
			return false;
	}
	
	//fake message complete
	void FakeComplete()
	{
		this.fakeDownloaded = true;
		if(this.OnOBBDownloadComplete != null) {
			this.OnOBBDownloadComplete();
		}
	}
	
	//fake obb file fetch
	void FakeFetchOBB()
	{
		if(NeedFinishDownload()) {
			switch(this.testMode) {
				
			case TestMode.OBBDownload:
				if(this.OnOBBDownloading != null) {
					this.OnOBBDownloading();
				}
				// Clears a pending FakeComplete from an earlier call so completions do not stack;
				// this cancels every Invoke on this component.
				this.CancelInvoke();
				// The string must match the FakeComplete method name.
				this.Invoke ("FakeComplete", 3f);
				break;
				
			case TestMode.NoSDCard:
				if(this.OnOBBNoSDCard != null) {
					this.OnOBBNoSDCard();
				}
				break;
			}
		}
		else {
			this.FakeComplete();
		}
	}
	
	//the really important function
	void FetchOBB()
	{

		Debug.Log ("<debug> Fetching OBB");
		Debug.Log ("Key: "+GooglePlayDownloader.LVLKey);
		Debug.Log ("package: "+GooglePlayDownloader.obb_package);
		Debug.Log ("version: "+GooglePlayDownloader.obb_version);


		//check if storage is available first
		if(SDCardMissing()) { 
			if(this.OnOBBNoSDCard != null) {
				this.OnOBBNoSDCard();
			}
		} 
		//check obb download criteria - if the googleobbdownloader has to download the .obb file
		else if(NeedFinishDownload()) {
			if(this.OnOBBDownloading != null) {
				this.OnOBBDownloading();
			}
			//and download 
			GooglePlayDownloader.FetchOBB();
		} 
		else if(!this.completedBefore) {
			this.OBBComplete();
		}
	}
	
	//check if external storage is available
	private bool SDCardMissing()
	{
		string expansionFilePath = GooglePlayDownloader.GetExpansionFilePath();		
		Debug.Log ("Expansion file path: " + expansionFilePath);

		// A null expansion path is treated as no external storage.
		return (expansionFilePath == null);
	}
	
	//fire complete event - download done
	void OBBComplete()
	{
		this.completedBefore = true;
		if(this.OnOBBDownloadComplete != null) {
			this.OnOBBDownloadComplete();
		}
	}
}
