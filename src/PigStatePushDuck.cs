/*
 * Pig state that walks along a path to the door while whistling every five seconds, then holds the
 * door and closes it. The state ends when the door raises OnDoorClose, which Awake subscribes to
 * once and which is this state's only route to SendStateFinishEvent. walking is true only during
 * the path tween, so the base wave logic works only while the pig moves.
 */
using UnityEngine;
using System.Collections;

public class PigStatePushDuck : PigAnimalState
{

    [SerializeField]
    DuckDoor door;

    [SerializeField]
    LeanTweenPath path;

    [SerializeField]
    float pushDuckTime;

    bool whisthling = false;

    bool duckShouldPlaySound = true;
    protected override void Awake()
    {
        base.Awake();
        EnterState = WalkToPushDuckBack;
        door.OnDoorClose += new DuckDoor.DoorHandler(OnDoorClosed);
    }

    IEnumerator WalkToPushDuckBack()
    {
        duckShouldPlaySound = true;
 
        start = true;
        yield return null;
        WalkAlongPath();
    }

    void WalkAlongPath()
    {
        walking = true;
        pigAnimator.CrossFade("Walk", 0.1f);

        LeanTweenParams lParams = new LeanTweenParams();
        lParams.onComplete = "OnWalkFinish";
        lParams.orientToPath = true;
        lParams.easeType = LeanTweenType.linear;
        LeanTween.move(gameObject, path.vec3, pushDuckTime, lParams.ToHash());

        whisthling = true;
        StartWistheling();

    }

    void StartWistheling()
    {
        Wisthling();
    }

    void StopWistheling()
    {
        CancelInvoke("Wisthling");
    }

    /// <summary>
    /// Schedules itself again every 5 seconds; StopWistheling breaks the chain by cancelling the
    /// pending Invoke.
    /// </summary>
    void Wisthling()
    {
        SoundManager.PlayWithInspectorVolume("pigWhistling", "PigInMapSounds", false);
        Invoke("Wisthling", 5);
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();
        StopWistheling();
        door.StopDuckSound();
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
        // whisthling stays true through a pause, so resuming restarts the chain and plays a
        // whistle at once.
        if (whisthling)
            StartWistheling();

        if (duckShouldPlaySound)
        {
            door.PlayDuckSounds();
        }
    }

    void OnWalkFinish()
    {
        walking = false;
        pigAnimator.CrossFade("WalkHoldDoor", 0.1f);
        StopWistheling();
        whisthling = false;

        CloseDoor();
    }

    void CloseDoor()
    {
        // Duck sounds are kept off while the door closes; OnDoorClosed and InterruptState turn the
        // flag back on.
        duckShouldPlaySound = false;
        door.CloseDoor();
    }

    void OnDoorClosed()
    {
        start = false;
        duckShouldPlaySound = true;
        SendStateFinishEvent();
    }

    public override void InterruptState()
    {
        duckShouldPlaySound = true;
        StopAllCoroutines();
        door.ResetDoors();
        Reset();
        base.InterruptState();
    }
}
