/*
 * A hippo state in three phases: take the shovel, shovel sand for a random 10 to 15 seconds while
 * a cement mixer body spins, then put the shovel away. Each phase is queued on the model sequence
 * and polled until it stops running. Waving is enabled only during the shovelling loop through
 * canWave. Interrupting resets the shovel and stops the mixer's tween and sound.
 */
using UnityEngine;
using System;
using System.Collections;

public class HippoStateShoveling : HippoAnimalState
{
    public HippoShovel hippoShovel;
    public Transform hippoHand;

    public GameObject cementBlenderBody;

    void Awake()
    {
        base.Awake();

        EnterState = Shoveling;
    }

    public override void InterruptState()
    {
        base.InterruptState();
        ResetShovel();
        StopRotateBlender();
    }

    IEnumerator Shoveling()
    {
        canWave = false;
        //Take the shovel
        hippoModelAnimationSequence.AddOnceAnimation("takeShovel", "OnTakeShovelFinished", clipDelay: 0.2f, wrapMode: WrapMode.Once);
        hippoModelAnimationSequence.PlaySequence();

        while (hippoModelAnimationSequence.isRunning)
            yield return null;

        // Waving is allowed only from here until the putShovel phase starts.
        canWave = true;

        //Loop for a random time
        float randomDuration = UnityEngine.Random.Range(10.0f, 15.0f);
        hippoModelAnimationSequence.AddLoopingAnimation("shovelSand", delay: 0.2f, loopDuration: randomDuration);
        hippoModelAnimationSequence.PlaySequence();

        // Started after the loop is queued, so the mixer spins alongside the shovelling.
        RotateBlender();

        while (hippoModelAnimationSequence.isRunning)
            yield return null;

        //Put it down
        canWave = false;
        hippoModelAnimationSequence.AddOnceAnimation("putShovel", "OnPutShovelFinished", clipDelay: 0.2f);
        hippoModelAnimationSequence.PlaySequence();

        while (hippoModelAnimationSequence.isRunning)
            yield return null;

        StopRotateBlender();

        StopWaveAtPanda();
        hasWaved = false;

        hippoModelAnimator.Play("Empty", 1);
        SendStateFinishEvent();
    }

    void RotateBlender()
    {
        float rotationFactor = 10f;
        // Ten full turns: 360 × 10 = 3600 degrees on z over 30 s. The tween can outlast the 10 to
        // 15 s loop, so StopRotateBlender cancels it after the put-down phase.
        LeanTween.rotate(cementBlenderBody, new Vector3(0f, 0f, 360f * rotationFactor), 30f);
        PlayCementRotatingSound();
    }

    void StopRotateBlender()
    {
        // Cancelling leaves the mixer body at whatever angle it reached; nothing rotates it back.
        LeanTween.cancel(cementBlenderBody);
        StopCementRotatingSound();
    }

    void TakeShovel()
    {
        hippoShovel.AttachTo(hippoHand);
    }

    void PutShovelBack()
    {
        // Sand is released before detaching so none is left on the stored shovel.
        ReleaseSand();
        hippoShovel.Detach();
    }

    void ResetShovel()
    {
        // Used on interrupt; calls Reset on the shovel instead of Detach.
        ReleaseSand();
        hippoShovel.Reset();
    }

    void TakeSand()
    {
        hippoShovel.TakeSand();
    }

    void ReleaseSand()
    {
        hippoShovel.ReleaseSand();
    }

    void PlayCementRotatingSound()
    {
        SoundManager.PlayWithInspectorVolume("cement_rotating", "HippoInMapSounds", true);
    }

    void StopCementRotatingSound()
    {
        SoundManager.Stop("cement_rotating", "HippoInMapSounds");
    }

    protected override void PlayWavingAnimation()
    {
        base.PlayWavingAnimation();

        hippoPathAnimator.speed = 0;

        hippoPathAnimationSequence.Pause();
        hippoModelAnimationSequence.Pause();

        // Crossfades on layer 1 from normalized time 0.
        hippoModelAnimator.CrossFade("idlewave", 0.05f, 1, 0.0f);

        Invoke("StopWaving", 2.0f);
    }

    void StopWaving()
    {
        CancelInvoke("StopWaving");
        StopWaveAtPanda();
        
        hippoPathAnimationSequence.Resume(0.05f);
        hippoModelAnimationSequence.Resume(0.05f);

        hippoPathAnimator.speed = 1;
        // Returns to shovelSand, since waving can only happen during that phase.
        hippoModelAnimator.CrossFade("shovelSand", 0.05f);
    }
}
