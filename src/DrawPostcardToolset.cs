using UnityEngine;

/// <summary>
/// The signets and crayons that slide in for drawing a postcard.
/// </summary>
public class DrawPostcardToolset : MonoBehaviour {
	public static DrawPostcardToolset drawPostcardToolset;

	public void StartSignetSlideInCoroutine() {
	}

	public void StartCrayonSlideInCoroutine() {
	}
}
