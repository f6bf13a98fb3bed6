using UnityEngine;

/// <summary>
/// Its local pose is copied by ParcelGift.PlaceInFillableBox.
/// </summary>
public class TransformInFillableBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
