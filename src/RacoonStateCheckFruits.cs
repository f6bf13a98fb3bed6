/*
 * Raccoon state that walks three path segments, with a fruit-check clip after each of the first
 * two. Each step is queued as a one-shot on the path or model sequence and awaited through
 * PlayAnimationSequence. Waving stays off until the last segment ends; the state then waits out
 * any pause, clears hasWaved and finishes. Its wave plays a greeting sound and the wave clip, and
 * StopWaving ends the look two seconds later.
 */
using UnityEngine;
using System.Collections;

public class RacoonStateCheckFruits : RacoonAnimalState
{

    bool isWalking;

    void Awake()
    {
        base.Awake();
        EnterState = GotoCheckFruit;
    }

    IEnumerator GotoCheckFruit()
    {
        canWave = false;
        isWalking = true;

        // The model's walk clip runs alongside the path clip that moves the raccoon along the
        // segment.
        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits1", "OnGoingCheckFruits1Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));

        isWalking = false;

        racoonModelAnimationSequence.AddOnceAnimation("checkfruit", "OnCheckFruitFinished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonModelAnimationSequence));

        isWalking = true;

        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits2", "OnGoingCheckFruits2Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));

        isWalking = false;

        racoonModelAnimationSequence.AddOnceAnimation("checkfruit", "OnCheckFruitFinished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonModelAnimationSequence));

        isWalking = true;
            
        racoonModelAnimator.CrossFade("walk", 0.2f);
        racoonPathAnimationSequence.AddOnceAnimation("RacoonPathGoingCheckFruits3", "OnGoingCheckFruits3Finished", 0.2f);
        yield return StartCoroutine(PlayAnimationSequence(racoonPathAnimationSequence));

        canWave = true;

        yield return StartCoroutine(CheckForPause());

        hasWaved = false;

        SendStateFinishEvent();

        yield return null;
    }
    		
    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();

        SoundManager.PlayWithInspectorVolume("racconVoiceHello", "RacconInMapSound", false);

        // Plays on animator layer 1 from normalized time 0, so the wave restarts even if it was
        // already playing.
        racoonModelAnimator.Play("wave", 1, 0f);
        // Cancelling first leaves a single pending StopWaving, so a repeat wave gets the full two
        // seconds.
        CancelInvoke("StopWaving");
        Invoke("StopWaving", 2 );
    }

    void StopWaving()
    {
        StopWaveAtPanda();
        // While paused the animations stay held; resuming the raccoon restarts them.
        if(!paused)
        {
            ResumeAnimations();
        }
        // The model goes back to idle whether or not the game is paused.
        racoonModelAnimator.CrossFade("idle", 0.2f);
    }

    void ResumeAnimations()
    {
        racoonPathAnimationSequence.Resume();

        racoonModelAnimationSequence.Resume();

        // Only the path animator's speed is restored here; the model's speed is left as it is.
        racoonPathAnimator.speed = 1;
    }

    protected override void Paused()
    {
        base.Paused();
        racoonModelAnimationSequence.Pause();
        racoonPathAnimationSequence.Pause();

    }
    protected override void Resumed()
    {
        base.Resumed();
        racoonModelAnimationSequence.Resume();
        racoonPathAnimationSequence.Resume();
    }
}
