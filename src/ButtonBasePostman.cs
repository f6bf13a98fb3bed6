using UnityEngine;

/// <summary>
/// An in-game button: shown, hidden, switched on or off, and pressed by touch or the back key.
/// It registers with the InGameUI above it when it starts; its touch comes from the
/// UnityInputDetectorBehaviour on its object.
/// </summary>
public class ButtonBasePostman : ButtonBase {
	public delegate void ButtonHandler(ButtonBase button);

	/// <summary>
	/// Raised when the button is pressed while active.
	/// </summary>
	public event ButtonHandler OnButtonTouched;

	bool isActive = true;
	Vector3 shownScale;

	void Awake() {
		shownScale = transform.localScale;
	}

	void Start() {
		GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
		GetComponentInParent<InGameUI>().RegisterButton(this);
	}

	void OnTouch(UnityInputDetectorTouch touch) {
		Press();
	}

	void Press() {
		if (isActive && OnButtonTouched != null) {
			OnButtonTouched(this);
		}
	}

	/// <summary>
	/// Hides in time seconds; deactivateButton also stops it reacting.
	/// </summary>
	public void HideButton(float time, bool deactivateButton) {
		if (deactivateButton) {
			DeactivateButton();
		}
		Scale(Vector3.zero, time, LeanTweenType.easeInBack);
	}

	/// <summary>
	/// Shows in time seconds and reacts again.
	/// </summary>
	public void ShowButton(float time) {
		ActivateButton();
		Scale(shownScale, time, LeanTweenType.easeOutBack);
	}

	void Scale(Vector3 to, float time, LeanTweenType ease) {
		LeanTweenParams pars = new LeanTweenParams();
		pars.easeType = ease;
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, to, time, pars.ToHash());
	}

	public void ActivateButton() {
		isActive = true;
	}

	public void DeactivateButton() {
		isActive = false;
	}

	/// <summary>
	/// The back key then presses this button.
	/// </summary>
	public void ListenToBackButton(BackButtonListener backButtonListener) {
		backButtonListener.OnBackButtonTouched += Press;
	}

	public void UnlistenBackButton(BackButtonListener backButtonListener) {
		backButtonListener.OnBackButtonTouched -= Press;
	}
}
