using UnityEngine;

/// <summary>
/// Builds gifts from their prefabs; sits beside MailFactory.
/// </summary>
public class GiftGenerator : MonoBehaviour {
	public ParcelGift GenerateGift(GiftType giftType) {
		return null;
	}

	public ParcelGift GenerateRandomGift() {
		return null;
	}
}
