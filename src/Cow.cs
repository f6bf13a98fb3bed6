using UnityEngine;

/// <summary>
/// Behaviour comes entirely from PostmanAnimal.
/// </summary>
public class Cow : PostmanAnimal {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
