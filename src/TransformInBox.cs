using UnityEngine;

/// <summary>
/// Marker for a gift's pose inside a box; ParcelGift looks up its type.
/// </summary>
public class TransformInBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
