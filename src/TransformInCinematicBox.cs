using UnityEngine;

/// <summary>
/// Its local pose is copied by ParcelGift.PlaceInCinematicBox.
/// </summary>
public class TransformInCinematicBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
