using UnityEngine;

/// <summary>
/// An in-game button: shown, hidden, switched on or off, and pressed by touch or the back key.
/// </summary>
public class ButtonBasePostman : ButtonBase {
	public delegate void ButtonHandler(ButtonBase button);

	public event ButtonHandler OnButtonTouched;

	/// <summary>
	/// Hides in time seconds; deactivateButton also stops it reacting.
	/// </summary>
	public void HideButton(float time, bool deactivateButton) {
	}

	public void ShowButton(float time) {
	}

	public void ActivateButton() {
	}

	public void DeactivateButton() {
	}

	/// <summary>
	/// The back key then presses this button.
	/// </summary>
	public void ListenToBackButton(BackButtonListener backButtonListener) {
	}

	public void UnlistenBackButton(BackButtonListener backButtonListener) {
	}
}
