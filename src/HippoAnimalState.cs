/*
 * Base for hippo states. Awake copies the model and path animators and the head and body look
 * objects from the Hippo component, then gives each animator an AnimationSequence. Waving runs
 * through WaitingForWaving, started by WaveAtPanda: each frame it looks at the panda while canWave
 * is true and calls PlayWavingAnimation once the head is watching and hasWaved is still false.
 * StopWaveAtPanda ends the loop and clears hasWaved. Pausing freezes both sequences and animators
 * and holds over a pending StopWaving invoke until playback resumes.
 */
using UnityEngine;
using System.Collections;

public class HippoAnimalState : AnimalState {

  protected Animator hippoModelAnimator;
  protected Animator hippoPathAnimator;

  protected AnimationSequence hippoPathAnimationSequence;
  protected AnimationSequence hippoModelAnimationSequence;

  protected LookObject headLookObject, bodyLookObject;

  /// <summary>
  /// This guard limits the Hippo lookup and sequence setup to one run per component.
  /// </summary>
  protected bool initialized = false;

  protected bool canWave = false;
  protected bool hasWaved = false;
  /// <summary>
  /// This is set only when a pause cancels a pending StopWaving, so PlayAnimations knows to
  /// schedule it again.
  /// </summary>
  bool isInvokingStopWaving = false;

  protected string waveAnimation = string.Empty;
  protected string waveReturnAnimation = string.Empty;

  protected override void Awake ()
  {
    base.Awake();

    if (!initialized) {

      Hippo hippo = GetComponent<Hippo>();
      hippoModelAnimator = hippo.hippoModelAnimator;
      hippoPathAnimator = hippo.hippoPathAnimator;
      headLookObject = hippo.headLookObject;
      bodyLookObject = hippo.bodyLookObject;

      InitializeAnimationSequence(hippoModelAnimator, out hippoModelAnimationSequence);
      InitializeAnimationSequence(hippoPathAnimator, out hippoPathAnimationSequence);

      initialized = true;
    }
  }

  void InitializeAnimationSequence (Animator anAnimator, out AnimationSequence anAnimationSequence)
  {
    // An existing sequence on the animator's object is reused; otherwise a new one is added to
    // this state's own object.
    anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
    if (anAnimationSequence == null) anAnimationSequence = gameObject.AddComponent<AnimationSequence>();
    anAnimationSequence.Initialize(anAnimator);
  }

  override public void InterruptState()
  {
    hippoModelAnimationSequence.Stop();
    hippoPathAnimationSequence.Stop();
    hippoPathAnimator.Play("EmptyState");
    hippoModelAnimator.Play("EmptyState");

    base.InterruptState();
  }

  override public void PauseAnimations ()
  {
    hippoModelAnimationSequence.Pause();
    hippoPathAnimationSequence.Pause();
    hippoModelAnimator.speed = 0f;
    hippoPathAnimator.speed = 0f;
    // A wave's pending end would restart the animators during the pause, so it waits for the
    // resume.
    if (IsInvoking("StopWaving")) {
      CancelInvoke("StopWaving");
      isInvokingStopWaving = true;
    }
  }

  override public void PlayAnimations ()
  {
    hippoModelAnimationSequence.Resume(0.05f);
    hippoPathAnimationSequence.Resume(0.05f);
    hippoModelAnimator.speed = 1f;
    hippoPathAnimator.speed = 1f;
    if (isInvokingStopWaving) {
      isInvokingStopWaving = false;
      // The wave gets a full 2 seconds again, not the time that was left; for example, a pause 1.5
      // seconds into a wave makes it last 3.5 seconds of play in total.
      Invoke("StopWaving", 2);
    }
  }

  override public void WaveAtPanda ()
  {
    // Once a wave has happened, further calls do nothing until StopWaveAtPanda clears hasWaved.
    if (!hasWaved) {
            StartLookAtPanda();
            StartCoroutine("WaitingForWaving");
    }
  }

  override public void StopWaveAtPanda ()
  {
    hasWaved = false;
    StopLookAtPanda();
    // Stopping by name works because the coroutine was started with the same string name.
    StopCoroutine("WaitingForWaving");
  }

  IEnumerator WaitingForWaving ()
  {
    while (true) {

      if (canWave) {
        StartLookAtPanda();
        // The hippo waves only after the head has turned onto the panda, and only once for each
        // time hasWaved is cleared.
        if (headLookObject.isWatchingTarget && hasWaved == false) PlayWavingAnimation();
      } else {
        StopLookAtPanda();
      }

      yield return null;
    }
  }

  protected virtual void PlayWavingAnimation ()
  {
    hasWaved = true;
    SoundManager.PlayWithInspectorVolume("hippoVoiceHello", "HippoInMapSounds");
    // This reports the wave to the hippo's own state machine, looked up by animal type.
    AnimalMapScenes.GetAnimalFromType(AnimalType.Hippo).animalStateMachine.HasWaved();
  }
  protected virtual void StartLookAtPanda ()
  {
    // Either look object may be unassigned, so each one is checked separately.
    if (headLookObject != null) 
      headLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
    if (bodyLookObject != null)
      bodyLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
  }
  protected virtual void StopLookAtPanda ()
  {
    if (headLookObject != null) 
      headLookObject.StopLookingAtTarget();
    if (bodyLookObject != null)
      bodyLookObject.StopLookingAtTarget();
  }
}
