using UnityEngine;

/// <summary>
/// Its local pose is copied by ParcelGift.PlaceOnShelf.
/// </summary>
public class TransformOnShelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
