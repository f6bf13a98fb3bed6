/*
 * Runs the elephant's rope-skipping workout. The rope's own sequence starts together with the
 * model's for pick-up, a looped skip and put-down, and only the model sequence is awaited at each
 * step. The elephant then walks the SkippingToRest path, and OnSkippingWalkedToRest sets the rest
 * to drinking before sending the state-finish event. The rope sequence is built in Awake and
 * follows the base pause and resume through the rope animator's speed.
 */
using UnityEngine;
using System.Collections;

public class ElephantRopeSkipping : ElephantAnimalState {

  public Animator ropeAnimator;
  AnimationSequence ropeAnimationSequence;

  ElephantRest restState;

  public Transform rope;
  public Transform ropePoint;

  Quaternion ropeOriginRotation;
  Vector3 ropeOriginPos;
  /// <summary>
  /// These hold default values, including a null parent, until Skipping first runs.
  /// </summary>
  Transform ropeOriginParent;

  protected override void Awake ()
  {
    base.Awake();

    InitializeAnimationSequence();
    restState = GetComponent<ElephantRest>();
    EnterState = Skipping;
  }

  void InitializeAnimationSequence ()
  {
    ropeAnimationSequence = ropeAnimator.GetComponent<AnimationSequence>();
    ropeAnimationSequence.Initialize(ropeAnimator);
  }

  override public void InterruptState()
  {
    pathAnimationSequence.Stop();
    pathAnimator.Play("EmptyState");
    modelAnimationSequence.Stop();
    modelAnimator.Play("Empty");

    ropeAnimationSequence.Stop();
    ropeAnimator.Play("Empty");
    DetachRope();

    base.InterruptState();
  }

  IEnumerator Skipping ()
  {
    canWave = false;
    // Must run before the first animation, so DetachRope has the pre-skipping parent and pose.
    ropeOriginParent = rope.parent;
    ropeOriginPos = rope.localPosition;
    ropeOriginRotation = rope.localRotation;

    ropeAnimationSequence.AddOnceAnimation("getRope", "OngetRopeFinished");
    ropeAnimationSequence.PlaySequence();
    modelAnimationSequence.AddOnceAnimation("pickUpRope", "OnpickUpRopeFinished", 0.2f);
    modelAnimationSequence.PlaySequence();
    while (modelAnimationSequence.isRunning) yield return null;

    ropeAnimationSequence.AddLoopingAnimation("skipping", 0f, 4f);
    ropeAnimationSequence.PlaySequence();
    // A false first argument selects the standing sweat particle, and emission stays on for the
    // skipping loop only.
    elephant.sweatController.TriggerSweat(false, true);
    modelAnimationSequence.AddLoopingAnimation("skipping", 0.2f, 4f);
    modelAnimationSequence.PlaySequence();
    while (modelAnimationSequence.isRunning) yield return null;

    // This stops the voice that OnSkipping starts along with the rope sound.
    SoundManager.Stop("elephantVoiceSkipping", "ElephantInMapSounds");

    ropeAnimationSequence.AddOnceAnimation("putRope", "OnputRopeFinished");
    ropeAnimationSequence.PlaySequence();
    elephant.sweatController.TriggerSweat(false, false);
    modelAnimationSequence.AddOnceAnimation("putDownRope", "OnputDownRopeFinished", 0.2f);
    modelAnimationSequence.PlaySequence();
    while (modelAnimationSequence.isRunning) yield return null;

    canWave = true;
    modelAnimationSequence.AddLoopingAnimation("walk", 0.2f);
    modelAnimationSequence.PlaySequence();

    pathAnimationSequence.AddOnceAnimation("SkippingToRest", "OnSkippingToRestFinished", 0.2f);
    pathAnimationSequence.PlaySequence();
    while (pathAnimationSequence.isRunning) yield return null;

    modelAnimationSequence.Stop();
    OnSkippingWalkedToRest();
  }

  void OnSkipping ()
  {
    SoundManager.PlayWithInspectorVolume("skipping", "ElephantInMapSounds");
    SoundManager.PlayWithInspectorVolume("elephantVoiceSkipping", "ElephantInMapSounds");
  }

  void OnSkippingWalkedToRest ()
  {
    StopLookingPanda();
    // Setting drink here means a rest after skipping always runs ElephantRest's drink branch.
    restState.DrinkChosen();
    waitingForWaving = false;
    SendStateFinishEvent();
  }

  void AttachRope ()
  {
    // The rope snaps onto ropePoint with a zero local pose.
    rope.parent = ropePoint;
    rope.localPosition = Vector3.zero;
    rope.localRotation = Quaternion.Euler(Vector3.zero);
  }
  /// <summary>
  /// Restores the parent and pose that Skipping recorded before its first animation.
  /// </summary>
  void DetachRope ()
  {
    rope.parent = ropeOriginParent;
    rope.localRotation = ropeOriginRotation;
    rope.localPosition =  ropeOriginPos;
  }

  public override void PlayAnimations ()
  {
    base.PlayAnimations();
    // The rope animator speed follows the base pause and resume, so the rope freezes with the
    // model.
    ropeAnimator.speed = 1;

  }
  public override void PauseAnimations ()
  {
    base.PauseAnimations();
    ropeAnimator.speed = 0f;
  }
}
