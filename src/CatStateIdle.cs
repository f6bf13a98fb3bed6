/*
 * Cat idles for a random 4 to 8 s with waving allowed, then sends the first mouse running to the
 * table. The state ends only when that mouse raises its eating-cake event, not when the coroutine
 * returns.
 */
using System.Collections;
using UnityEngine;

public class CatStateIdle : CatAnimalState
{
	private bool isWaving;
	private Vector3 startPosition;
	private Quaternion startRotation;
	protected override void Awake()
	{
		base.Awake();
		// The subscription is made once in Awake and kept for all later entries.
		mouse1.OnMouse1EatingCake += OnMouse1EatingCake;
		EnterState = PlayIdle;
	}
	private IEnumerator PlayIdle()
	{
		canWave = true;
		// Float Range includes both ends, so the idle lasts between 4 and 8 s.
		float randomDuration = Random.Range(4f, 8f);
		catModelAnimationSequence.AddLoopingAnimation("standile", 0.2f, randomDuration);
		catModelAnimationSequence.PlaySequence();
		while (catModelAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		canWave = false;
		PlayMouse1ComeOut();
		// Keeps the idle pose on the animator while the state waits for the mouse event.
		catModelAnimator.CrossFade("standile", 0.2f);
		yield return null;
	}
	private void PlayMouse1ComeOut()
	{
		StartCoroutine(mouse1.PlayMouse1RunTable());
	}
	private void OnMouse1EatingCake()
	{
		EndState();
	}
	private void EndState()
	{
		StopWaveAtPanda();
		hasWaved = false;
		SendStateFinishEvent();
	}
	public override void InterruptState()
	{
		base.InterruptState();
	}
	/// <summary>
	/// Unlike the chase states, the wave here plays whatever the model sequence is doing.
	/// </summary>
	protected override void PlayWavingAnimation()
	{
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
