using UnityEngine;

/// <summary>
/// Animates a gift kept on the map.
/// </summary>
public class GiftAnimator : MonoBehaviour {
	public void EnableAnimator() {
	}

	public void PlayOpenAnim() {
	}
}
