/*
 * Raccoon state that loops the idle clip for a random 4 to 8 seconds with waving allowed, waits
 * out any pause and then finishes. A wave freezes the path animator and both sequences and plays
 * the wave clip; StopWaving two seconds later restores them unless the game is paused.
 */
using UnityEngine;
using System.Collections;

public class RacoonStateIdle : RacoonAnimalState
{
	
    void Awake()
    {
        base.Awake();
        // Unlike the other states this uses +=, adding Idle to whatever EnterState already holds.
        EnterState += Idle;
    }
	
    IEnumerator Idle()
    {
        canWave = true;
				
        float randomDuration = Random.Range(4f, 8f); 

        racoonModelAnimationSequence.AddLoopingAnimation("idle", 0.2f, randomDuration);
        racoonModelAnimationSequence.PlaySequence();
        while (racoonModelAnimationSequence.isRunning)
        {	
            yield return null;
        }

        yield return StartCoroutine(CheckForPause());

        hasWaved = false;

        SendStateFinishEvent();
    }

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();
        racoonPathAnimator.speed = 0;
        racoonPathAnimationSequence.Pause();
        racoonModelAnimationSequence.Pause();
        racoonModelAnimator.Play("wave", 1, 0f);

        Invoke("StopWaving", 2 );
    }

    void StopWaving()
    {
        // Clears any other pending StopWaving so that a queued duplicate cannot cut a later wave
        // short.
        CancelInvoke("StopWaving");
        StopWaveAtPanda();
        // While paused the animations stay held; resuming the raccoon restarts them.
        if(!paused)
        {
            racoonPathAnimationSequence.Resume();
            racoonModelAnimationSequence.Resume();
            racoonPathAnimator.speed = 1;
        }
        racoonModelAnimator.CrossFade("idle", 0.05f);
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
