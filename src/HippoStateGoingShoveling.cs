/*
 * Takes the hippo down a ladder and walks it to the shoveling spot, waiting on the path sequence
 * for each leg. Waving is allowed only during the walk. When a wave is triggered,
 * PlayWavingAnimation freezes the path and both sequences, plays idlewave on layer 1, and
 * schedules StopWaving after 2 seconds to resume and cross-fade back to walk.
 */
using UnityEngine;
using System.Collections;

public class HippoStateGoingShoveling : HippoAnimalState {

  protected override void Awake ()
  {
    base.Awake();
    EnterState = GoingShoveling;
  }

  IEnumerator GoingShoveling ()
  {
    canWave = false;
    // The model clip is cross-faded directly, and only the path sequence sets the timing.
    hippoModelAnimator.CrossFade("downladder", 0.2f);
    hippoPathAnimationSequence.AddOnceAnimation("HippoPathDownLadder", "OnHippoPathDownLadderFinished", 0.2f);
    hippoPathAnimationSequence.PlaySequence();
    while (hippoPathAnimationSequence.isRunning) yield return null;

    canWave = true;
    hippoModelAnimator.CrossFade("walk", 0.2f);
    hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoShoveling", "OnHippoPathGotoShovelingFinished", 0.2f);
    hippoPathAnimationSequence.PlaySequence();
    while (hippoPathAnimationSequence.isRunning) yield return null;

    // This stops the waving loop and resets hasWaved so the next state can wave; clearing hasWaved
    // again and stopping the look both repeat work that StopWaveAtPanda already does.
    StopWaveAtPanda();
    hasWaved = false;
    StopLookAtPanda();
    SendStateFinishEvent();
  }

  protected override void PlayWavingAnimation ()
  {
    base.PlayWavingAnimation();

    // Setting the path animator speed to zero holds the hippo in place on its path during the
    // wave.
    hippoPathAnimator.speed = 0f;

    hippoPathAnimationSequence.Pause();
    hippoModelAnimationSequence.Pause();
    // The final 0 starts idlewave from its beginning on layer 1, with a 0.05 transition.
    hippoModelAnimator.CrossFade("idlewave", .05f, 1, 0f);
    // This invoke is found by name in HippoAnimalState.PauseAnimations, which can cancel it and
    // schedule it again.
    Invoke("StopWaving", 2);
  }

  void StopWaving ()
  {
    // Cancelling here drops any duplicate pending call.
    CancelInvoke("StopWaving");
    // This ends WaitingForWaving, so no further wave happens in this state unless WaveAtPanda is
    // called again.
    StopWaveAtPanda();
    hippoPathAnimationSequence.Resume(0.05f);
    hippoModelAnimationSequence.Resume(0.05f);
    hippoPathAnimator.speed = 1f;
    hippoModelAnimator.CrossFade("walk", 0.05f);
  }
}
