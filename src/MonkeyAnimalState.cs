/*
 * The base class for monkey states. Awake takes the head and body LookObjects from the Monkey
 * component and initializes AnimationSequence components on the path and model animators.
 * WaveAtPanda starts a per-frame loop. While canWave is true, it turns the head toward the panda,
 * waits until the head is watching, plays waveHand on layer 1, reports HasWaved and schedules
 * StopWaveAtPanda after 2 seconds. Pausing cancels that pending stop, and resuming schedules it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonkeyAnimalState : AnimalState
{    
    public Animator pathAnimator;

    protected AnimationSequence pathAnimationSequence;

    protected Animator modelAnimator;
    protected AnimationSequence modelAnimationSequence;

    protected bool canWave =  false;

    /// <summary>
    /// Keeps the loop from starting a second waiting coroutine on every frame while canWave stays
    /// true.
    /// </summary>
    protected bool waitingForWaving = false;

    private LookObject lookObjectHead;
    private LookObject lookObjectBody;

    protected Monkey monkey;
    protected AudioSource audioSource;

    private bool isInvokingStopWave = false;

    protected override void Awake()
    {
        base.Awake();
        monkey = GetComponent<Monkey>();
        lookObjectHead = monkey.lookObjectHead;
        lookObjectBody = monkey.lookObjectBody;
        InitializeAnimationSequence();
    }

    void Update()
    {
        
    }

    void InitializeAnimationSequence()
    {
        pathAnimationSequence = pathAnimator.gameObject.GetComponent<AnimationSequence>();
        pathAnimationSequence.Initialize(pathAnimator);

        modelAnimator = monkey.modelAnimator;
        modelAnimationSequence = modelAnimator.GetComponent<AnimationSequence>();
        modelAnimationSequence.Initialize(modelAnimator);
    }

    public override void WaveAtPanda()
    {
        // Started by name so that StopCoroutine with the same name in StopWaveAtPanda can end it.
        StartCoroutine("WaveAtPandaCoroutine");
    }

    IEnumerator WaveAtPandaCoroutine()
    {
        // Never exits on its own; StopWaveAtPanda stops it.
        while(true)
        {
            if (canWave && !waitingForWaving)
            {
                waitingForWaving = true;
                
                StartLookingPanda();

                StartCoroutine("WaitingForWavingCoroutine");
            }
            else if(!canWave && waitingForWaving)
            {
                waitingForWaving = false;
                
                StopLookingPanda();

                StopCoroutine("WaitingForWavingCoroutine");
            }

            yield return null;
        }
    }

    IEnumerator WaitingForWavingCoroutine()
    {
        // No timeout: this waits as long as the panda stays outside the head's maximumAngle.
        while(!lookObjectHead.isWatchingTarget)
        {
            yield return null;
        }

        Wave();
    }

    protected void Wave()
    {
        // Layer 1 from normalized time 0 overlays the wave on the base-layer animation.
        modelAnimator.CrossFade("waveHand", 0.2f, 1, 0);

        Invoke("StopWaveAtPanda", 2f);
        
        AnimalMapScenes.GetAnimalFromType(AnimalType.Monkey).animalStateMachine.HasWaved();
    }

    public override void StopWaveAtPanda()
    {
        
        StopLookingPanda();

        // Cancels only the stop-wave timer, so the state's other pending invokes still run.
        CancelInvoke("StopWaveAtPanda");
        StopCoroutine("WaitingForWavingCoroutine");
        StopCoroutine("WaveAtPandaCoroutine");

        waitingForWaving = false;
    }

    protected void StartLookingPanda()
    {        
        // The target is the panda head point held on the static postman instance.
        lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
    }

    protected void StopLookingPanda()
    {
        lookObjectHead.StopLookingAtTarget();
    }

    public override void PlayAnimations()
    {
        modelAnimator.speed = 1;
        
        if(isInvokingStopWave)
        {
            isInvokingStopWave = false;
            // Schedules a full 2 seconds again, not the time left. A wave paused 1.5 s in runs 3.5
            // s in total.
            Invoke("StopWaveAtPanda", 2f);
        }

        // Uses the Unity object's implicit bool conversion, which is false for an unassigned or
        // destroyed Animator.
        if(pathAnimator)
        {
            pathAnimator.speed = 1;
        }

        if (audioSource != null)
        {
            audioSource.Play();
        }
    }

    public override void PauseAnimations()
    {
        if(modelAnimator != null)
        {
            modelAnimator.speed = 0;
        }
        
        if(pathAnimator != null)
        {
            pathAnimator.speed = 0;
        }

        // Only the stop-wave timer is cancelled, as it alone is restarted on resume.
        if (IsInvoking("StopWaveAtPanda"))
        {
            CancelInvoke("StopWaveAtPanda");
            isInvokingStopWave = true;
        }

        if(audioSource != null)
        {
            audioSource.Pause();
        }
    }
}
