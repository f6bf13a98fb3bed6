/*
 * Plays the elephant's dumbbell-lifting routine as the coroutine Lift, which Awake assigns to
 * EnterState. The routine runs pick-up, lying down, a looped lift, getting up and putting down in
 * order, and it waits after each step until the model sequence stops running. Both bells' parents
 * and local poses are saved before the first animation, so InterruptState can put them back
 * through DetachBell. When the workout ends, the routine randomly picks a wipe-face or drink path,
 * tells ElephantRest which rest to play, walks that path and then sends the state-finish event.
 */
using UnityEngine;
using System.Collections;

public class ElephantLifting : ElephantAnimalState {

  public Transform bell1, bell2, bellPos1, bellPos2;
  public Transform hand1, hand2;
    public Shadow shadow;

  /// <summary>
  /// SaveTrans fills these at the start of Lift and DetachBell reads them back. Until Lift first
  /// runs, they hold default values, including a null parent.
  /// </summary>
  Vector3 bell1OriginPos, bell2OriginPos;
  Quaternion bell1OriginRotation, bell2OriginRotation;
  Transform bell1OriginParent, bell2OriginParent;

  /// <summary>
  /// ChooseDrinkOrWipe writes the chosen rest type into this component, so ElephantRest.Rest plays
  /// the branch that matches the path walked.
  /// </summary>
  ElephantRest restState;

  protected override void Awake ()
  {
    base.Awake();

    restState = GetComponent<ElephantRest>();
    EnterState = Lift;
  }

  override public void InterruptState()
  {
    // Both sequences are stopped and both animators are forced to empty states before the bells
    // are detached, so no running clip moves them again after they are restored.
    pathAnimationSequence.Stop();
    pathAnimator.Play("EmptyState");
    modelAnimationSequence.Stop();
    modelAnimator.Play("Empty");

    DetachBell();

    base.InterruptState();
  }

  IEnumerator Lift ()
  {

    canWave = false;
    lookObjectHead.GetComponent<LookObject>().enabled = false;

        // This must come before pickUpDumbbell so the saved pose is the bells' resting pose, not a
        // pose in the hand.
        SaveTrans();
        shadow.Dissappear();
        modelAnimationSequence.AddOnceAnimation("pickUpDumbbell", "OnpickUpDumbbellFinished");
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning) yield return null;

    // A true first argument selects the lying-down sweat particle, and the second argument turns
    // its emission on; the call before getup turns it off again.
    elephant.sweatController.TriggerSweat(true, true);
        modelAnimationSequence.AddOnceAnimation("laydown", "OnlaydownFinished");
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning) yield return null;

        SoundManager.PlayWithInspectorVolume("elephantVoiceLifting", "ElephantInMapSounds");
        modelAnimationSequence.AddLoopingAnimation("liftings", 0f, 4f);
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning) yield return null;

    elephant.sweatController.TriggerSweat(true, false);
        modelAnimationSequence.AddOnceAnimation("getup", "OngetupFinished");
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning) yield return null;

        shadow.Appear();
        modelAnimationSequence.AddOnceAnimation("putDownDumbbell", "OnputDownDumbbellFinished", 0.2f);
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning) yield return null;

    canWave = true;
    lookObjectHead.GetComponent<LookObject>().enabled = true;
        // The walk loop starts without a wait, so the legs keep moving while the path sequence
        // carries the body; the loop is stopped only after the path finishes.
        modelAnimationSequence.AddLoopingAnimation("walk", 0.2f);
        modelAnimationSequence.PlaySequence();

        string chosenAnimName = ChooseDrinkOrWipe();
        pathAnimationSequence.AddOnceAnimation(chosenAnimName, "On" + chosenAnimName + "Finished", 0.2f);
        pathAnimationSequence.PlaySequence();
        while (pathAnimationSequence.isRunning) yield return null;

        modelAnimationSequence.Stop();
    OnWalkedToRest();
  }

  string ChooseDrinkOrWipe ()
  {
    string chosenAnim = "LiftToRest";
    // The integer Random.Range excludes its upper bound, so it returns 0 or 1 with even odds; 0
    // picks the wipe-face path and 1 picks the drink path.
    if (Random.Range(0, 2) == 0) {
      chosenAnim = "LiftToWipeFace";
      restState.WipeFaceChosen();
    } else {
      chosenAnim = "LiftToRest";
      restState.DrinkChosen();
    }

    return chosenAnim;
  }

  void AttachBellToHand()
  {
    // Each bell moves under its hand with a zero local pose, so it sits exactly on the hand's
    // pivot.
    bell1.parent = hand1;
    bell2.parent = hand2;

    bell1.localPosition = Vector3.zero;
    bell2.localPosition = Vector3.zero;
    bell1.localRotation = Quaternion.Euler(Vector3.zero);
    bell2.localRotation = Quaternion.Euler(Vector3.zero);
  }

  void SaveTrans()
  {
    bell1OriginPos = bell1.localPosition;
    bell1OriginRotation = bell1.localRotation;
    bell2OriginPos = bell2.localPosition;
    bell2OriginRotation = bell2.localRotation;
    bell1OriginParent = bell1.parent;
    bell2OriginParent = bell2.parent;
  }

  void DetachBell()
  {
    // Each parent is restored before its local values because local position and rotation are read
    // in the parent's space.
    bell1.parent = bell1OriginParent;
    bell1.localPosition = bell1OriginPos;
    bell1.localRotation = bell1OriginRotation;
    bell2.parent =bell2OriginParent;
    bell2.localPosition = bell2OriginPos;
    bell2.localRotation = bell2OriginRotation;
  }

  void OnWalkedToRest ()
  {
    StopWaveAtPanda();
    // The waving coroutine is stopped before the finish event is sent.
    SendStateFinishEvent();
  }
}
