using UnityEngine;

/// <summary>
/// Builds gifts from their prefabs; sits beside MailFactory.
/// </summary>
public class GiftGenerator : MonoBehaviour {
	public ParcelGift[] giftPrefabs = new ParcelGift[0];

	/// <summary>
	/// Clones the prefab whose ParcelGift has that type; null when none has it.
	/// </summary>
	public ParcelGift GenerateGift(GiftType giftType) {
		foreach (ParcelGift prefab in giftPrefabs) {
			if (prefab.giftType == giftType) {
				return Instantiate(prefab);
			}
		}
		return null;
	}

	/// <summary>
	/// Null when the generator holds no prefab.
	/// </summary>
	public ParcelGift GenerateRandomGift() {
		if (giftPrefabs.Length == 0) {
			return null;
		}
		return Instantiate(giftPrefabs[Random.Range(0, giftPrefabs.Length)]);
	}
}
