using UnityEngine;

/// <summary>
/// Builds parcel boxes from their prefabs; sits beside MailFactory.
/// </summary>
public class ParcelBoxGenerator : MonoBehaviour {
	public ParcelBox GenerateParcelBox(BoxType boxType) {
		return null;
	}

	public ParcelBox GenerateRandomBox() {
		return null;
	}
}
