using UnityEngine;

/// <summary>
/// Marker component with no behaviour; only its presence in the scene is used.
/// </summary>
public class ParcelInMapPosition : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
