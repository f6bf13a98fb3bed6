/*
 * Shared base for the bear's states. Awake readies an AnimationSequence on the Bear component's
 * model animator, and subclasses drive it through modelAnimationSequence. PauseAnimations and
 * PlayAnimations freeze and restore the bear and bird animators, tweens on leanTweenObject and a
 * pending StopWaveAtPanda call. OnResume is the hook subclasses use on resume.
 */
using UnityEngine;
   
public class BearAnimalState : AnimalState 
{

    public Animator modelAnimator;
    [SerializeField]
    protected GameObject leanTweenObject;

    protected AnimationSequence modelAnimationSequence;
    protected AnimationSequence pathAnimationSequence;

    public LookObject lookObjectHead;
    public LookObject lookObjectBody;
    protected bool paused = false;
    public BearBirdAnimManager birdAnimationManager;
    bool isInvokingStopWave = false;
    protected override void Awake()
    {
        base.Awake();
        Bear bear = this.GetComponent<Bear>();
        InitializeAnimationSequenceOn(bear.modelAnimator, out modelAnimationSequence);
    }

    /// <summary>
    /// Reuses an AnimationSequence already on the animator's object and adds one only when absent,
    /// so a second setup on the same animator reuses the first component.
    /// </summary>
    protected void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        anAnimationSequence = anAnimator.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
        {
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
        }

        anAnimationSequence.Initialize(anAnimator);
    }

    /// <summary>
    /// Stops the wave and the sequence, then jumps the animator to "EmptyState" so no state clip
    /// keeps playing before the base interrupt runs.
    /// </summary>
    public override void InterruptState()
    {
        StopWaveAtPanda();
        modelAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        base.InterruptState();
    }

    protected void StartLookingPanda()
    {
        lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
    }

    protected void StopLookingPanda()
    {
        lookObjectBody.StopLookingAtTarget();
    }

    public override void PlayAnimations()
    {
        modelAnimator.speed = 1;
        birdAnimationManager.myAnimator.speed = 1;
        paused = false;
        OnResume();
        // The stop is rescheduled a full 2 seconds after resume, not for the time that was left
        // when the pause began.
        if(isInvokingStopWave)
        Invoke("StopWaveAtPanda", 2);

        if (leanTweenObject != null)
        {
            LeanTween.resume(leanTweenObject);
        }
        if (leanTweenObject != null)
        {
            LeanTween.resume(leanTweenObject);
        }
    }

    public override void PauseAnimations()
    {
        paused = true;
        modelAnimator.speed = 0;
        birdAnimationManager.myAnimator.speed = 0;

        // CancelInvoke with no argument drops every pending Invoke on this component; the flag
        // tells PlayAnimations to reschedule the wave stop.
        if (IsInvoking("StopWaveAtPanda"))
        {
            CancelInvoke();
            isInvokingStopWave = true;
        }

        if (leanTweenObject != null)
        {
            LeanTween.pause(leanTweenObject);
        }
    }

    protected virtual void OnResume()
    {

    }

}
