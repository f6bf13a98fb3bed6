using UnityEngine;

/// <summary>
/// The addressee's stamp on a postcard or box.
/// </summary>
public class Stamp : MonoBehaviour {
	public void SetAnimalType(AnimalType animalType) {
	}

	public void DisplayStamp() {
	}
}
