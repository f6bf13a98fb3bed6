using UnityEngine;

/// <summary>
/// Marker for a point a bird may walk to.
/// </summary>
public class BirdWalkPoint : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
