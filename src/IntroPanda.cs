/*
 * Drives the title panda and bike. ComeIn plays the ride-in clip with bike sound. The OnSlowDowm
 * message brakes both to idle, and OnComeInFinish throws the paper 0.3 seconds later and raises
 * OnPandaThrowPaper. OnStartButton rides out. Once stopped, each finished idle loop has about a
 * 30% chance of playing a random extra animation.
 */
using UnityEngine;

public class IntroPanda : MonoBehaviour {
    public delegate void PandaHandler();

    public event PandaHandler OnPandaThrowPaper;

    [SerializeField]
    Animator pandaAnimator;

    [SerializeField]
    Animator bikeAnimator;

    [SerializeField]
    string[] randomAnimationName;

    bool stopped;

    void OnIdleAnimationFinish() {
        if (stopped && Random.Range(0f, 1f) > 0.7f) {
            PlayRandomAnimation();
        }
    }

    void PlayRandomAnimation() {
        // Random.Range with integers excludes the upper bound, so any index of randomAnimationName
        // can be picked. The clip starts at normalized time 0.01.
        pandaAnimator.CrossFade(randomAnimationName[Random.Range(0, randomAnimationName.Length)], 0.1f, 0, 0.01f);
    }

    void PlayIdleAnimation() {
        pandaAnimator.CrossFade("Idle", 0.3f, 0, 0);
    }

    public void ComeIn() {
        GetComponent<Animation>().Play("ComeIn");
        SoundManager.Play("BikeRide", "", 0.6f, false, 3);
    }

    void OnSlowDowm() {
        Stop();
    }

    void OnComeInFinish() {
        Invoke("ThrowPaper", 0.3f);
    }

    public void OnStartButton() {
        Ride();

        GetComponent<Animation>().Play("GoOut");
    }

    void Stop() {
        pandaAnimator.CrossFade("Idle", 0.5f);
        bikeAnimator.CrossFade("Idle", 0.5f);

        SoundManager.Stop("BikeRide", "", 0);

        SoundManager.Play("BikeBreak", "", 0.6f);
    }

    void ThrowPaper() {
        if (OnPandaThrowPaper != null) {
            OnPandaThrowPaper();
        }

        pandaAnimator.CrossFade("ThrowPaper", 0.01f);
        stopped = true;
    }

    void Ride() {
        pandaAnimator.CrossFade("Ride", 0.3f);
        bikeAnimator.CrossFade("Ride", 0.3f);
        stopped = false;

        SoundManager.Play("BikeRide", "", 0.8f, false, 0.5f);
    }
}
