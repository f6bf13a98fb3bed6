/*
 * A monkey state that rides along a rail. After startRide, the model is parented under TempParent,
 * which is placed under pathPoint so the path animation carries it. skaterail plays on the path
 * while the model loops a ground idle. Then the model is reparented to this transform and the
 * state finishes. The rail helpers switch spark emission and queue the jump, slide and landing
 * clips. Pausing and interrupting stop all skating sounds.
 */
using System.Collections;
using UnityEngine;

public class MonkeySkateEdge : MonkeyAnimalState
{
    private Transform monkeyModel;
    [SerializeField]
    private Transform pathPoint;

    private Transform tempParent;

    protected override void Awake()
    {
        base.Awake();

        // Direct-child lookups by name on this transform.
        monkeyModel = transform.FindChild("MonkeyModel");
        tempParent = transform.FindChild("TempParent");

        DisableParticles();
        EnterState = StartSkating;
    }

    public override void InterruptState()
    {
        pathAnimationSequence.Stop();

        pathAnimator.Play("Empty");

        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");

        StopAllCoroutines();
        StopPlayingSounds();
        DisableParticles();

        waitingForWaving = false;
        // Only the model is returned here; tempParent stays under pathPoint.
        monkeyModel.parent = transform;        
        // The base cleanup runs after this state's own stops and resets.
        base.InterruptState();
    }

    public ParticleSystem[] sparks;

    private Transform animPoint;

    private IEnumerator StartSkating()
    {
        canWave = false;

        // Stops the model sequence before queuing startRide.
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("startRide", "OnStartFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
            yield return null;

        // Two-level parenting: model under TempParent, TempParent under pathPoint, so the path
        // animation moves the model.
        monkeyModel.parent = tempParent;
        tempParent.parent = pathPoint;
        // Waving is allowed only during the ride along the path.
        canWave = true;

        pathAnimationSequence.AddOnceAnimation("skaterail", "OnskaterailFinished");
        pathAnimationSequence.PlaySequence();

        modelAnimationSequence.AddLoopingAnimation("rideGroundIdle", 0.2f, 8.0f);
        modelAnimationSequence.PlaySequence();

        while (pathAnimationSequence.isRunning)
            yield return null;

        monkeyModel.parent = transform;

        StopLookingPanda();
        waitingForWaving = false;
        
        // Stops the wave loops and other coroutines this component started before the next state
        // is signalled.
        StopAllCoroutines();
        SendStateFinishEvent();
    }

    private IEnumerator OnJumpOnRail()
    {
        // Sparks are enabled 0.3 s into the jump-on clip.
        Invoke("ParticlesEnableDelay", 0.3f);
        modelAnimationSequence.AddOnceAnimation("jumpOnRail", "OnJumpOnFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
            yield return null;

        OnJumpOnDone();
        yield return null;
    }

    public void ParticlesEnableDelay()
    {
        EnableParticles();
    }

    private void OnJumpOnDone()
    {
        SoundManager.PlayWithInspectorVolume("monkeyVoiceGrinding", "MonkeyInMapSounds");
        // After the jump, loops the rail-slide idle for 3 s with a grinding voice line.
        modelAnimationSequence.AddLoopingAnimation("slideRailIdle", 0.2f, 3.0f);
        modelAnimationSequence.PlaySequence();
    }

    IEnumerator OnJumpDownRail()
    {
        // Sparks stop as soon as the jump off the rail begins.
        DisableParticles();
        modelAnimationSequence.AddOnceAnimation("jumpOffRail", "OnJumpDownFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
            yield return null;

        OnLandGround();
    }

    private void OnLandGround()
    {
        modelAnimationSequence.AddLoopingAnimation("rideGroundIdle", 0.2f, 2.0f);
        modelAnimationSequence.PlaySequence();
    }

    public void EnableParticles()
    {
        for(int i = 0; i < sparks.Length; i++)
        {
            sparks[i].enableEmission = true;
        }
    }

    public void DisableParticles()
    {
        for(int i = 0; i < sparks.Length; i++)
        {
            sparks[i].enableEmission = false;
        }  
    }

    public override void PauseAnimations()
    {
        // Sounds are stopped here because the base pause handles only animators, the stop-wave
        // timer and audioSource.
        StopPlayingSounds();
        base.PauseAnimations();
    }

    public void StopPlayingSounds()
    {
        SoundManager.Stop("monkeyVoiceGrinding", "MonkeyInMapSounds");
        SoundManager.Stop("skateonground", "MonkeyInMapSounds");
        SoundManager.Stop("skateontrail", "MonkeyInMapSounds");
        SoundManager.Stop("skatelanding", "MonkeyInMapSounds");
        SoundManager.Stop("jumpontotrail", "MonkeyInMapSounds");
    }
}
