/*
 * While active, the flag cross-fades between its idle and waving animations, each scheduling the
 * other with Invoke after a delay from Mathf2.BetterRandomInt.
 */
using UnityEngine;

public class Flag : ActivableObject {

    public override void ActivateObject()
    {
        base.ActivateObject();
        PlayIdleAnimation();
    }

    public override void DeactivateObject()
    {
        base.DeactivateObject();
        // Cancels every pending Invoke on this component, ending the loop.
        CancelInvoke();
        GetComponent<Animation>().Stop();
    }

    void PlayIdleAnimation()
    {
        GetComponent<Animation>().CrossFade("idle", 0.5f);
        Invoke("PlayWaveAnimation", Mathf2.BetterRandomInt(4, 7));
    }

    void PlayWaveAnimation()
    {
        GetComponent<Animation>().CrossFade("flag_waving", 0.5f);
        Invoke("PlayIdleAnimation", Mathf2.BetterRandomInt(1, 3));
    }

}
