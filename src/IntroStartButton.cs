/*
 * Turns a touch on this object into OnStartButtonTouch, but drops it while the cross-promotion
 * overlay covers the screen.
 */
using UnityEngine;

public class IntroStartButton : MonoBehaviour {
    public delegate void StartButtonHandler();

    public event StartButtonHandler OnStartButtonTouch;

    void Start() {
        GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
    }

    void OnTouch(UnityInputDetectorTouch touch) {
        if (CsMainScreenOverlay.IsScreenCovering()) {
            return;
        }

        if (OnStartButtonTouch != null) {
            OnStartButtonTouch();
        }
    }

    /// <summary>
    /// Whether the button can be touched follows the collider, which Intro keeps off until the logo
    /// finishes.
    /// </summary>
    public void EnableButton() {
        GetComponent<Collider>().enabled = true;
    }

    public void DisableButton() {
        GetComponent<Collider>().enabled = false;
    }
}
