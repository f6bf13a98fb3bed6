using UnityEngine;

/// <summary>
/// The box of a parcel, with its lid and the addressee's stamp.
/// </summary>
public class ParcelBox : MonoBehaviour {
	public void DisplayStamp(AnimalType animalType) {
	}

	public void ChangeLidPosToClosed() {
	}
}
