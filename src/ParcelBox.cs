using UnityEngine;

/// <summary>
/// The box of a parcel, with its lid and the addressee's stamp.
/// </summary>
public class ParcelBox : MonoBehaviour {
	public BoxType boxType;
	public Stamp stamp;
	public Transform lid;
	/// <summary>
	/// The lid's closed pose, local to the box.
	/// </summary>
	public Vector3 lidClosedPosition;
	public Vector3 lidClosedRotation;

	/// <summary>
	/// Sets the animal on the stamp before showing it, as PostcardModel does.
	/// </summary>
	public void DisplayStamp(AnimalType animalType) {
		stamp.SetAnimalType(animalType);
		stamp.DisplayStamp();
	}

	public void ChangeLidPosToClosed() {
		lid.localPosition = lidClosedPosition;
		lid.localEulerAngles = lidClosedRotation;
	}
}
