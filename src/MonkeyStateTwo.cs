/*
 * Crossfades this GameObject's Animator to standstill, waits 3 seconds, then raises OnStateFinish
 * if anything is subscribed. EnterState is installed in Start.
 */
using System.Collections;
using UnityEngine;

public class MonkeyStateTwo : AnimalState
{
    private Animator activityAnimation;

    void Start()
    {
        activityAnimation = GetComponent<Animator>();
        EnterState = StandStill;
    }

    private IEnumerator StandStill()
    {
        activityAnimation.CrossFade("standstill", 0.2f);

        yield return new WaitForSeconds(3.0f);

        FinishState();
    }

    private void FinishState()
    {
        if (OnStateFinish != null)
            OnStateFinish(this);
    }
}
