/*
 * Walks the bear along a path to the snow, where it picks up the shovel. On entry the bear turns
 * toward the path's stored first point, then starts a LeanTween move whose completion runs
 * PickUpShovel, which plays the pick-up clip and finishes the state. While the bear walks,
 * WaveAtPanda can pause the move, turn the body to the player, play the wave clip, turn back and
 * resume.
 */
using UnityEngine;
using System.Collections;

public class BearStateGoingShoveling : BearAnimalState 
{
    public GameObject bearGameObject;
    public LeanTweenPath leanTweanPath;
    public float leanTweenSpeed;
    public float leanTweenRotationSpeed;
    public float leanTweenDuration;
    public GameObject body;
    public Transform pointToLookAtWhileRotating;
    private Transform bearTransform;
    Quaternion bearLastRotation;
    Transform pandaTransform;

    bool canWave = false;
    bool isWaving = false;
    private Vector3 defaultPosForPath1stPoint;

    protected override void Awake()
    {
        base.Awake();
        EnterState = StartingState;
        bearTransform = bearGameObject.transform;
        // World position of the first path point, saved before any walk overwrites it; it serves
        // both to restore the point and as the turn target.
        defaultPosForPath1stPoint = leanTweanPath.pts[0].position;
    }

    public override void InterruptState()
    {
        // Besides the base steps, cancels any tween on bearGameObject, such as the path move.
        LeanTween.cancel(bearGameObject);
        modelAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        base.InterruptState();
    }

    IEnumerator StartingState()
    {
        canWave = false;
        // Point 0 is restored before the turn, since the last walk left the bear's old position in it.
        leanTweanPath.pts[0].position = defaultPosForPath1stPoint;
        yield return StartCoroutine(RotateTowardsSnowAndGo());
    }

    IEnumerator TransitionToShovel()
    {

        yield break;
    }

    IEnumerator RotateTowardsSnowAndGo()
    {
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.2f, float.PositiveInfinity);
        modelAnimationSequence.PlaySequence();

        // A short 0.1 second move toward the path's first vector runs during the turn; the
        // Hashtable is empty, so no completion callback is set.
        LeanTween.move(bearGameObject, leanTweanPath.vec3[0], 0.1f, new Hashtable());
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(defaultPosForPath1stPoint - bearTransform.position);
            newDir = Quaternion.RotateTowards(bearTransform.rotation, newDir, Time.deltaTime * leanTweenRotationSpeed);
            // Only the y and w parts are kept, so the bear's rotation stays about the vertical
            // axis.
            bearTransform.rotation = new Quaternion(0, newDir.y, 0, newDir.w);
            // The walk loop starts once the turn settles, on the first frame whose RotateTowards
            // result matches the previous frame's.
            if (newDir == bearLastRotation)
            {
                modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.3f, float.PositiveInfinity);
                modelAnimationSequence.PlaySequence();
                break;
            }
            bearLastRotation = newDir;

            yield return null;
        }

        // The move starts from where the turn ended, so the bear does not jump to the stored
        // point.
        leanTweanPath.pts[0].position = bearTransform.position;
        LeanTweenParams param = new LeanTweenParams();
        param.onComplete = "LeanTweanCompletedGoingShoveling";
        param.onCompleteTarget = gameObject;
        LeanTween.move(bearGameObject, leanTweanPath.vec3, leanTweenDuration, param.ToHash());

        // Waving is allowed once the walk begins. A wave request that came earlier is served here,
        // after the move starts, so the wave pauses it.
        canWave = true;
        if (GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda)
        {
            WaveAtPanda();
        }
    }

    IEnumerator RotateTowardsPanda()
    {
        // Cleared so a rotation left from an earlier turn cannot match on the first frame and end
        // the loop at once.
        bearLastRotation = new Quaternion();
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();
        // The player's position is read once, so the turn aims at where the player stood when the
        // wave began.
        Vector3 targetPos = pandaTransform.position;
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(targetPos - body.transform.position);
            newDir = Quaternion.RotateTowards(body.transform.rotation , newDir, Time.deltaTime * leanTweenRotationSpeed);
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
            body.transform.rotation = Quaternion.RotateTowards(body.transform.rotation, target, Time.deltaTime * leanTweenRotationSpeed);
            if (body.transform.rotation == target)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Returns unless waving is open and the state machine is waiting for a wave, else starts the
    /// wave by name. canWave is cleared so a second request is ignored.
    /// </summary>
    public override void WaveAtPanda()
    {
        if (!canWave || !GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda)
        {
            return;
        }
        canWave = false;
        if (pandaTransform == null)
        {
            pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
        }
        StartCoroutine("WaveAtPandaCoroutine");
    }

    IEnumerator WaveAtPandaCoroutine()
    {
        // Clearing the machine's flag consumes the request, so WaveAtPanda rejects repeats while
        // this wave runs; canWave stays false until the bear has turned back.
        GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
        LeanTween.pause(bearGameObject);
        Quaternion rotation = body.transform.rotation;

        yield return StartCoroutine(RotateTowardsPanda());

        AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
        modelAnimationSequence.Pause();
        // Zero transition duration on layer 0 from normalized time 0 starts the wave clip at its
        // first frame immediately.
        modelAnimator.CrossFade("BearShovelWave", 0, 0, 0);
        isWaving = true;
        // The bear holds in the wave clip until WaveFinished is called on this component.
        while (isWaving)
        {
            yield return null;
        }
        yield return StartCoroutine(RotateBackToPath(rotation));
        LeanTween.resume(bearGameObject);
        canWave = true;
        modelAnimationSequence.AddLoopingAnimation("BearWalk", 0.3f, float.PositiveInfinity);
        modelAnimationSequence.PlaySequence();
        // A request that arrived during the wave is served straight away, now that canWave is open
        // again.
        if (GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda)
        {
            WaveAtPanda();
        }
    }

    public void WaveFinished()
    {
        isWaving = false;
    }
    public void LeanTweanCompletedGoingShoveling()
    {
        StartCoroutine(PickUpShovel());
    }

    IEnumerator PickUpShovel()
    {
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("BearPickUpShovel", "OnBearPickUpShovelFinished", 0.2f, 0, 0);
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        // Ends every coroutine on this state before reporting the state finished.
        StopAllCoroutines();
        SendStateFinishEvent();
    }
}
