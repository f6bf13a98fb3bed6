/*
 * Walks the bear to the bird and takes the bird onto its hand. On entry the state restores the
 * path's first point, turns the bear toward it, then moves the bear along the path with LeanTween
 * while WalkingAnimation loops the walk clip. The tween's completion clears canPlay.
 * WalkingAnimation then plays the hold-out-hand and wait-for-bird clips, snaps the bird to the
 * hand and finishes the state through BirdInHand.
 */
using UnityEngine;
using System.Collections;

public class BearStateGoingPlayBird : BearAnimalState
{
    public Transform bearHandForBird;
    public Transform handLeanTweanPoint;
    public LeanTweenPath leanTweanPath;
    public GameObject bearGameObject;

    public float leanTweenSpeed;
    public float leanTweenRotationSpeed;
    public float leanTweenDuration;
    public GameObject body;

    AnimationSequence animationSequence;

    private Transform birdTransform;
    bool canPlay = false;


    bool isRotatedTowardsPath = false;

    public Transform bearTransform;
    Quaternion bearLastRotation;
    Transform pandaTransform;
    private Vector3 defaultRotation;
    bool rotatedTowardsTweenStart = false;
    Vector3 defaultPosForPath1stPoint;

    private int moveID = -1;
    private bool isWaving;
    bool isHoldingHand;
    
    /// <summary>
    /// Keeps the first path point's local position so each entry can undo the overwrite made by
    /// TransitionToBird.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        EnterState = StartingState;
        defaultPosForPath1stPoint = leanTweanPath.pts[0].localPosition; 
    }

    /// <summary>
    /// Besides the base steps, cancels any tween on bearGameObject, such as the path move.
    /// </summary>
    public override void InterruptState()
    {
        LeanTween.cancel(bearGameObject);
        modelAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        base.InterruptState();
    }
    IEnumerator StartingState()
    {
        leanTweanPath.pts[0].localPosition = defaultPosForPath1stPoint;
        yield return StartCoroutine(RotateTowardsBird());
        StartCoroutine(TransitionToBird());
    }

    IEnumerator TransitionToBird()
    {
        LeanTweenParams param = new LeanTweenParams();
        param.onComplete = "LeanTweanCompletedGoingBird";
        param.onCompleteTarget = gameObject;
        param.orientToPath = true;
        // The path's first point is moved onto the bear so the tween starts where the bear stands
        // instead of jumping to the stored point.
        leanTweanPath.pts[0].position = bearGameObject.transform.position;
        // onComplete is sent by name to this object, reaching LeanTweanCompletedGoingBird when the
        // move completes; orientToPath keeps the bear facing along the path.
        moveID = LeanTween.move(bearGameObject, leanTweanPath.vec3, leanTweenDuration, param.ToHash());
        StartCoroutine(WalkingAnimation());
        
        yield break;
    }

    IEnumerator RotateTowardsBird()
    {
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();

        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(leanTweanPath.pts[0].position - bearTransform.position);
            // The turn is capped at leanTweenRotationSpeed degrees per second: at 90 and 60 frames
            // per second, about 1.5 degrees a frame, so a 90 degree turn takes about one second.
            newDir = Quaternion.RotateTowards(bearTransform.rotation, newDir, Time.deltaTime * leanTweenRotationSpeed);
            bearTransform.rotation = newDir;
            // The loop ends when a frame's rotation equals the previous frame's, meaning
            // RotateTowards has reached the target and stopped changing it.
            if (newDir == bearLastRotation)
                break;
            bearLastRotation = newDir;
            yield return null;
        }

    }

    IEnumerator RotateTowardsPanda()
    {
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(pandaTransform.position - body.transform.position);
            newDir = Quaternion.RotateTowards(body.transform.rotation, newDir, Time.deltaTime * leanTweenRotationSpeed);
            body.transform.rotation = newDir;
            if (newDir == bearLastRotation)
                break;
            bearLastRotation = newDir;
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator RotateBackToPath(Quaternion target)
    {
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();
        while (true)
        {
            body.transform.rotation = Quaternion.RotateTowards(body.transform.rotation,target, Time.deltaTime * leanTweenRotationSpeed);
            if (body.transform.rotation == target)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void WaveFinished()
    {
        isWaving = false;
    }
    IEnumerator WalkingAnimation()
    {
        canPlay = true;
        modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.2f, float.PositiveInfinity);
        modelAnimationSequence.PlaySequence();

        // canPlay is cleared only by LeanTweanCompletedGoingBird, so the walk loop lasts until the
        // path tween completes.
        while (canPlay)
        {
            yield return null;
        }

        isHoldingHand = true;

        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("BearHoldOutHand", "OnBearHoldOutHandFinished" , 0.2f, 0, 0);
        modelAnimationSequence.PlaySequence();
    
        while(modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        
        // The bird is attached to the hand only after the hold-out-hand clip has stopped running.
        birdAnimationManager.StartFlying(bearHandForBird);
        modelAnimationSequence.AddOnceAnimation("BearWaitBird", "OnBearWaitBirdFinished" , 0, 0, 0);
        modelAnimationSequence.PlaySequence();
        // isRunning is set true here, so the loop below waits at least until the sequence itself
        // clears it.
        modelAnimationSequence.isRunning = true;
        while(modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        
        // When paused, the hand-off waits until PlayAnimations clears paused; the inner loop runs
        // its body at most once because resumed is set on entry.
        if (!paused)
        {
            modelAnimationSequence.Stop();
            BirdInHand();
        }
        else
        {
            bool resumed = false;
            while (paused)
            {
                yield return null;
            }
            
            while(!paused && !resumed)
            {
                resumed = true;
                modelAnimationSequence.Stop();
                BirdInHand();
            }
            

        }
    }

    public void LeanTweanCompletedGoingBird()
    {
        canPlay = false;
        
        modelAnimationSequence.Stop();
    }    

    public void BirdInHand()
    {
        // Zeroes the bird's local position and world rotation on the hand, then stops every
        // coroutine on this state, WalkingAnimation included, before reporting finish.
        birdTransform = birdAnimationManager.myTransform;
        birdTransform.parent = bearHandForBird;
        birdTransform.localPosition = Vector3.zero;
        birdTransform.rotation = Quaternion.identity;
        rotatedTowardsTweenStart = false;
        StopAllCoroutines();
        SendStateFinishEvent();
    }
}
