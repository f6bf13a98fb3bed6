/*
 * Walks the hippo along the path to the bricks and keeps waving allowed for the whole walk. When
 * the path sequence ends, the state clears hasWaved, stops the waving loop and finishes. A wave
 * pauses the path and both sequences, plays idlewave on layer 1, and StopWaving resumes the walk 2
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class HippoStateGotoBricks : HippoAnimalState {

  protected override void Awake ()
  {
    base.Awake();
    EnterState = GotoBricks;
  }

  IEnumerator GotoBricks ()
  {

    // Waving stays allowed for the whole walk, unlike the ladder legs of the other states.
    canWave = true;
    hippoModelAnimator.CrossFade("walk", 0.1f);
    hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoBricks", "OnHippoPathGotoBricksFinished", 0.1f);
    hippoPathAnimationSequence.PlaySequence();
    while (hippoPathAnimationSequence.isRunning) yield return null;

    hasWaved = false;
    StopWaveAtPanda();
    SendStateFinishEvent();
  }

  protected override void PlayWavingAnimation ()
  {
    base.PlayWavingAnimation();

    hippoPathAnimator.speed = 0f;

    hippoPathAnimationSequence.Pause();
    hippoModelAnimationSequence.Pause();
    // This starts idlewave from its beginning on layer 1 with a 0.05 transition, while the path is
    // frozen at zero speed.
    hippoModelAnimator.CrossFade("idlewave", .05f, 1, 0f);
    Invoke("StopWaving", 2);
  }

  void StopWaving ()
  {
    CancelInvoke("StopWaving");
    // This ends the waving loop, so only one wave happens per entry into this state.
    StopWaveAtPanda();
    hippoPathAnimationSequence.Resume(0.05f);
    hippoModelAnimationSequence.Resume(0.05f);
    hippoPathAnimator.speed = 1f;
    hippoModelAnimator.CrossFade("walk", 0.05f);
  }
}
