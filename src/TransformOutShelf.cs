using UnityEngine;

/// <summary>
/// Its local pose is copied by ParcelGift.PlaceOutShelf.
/// </summary>
public class TransformOutShelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
