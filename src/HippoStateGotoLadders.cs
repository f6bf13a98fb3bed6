/*
 * Walks the hippo to the ladders and climbs up, waiting on the path sequence for each leg. canWave
 * is false in both legs, so WaitingForWaving only keeps the look stopped. The waving override
 * below is therefore not reached from that loop while this coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class HippoStateGotoLadders : HippoAnimalState {

  protected override void Awake ()
  {
    base.Awake();
    EnterState = GotoLadders;
  }

  IEnumerator GotoLadders ()
  {
    // Waving is off for the walk as well as the climb.
    canWave = false;
    hippoModelAnimator.CrossFade("walk", 0.2f);
    hippoPathAnimationSequence.AddOnceAnimation("HippoPathGotoLadders", "OnGotoLadderFinished", 0.2f);
    hippoPathAnimationSequence.PlaySequence();
    while (hippoPathAnimationSequence.isRunning) yield return null;

    canWave = false;
    // The climb uses a 0.1 model blend against the path's 0.2.
    hippoModelAnimator.CrossFade("upladder", 0.1f);
    hippoPathAnimationSequence.AddOnceAnimation("HippoPathUpLadder", "OnUpLadderFinished", 0.2f);
    hippoPathAnimationSequence.PlaySequence();
    while (hippoPathAnimationSequence.isRunning) yield return null;

    // Stops WaitingForWaving and resets, so the next state can wave again.
    StopWaveAtPanda();
    hasWaved = false;
    SendStateFinishEvent();
  }

  protected override void PlayWavingAnimation ()
  {
    base.PlayWavingAnimation();

    hippoPathAnimator.speed = 0f;

    hippoPathAnimationSequence.Pause();
    hippoModelAnimationSequence.Pause();
    // This starts idlewave from its beginning on layer 1 with a 0.05 transition.
    hippoModelAnimator.CrossFade("idlewave", .05f, 1, 0f);
    Invoke("StopWaving", 2);
  }

  void StopWaving ()
  {
    CancelInvoke("StopWaving");
    // This ends the waving loop before the walk resumes.
    StopWaveAtPanda();
    hippoPathAnimationSequence.Resume(0.05f);
    hippoModelAnimationSequence.Resume(0.05f);
    hippoPathAnimator.speed = 1f;
    hippoModelAnimator.CrossFade("walk", 0.05f);
  }
}
