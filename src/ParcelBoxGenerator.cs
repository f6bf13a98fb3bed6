using UnityEngine;

/// <summary>
/// Builds parcel boxes from their prefabs; sits beside MailFactory.
/// </summary>
public class ParcelBoxGenerator : MonoBehaviour {
	public ParcelBox[] boxPrefabs = new ParcelBox[0];

	/// <summary>
	/// Clones the prefab whose ParcelBox has that type; null when none has it.
	/// </summary>
	public ParcelBox GenerateParcelBox(BoxType boxType) {
		foreach (ParcelBox prefab in boxPrefabs) {
			if (prefab.boxType == boxType) {
				return Instantiate(prefab);
			}
		}
		return null;
	}

	/// <summary>
	/// Null when the generator holds no prefab.
	/// </summary>
	public ParcelBox GenerateRandomBox() {
		if (boxPrefabs.Length == 0) {
			return null;
		}
		return Instantiate(boxPrefabs[Random.Range(0, boxPrefabs.Length)]);
	}
}
