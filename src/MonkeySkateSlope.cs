/*
 * A monkey state that rides a slope in three path segments. The model rides in TempParent under
 * pathPoint. skateslope1 plays with a ground idle. skateslope2 plays while the model performs one
 * of three random tricks with a voice line. skateslope3 follows, then both transforms return to
 * this object and the state finishes. Waving is enabled from the second segment on.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonkeySkateSlope : MonkeyAnimalState
{    
    private Transform tempMonkeyHolder;

    public Transform pathPoint;

    private Transform animPoint;

    private Transform monkeyModel;
    private string soundTrickName;

    /// <summary>
    /// Overwritten by ChooseTrickType before each trick is queued.
    /// </summary>
    private string trickAnimName = "skateslope1";

    protected override void Awake()
    {
        base.Awake();
        
        tempMonkeyHolder = transform.FindChild("TempParent");
        monkeyModel = transform.FindChild("MonkeyModel");
        EnterState = StartSkating;
    }

    public override void InterruptState()
    {
            pathAnimationSequence.Stop();
            
            pathAnimator.Play("Empty");

        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");

        StopPlayingSounds();
        StopAllCoroutines();
        waitingForWaving = false;

        // Both the holder and the model are returned to this transform.
        tempMonkeyHolder.parent = transform;
        monkeyModel.parent = transform;
        base.InterruptState();
    }

    private IEnumerator StartSkating()
    {
        canWave = false;
        
        modelAnimationSequence.AddOnceAnimation("startRide", "OnStartFinished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
            yield return null;

        monkeyModel.parent = tempMonkeyHolder;
        tempMonkeyHolder.parent = pathPoint;

            pathAnimationSequence.AddOnceAnimation("skateslope1", "Onskateslope1Finished");
            pathAnimationSequence.PlaySequence();
        
        modelAnimationSequence.AddLoopingAnimation("rideGroundIdle", 0.2f, 8.0f);
        modelAnimationSequence.PlaySequence();

        while (pathAnimationSequence.isRunning)
            yield return null;

        // Waving becomes possible only once the first segment is done.
        canWave = true;
            pathAnimationSequence.AddOnceAnimation("skateslope2", "Onskateslope2Finished");
            pathAnimationSequence.PlaySequence();

        ChooseTrickType();

        // The random suffix forms the clip name. It is stored so StopPlayingSounds can stop that
        // clip.
        soundTrickName = "monkeyVoiceTrick0" + Mathf2.BetterRandomInt(1, 4);

        SoundManager.PlayWithInspectorVolume(soundTrickName, "MonkeyInMapSounds");

        // The callback name is built from the clip, for example "trick2" gives "Ontrick2Finished".
        modelAnimationSequence.AddOnceAnimation(trickAnimName, "On"+trickAnimName+"Finished");
        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
            yield return null;

        tempMonkeyHolder.parent = pathPoint;

            pathAnimationSequence.AddOnceAnimation("skateslope3", "Onskateslope3Finished");
            pathAnimationSequence.PlaySequence();

        while (pathAnimationSequence.isRunning)
            yield return null;

        tempMonkeyHolder.parent = transform;
        monkeyModel.parent = transform;
        
        StopLookingPanda();
        waitingForWaving = false;
        
        StopAllCoroutines();
        SendStateFinishEvent();
    }

    private void ChooseTrickType()
    {
        // The integer Range excludes its maximum, so this yields 0, 1 or 2. 0 gives trick1, 1
        // gives trick2 and anything else trick3.
        int trickType = UnityEngine.Random.Range(0, 3);
        if(trickType == 0)
        {
            trickAnimName = "trick1";
        }else if(trickType == 1)
        {
            trickAnimName = "trick2";
        }else
        {
            trickAnimName = "trick3";
        }
    }

    public override void PauseAnimations()
    {
        StopPlayingSounds();
        base.PauseAnimations();
    }

    public void StopPlayingSounds()
    {
        // soundTrickName stays null until the first trick plays, so it is checked before stopping.
        if (soundTrickName != null) { SoundManager.Stop(soundTrickName, "MonkeyInMapSounds"); }
        SoundManager.Stop("skateonground", "MonkeyInMapSounds");
        SoundManager.Stop("skateontrail", "MonkeyInMapSounds");
        SoundManager.Stop("skatelanding", "MonkeyInMapSounds");
        SoundManager.Stop("jumpontotrail", "MonkeyInMapSounds");
    }
}
