/*
 * A hippo state that takes a hammer, loops a hammering clip for a random 10 to 15 seconds, puts
 * the hammer down and then reports the state finished. Awake installs Hammer as the EnterState
 * coroutine. Each phase waits for PlayAnimationSequence to finish before the next is queued.
 * Waving pauses both the path and model sequences and freezes the path animator. It resumes them
 * two seconds later and crossfades back to the hammer loop.
 */
using UnityEngine;
using System;
using System.Collections;

public class HippoStateHammering : HippoAnimalState
{
    public HippoHammer hammer;

    public Transform hippoHammerPoint;

    void Awake()
    {
        base.Awake();

        EnterState = Hammer;
    }

    public override void InterruptState()
    {
        base.InterruptState();
        // Detaching here keeps an interrupted state from leaving the hammer on the hippo's hammer
        // point.
        PutBackHammer();
    }

    IEnumerator Hammer()
    {
        canWave = false;
        //Take the hammer
        hippoModelAnimationSequence.AddOnceAnimation("takehammer", "OnTakeHammerFinished", clipDelay: 0.05f, wrapMode:WrapMode.Once);
        yield return StartCoroutine(PlayAnimationSequence(hippoModelAnimationSequence));

        //Loop for a random time
        float randomDuration = UnityEngine.Random.Range(10.0f, 15.0f);
        hippoModelAnimationSequence.AddLoopingAnimation("hammer", delay:0.1f, loopDuration:randomDuration);
        yield return StartCoroutine(PlayAnimationSequence(hippoModelAnimationSequence));

        //Put it down
        canWave = false;
        hippoModelAnimationSequence.AddOnceAnimation("hammer_put", "OnPutHammerFinished", clipDelay: 0.05f);
        yield return StartCoroutine(PlayAnimationSequence(hippoModelAnimationSequence));

        StopWaveAtPanda();
        hasWaved = false;

        // Clears animator layer 1, the layer the wave crossfade uses, before signalling the
        // finish.
        hippoModelAnimator.Play("Empty", 1);
        SendStateFinishEvent();
    }

    void TakeHammer()
    {
        hammer.AttachTo(hippoHammerPoint);
    }

    void PutBackHammer()
    {
        hammer.Detach();
    }

    void PlayHammerSound()
    {
        SoundManager.Play("hit_nail", "HippoInMapSounds");
    }

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();

        // Speed 0 holds the path animator in place while the hippo waves.
        hippoPathAnimator.speed = 0;

        hippoPathAnimationSequence.Pause();
        hippoModelAnimationSequence.Pause();

        // Crossfades on layer 1 from normalized time 0, so the wave always starts at its
        // beginning.
        hippoModelAnimator.CrossFade("idlewave", 0.05f, 1, 0.0f);
        Debug.Log("wave");

        Invoke("StopWaving", 2.0f);
    }

    void StopWaving()
    {
        // Clears the 2-second timer in case StopWaving is reached before it fires.
        CancelInvoke("StopWaving");
        StopWaveAtPanda();
        Debug.Log("wave1");

        hippoPathAnimationSequence.Resume(0.05f);
        hippoModelAnimationSequence.Resume(0.05f);

        hippoPathAnimator.speed = 1;
        hippoModelAnimator.CrossFade("hammer", 0.05f);
    }
}
