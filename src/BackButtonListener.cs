using UnityEngine;

/// <summary>
/// Tells when the device's back button is pressed.
/// </summary>
public class BackButtonListener : MonoBehaviour {
	public delegate void BackButtonHandler();

	public event BackButtonHandler OnBackButtonTouched;
}
