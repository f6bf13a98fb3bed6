/*
 * Cat idles for a random 4 to 8 s with waving allowed, then starts the second mouse coming out.
 * The state finishes when that mouse raises its came-out event, which also ends the look loop and
 * clears the wave.
 */
using System.Collections;
using UnityEngine;

public class CatStateIdleLeft : CatAnimalState
{
	private Vector3 startPosition;
	private Quaternion startRotation;
	private void Awake()
	{
		base.Awake();
		EnterState = PlayIdle;
		// Subscribed once in Awake, so each later entry reuses the same handler.
		mouse2.OnMouse2CameOut += OnMouse2CameOut;
	}
	private IEnumerator PlayIdle()
	{
		canWave = true;
		float randomDuration = Random.Range(4f, 8f);
		catModelAnimationSequence.AddLoopingAnimation("standile", 0.2f, randomDuration);
		catModelAnimationSequence.PlaySequence();
		while (catModelAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		// Waving closes before the mouse appears.
		canWave = false;
		PlayMouse2ComeOut();
		catModelAnimator.CrossFade("standile", 0.2f);
		yield return null;
	}
	private void PlayMouse2ComeOut()
	{
		StartCoroutine(mouse2.PlayMouse2ComeOut());
	}
	private void OnMouse2CameOut()
	{
		StopWaveAtPanda();
		hasWaved = false;
		SendStateFinishEvent();
	}
	public override void InterruptState()
	{
		base.InterruptState();
	}
	protected override void PlayWavingAnimation()
	{
		// The wave freezes the path and the model for 2 s regardless of the model sequence's
		// state.
		base.PlayWavingAnimation();
		catPathAnimator.speed = 0f;
		catPathAnimationSequence.Pause();
		catModelAnimationSequence.Pause();
		catModelAnimator.CrossFade("wave", 0.05f, 1, 0f);
		Invoke("StopWaving", 2f);
	}
	private void StopWaving()
	{
		CancelInvoke("StopWaving");
		StopWaveAtPanda();
		catPathAnimationSequence.Resume(0.05f);
		catModelAnimationSequence.Resume(0.05f);
		catPathAnimator.speed = 1f;
		// Returns to the idle pose after the wave.
		catModelAnimator.CrossFade("standile", 0.1f);
	}
	public override void PauseAnimations()
	{
		base.PauseAnimations();
		if (mouse1 != null)
		{
			mouse1.PauseAnimations();
		}
		if (mouse2 != null)
		{
			mouse2.PauseAnimations();
		}
	}
	public override void PlayAnimations()
	{
		base.PlayAnimations();
		if (mouse1 != null)
		{
			mouse1.PlayAnimations();
		}
		if (mouse2 != null)
		{
			mouse2.PlayAnimations();
		}
	}
}
