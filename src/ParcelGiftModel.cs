using UnityEngine;

/// <summary>
/// Marker component that ParcelGift finds among its children to get its model.
/// </summary>
public class ParcelGiftModel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
