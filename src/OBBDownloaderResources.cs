using UnityEngine;

//take care that these resources will be available offline for sure
//including some assets and a version describing file
public class OBBDownloaderResources : MonoBehaviour
{	
	/// <summary>
	/// Nothing in this class reads these fields.
	/// </summary>
	[SerializeField]
	private TextAsset[] resources;
	[SerializeField]
	private GameObject versionFileDependency;
	[SerializeField]
	private Object[] dependencies;
}
