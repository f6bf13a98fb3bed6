/*
 * Opening pig state. The pig sits, picks up its game device and plays it in a loop. After one
 * random delay a door opens, and after a second random delay the pig jumps up in surprise and
 * finishes the state. Both delays run through Invoke by name, so a pause records which call was
 * pending, cancels it and reschedules it on resume.
 */
using UnityEngine;
using System.Collections;

public class PigStatePlayGame : PigAnimalState
{

    [SerializeField]
    private float minOpenDoorTime;

    [SerializeField]
    private float maxOpenDoorTime;

    [SerializeField]
    private float minSurpriseTime;

    [SerializeField]
    private float maxSurpriseTime;

    [SerializeField]
    DuckDoor door;

    [SerializeField]
    Transform sitPosition;

    bool surprise;

    /// <summary>
    /// Name of the Invoke that was pending when the game paused; empty when there was none.
    /// </summary>
    string functionInvoked = string.Empty;

    /// <summary>
    /// Set once the door has opened so that resuming restarts the duck sounds.
    /// </summary>
    bool duckShouldPlaySound = false;

    protected override void Awake()
    {
        base.Awake();
        EnterState = PlayGame;
    }

    IEnumerator PlayGame()
    {
        duckShouldPlaySound = false;
        start = true;
        ResetPigPosition();
        surprise = false;
        PickUpGameBoy();

        // Example: with a minimum of 2 and a maximum of 5, the door opens somewhere between 2 and
        // 5 seconds after the state starts.
        float openDoorTime = Random.Range(minOpenDoorTime, maxOpenDoorTime);
        Invoke("OpenDoor", openDoorTime);

        yield return null;
    }

    void ResetPigPosition()
    {

        transform.position = sitPosition.transform.position;
        transform.rotation = sitPosition.rotation;

        gameBoyAnimator.Play("OnGround");
    }

    void PickUpGameBoy()
    {
        pigAnimator.CrossFade("PickUpGameBoy", 0.1f);
        gameBoyAnimator.CrossFade("PickUp", 0);
    }

    void OnPickUpGameBoyFinish()
    {
        if(!surprise)
            PlayGameBoy();
    }

    void PlayGameBoy()
    {
        // The integer Random.Range excludes its upper bound, so this picks 1 or 2 and selects the
        // clip pair PlayGameBoy1/Play1 or PlayGameBoy2/Play2.
        int soundNumber = Random.Range(1, 3);
        SoundManager.PlayWithInspectorVolume("pigPlayingGame", "PigInMapSounds", false);
        pigAnimator.CrossFade("PlayGameBoy" + soundNumber, 0.1f);
        gameBoyAnimator.CrossFade("Play" + soundNumber, 0.1f);
    }

    void OnPlayGameBoyFinish()
    {
        // Each finished play picks the next clip, and setting surprise ends the loop.
        if (!surprise)
            PlayGameBoy();
    }

    void OpenDoor()
    {
        door.OpenDoor();
        duckShouldPlaySound = true;
        float surpriseTime = Random.Range(minSurpriseTime, maxSurpriseTime);
        Invoke("Surprise", surpriseTime);
    }

    void Surprise()
    {
        surprise = true;
        SoundManager.PlayWithInspectorVolume("pigVoiceHuh", "PigInMapSounds", false);
        pigAnimator.CrossFade("JumpUpAngry", 0.1f);
        gameBoyAnimator.CrossFade("Fall", 0.1f);
    }

    void OnSurpriseFinish()
    {
        WalkToPushDuck();
    }

    void WalkToPushDuck()
    {
        start = false;
        SendStateFinishEvent();
    }

    public override void WaveAtPanda()
    {
       
       AnimalMapScenes.GetAnimalFromType(AnimalType.Pig).animalStateMachine.HasWaved();
    }

    public override void StopWaveAtPanda()
    {
    }

    public override void PauseAnimations()
    {
        base.PauseAnimations();

        // The pending call is recorded first because CancelInvoke below clears every Invoke on
        // this component. Surprise is scheduled only by OpenDoor.
        if (IsInvoking("OpenDoor"))
        {
            functionInvoked = "OpenDoor";
        }
        else if (IsInvoking("Surprise"))
        {
            functionInvoked = "Surprise";
        }


        else 
        {
            functionInvoked = string.Empty;
        }

        this.CancelInvoke();

        door.StopDuckSound();
    }

    public override void PlayAnimations()
    {
        base.PlayAnimations();
  
        // The remaining time is lost and the minimum delay is used instead. For example, pausing 4
        // s into a 5 s door delay with a minimum of 2 opens the door 2 s after resume.
        if (functionInvoked == "OpenDoor")
        {
            Invoke(functionInvoked, minOpenDoorTime);
        }
        else if (functionInvoked == "Surprise")
        {
            Invoke(functionInvoked, minSurpriseTime);
        }

        if (duckShouldPlaySound)
        {
            door.PlayDuckSounds();
        }



    }

    /// <summary>
    /// Clears coroutines, tweens, the doors and the shared pig flags before the base interrupt
    /// runs.
    /// </summary>
    public override void InterruptState()
    {
        StopAllCoroutines();
        LeanTween.cancel(gameObject);
        door.ResetDoors();
        Reset();
        base.InterruptState();
    }
}
