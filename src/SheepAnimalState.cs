/*
 * Base for the sheep states. Awake takes both animators from Sheep, makes sure each has an
 * initialized AnimationSequence on its own object, and finds the head and body LookObject
 * components there. Pausing freezes both animators. A pending two-second StopWaveAtPanda is
 * cancelled on pause and rescheduled in full on resume, and the path animator's speed is not
 * restored in that case.
 */
using UnityEngine;

public class SheepAnimalState : AnimalState
{

    protected Animator modelAnimator;
    protected Animator pathAnimator;

    protected AnimationSequence modelAnimationSequence;
    protected AnimationSequence pathAnimationSequence;

    protected LookObject lookObjectHead;
    protected LookObject lookObjectBody;

    /// <summary>
    /// True while a StopWaveAtPanda call that was cancelled by pausing still has to be rescheduled.
    /// </summary>
    bool isInvokingStopWave;

    protected override void Awake()
    {
        base.Awake();

        Sheep sheep = GetComponent<Sheep>();
        modelAnimator = sheep.modelAnimator;
        pathAnimator = sheep.pathAnimator;

        InitializeAnimationSequenceOn(modelAnimator, out modelAnimationSequence);
        InitializeAnimationSequenceOn(pathAnimator, out pathAnimationSequence);

        lookObjectHead = modelAnimator.GetComponent<LookObject>();
        lookObjectBody = pathAnimator.GetComponent<LookObject>();

    }

    protected void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {

        anAnimationSequence =  anAnimator.gameObject.GetComponent<AnimationSequence>();
        if(anAnimationSequence == null)
        {
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
        }

        anAnimationSequence.Initialize(anAnimator);
    }
        

    public override void InterruptState()
    {
        // Any wave is stopped before both sequences stop and the animators go to their empty
        // state.
        StopWaveAtPanda();

        modelAnimationSequence.Stop();
        pathAnimationSequence.Stop();

        modelAnimator.Play("EmptyState");
        pathAnimator.Play("EmptyState");

        base.InterruptState();
    }

    protected void StartLookingPanda()
    {
        lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
        lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);

    }

    protected void StopLookingPanda()
    {
        lookObjectHead.StopLookingAtTarget();
        lookObjectBody.StopLookingAtTarget();
    }

    public override void PlayAnimations()
    {
        modelAnimator.speed = 1;

        if (isInvokingStopWave)
        {
            isInvokingStopWave = false;
            // The full two seconds start again, not the remainder; a pause 1.5 s into the wave
            // still waits 2 s after resume.
            Invoke("StopWaveAtPanda", 2);
        }
        else
            pathAnimator.speed = 1;
    }

    public override void PauseAnimations()
    {
        modelAnimator.speed = 0;
        pathAnimator.speed = 0;

        if (IsInvoking("StopWaveAtPanda"))
        {
            // CancelInvoke with no name cancels every pending Invoke on this component, not only
            // StopWaveAtPanda.
            CancelInvoke();
            isInvokingStopWave = true;
        }
    }
}
