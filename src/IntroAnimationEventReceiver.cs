/*
 * Relays an OnIdleAnimationFinish message, such as one sent by an animation event, to subscribers
 * of OnIdleAnimationEvent.
 */
using UnityEngine;

public class IntroAnimationEventReceiver : MonoBehaviour {
    public delegate void EventHandler();

    public event EventHandler OnIdleAnimationEvent;

    void OnIdleAnimationFinish() {
        if (OnIdleAnimationEvent != null) {
            OnIdleAnimationEvent();
        }
    }
}
