using UnityEngine;

/// <summary>
/// Tells when the device's back button (Escape) is pressed.
/// </summary>
public class BackButtonListener : MonoBehaviour {
	public delegate void BackButtonHandler();

	public event BackButtonHandler OnBackButtonTouched;

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && OnBackButtonTouched != null) {
			OnBackButtonTouched();
		}
	}
}
