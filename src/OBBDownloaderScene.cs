using UnityEngine;
using QuataRen;

public class OBBDownloaderScene : MonoBehaviour
{
	private const string downloadingSnippetId = "obbdownloading";
	private const string noSDCardSnippetId = "obbnoextstorage";
	
	[SerializeField]
	private OBBDownloader obbDownloader;
	[SerializeField]
	private CsLanguageSnippet obbSnippet;
	[SerializeField]
	private string sceneToStart;
	
	void Start () 
	{
		//initialize obb downloader events
		obbDownloader.OnOBBNoSDCard += HandleOnOBBNoSDCard;
		obbDownloader.OnOBBDownloading += HandleOnOBBDownloading;
		obbDownloader.OnOBBDownloadComplete += HandleOnOBBComplete;
		obbDownloader.OnOtherPlatform += HandleOnOtherPlatform;
		//and start the process
		Debug.Log ("<debug> start obb downloader scene");
		// Handlers are attached first because Initialize can fire events before it returns, for
		// example OnOtherPlatform.
		obbDownloader.Initialize();
	}
	
	//if there is no sd card, set the snippet
	void HandleOnOBBNoSDCard()
	{
		obbSnippet.SetSnippet(noSDCardSnippetId);
	}
	
	//if we receice a obbdownloading event set snippet
	void HandleOnOBBDownloading()
	{
		obbSnippet.SetSnippet(downloadingSnippetId);
	}
	
	//when complete start level
	void HandleOnOBBComplete()
	{
		HideObbSnippet();
		// Loads by scene name, so sceneToStart must match a scene included in the build.
		Application.LoadLevel(this.sceneToStart);
	}
	
	//invisible if the os is not supported
	void HandleOnOtherPlatform()
	{
		HideObbSnippet();
	}
	
	//hide the snippet
	void HideObbSnippet()
	{
		// Hiding needs a Renderer on the snippet object.
		this.obbSnippet.GetComponent<Renderer>().enabled = false;
	}
}
