using UnityEngine;

/// <summary>
/// Its local pose is copied by ParcelGift.PlaceOnMap.
/// </summary>
public class TransformInMap : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
