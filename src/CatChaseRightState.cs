/*
 * Cat chases the second mouse to the right. The flow mirrors the left chase, but the mouse escape
 * starts together with the jump, the run segments are 0.35 s and 5 s, and the return crossfades
 * into the run over 0.2. Waving is allowed only after the catch-breath phase, and each phase waits
 * for its sequence and then for any pause.
 */
using System.Collections;
using UnityEngine;

public class CatChaseRightState : CatAnimalState
{
	public float catchBreathTime;
	private void Awake()
	{
		base.Awake();
		EnterState = ChaseMouse;
	}
	private IEnumerator ChaseMouse()
	{
		Debug.Log("chase right");
		canWave = false;
		catModelAnimationSequence.AddOnceAnimation("angryjumpright", "OnAngryJumpRightFinished", 0.2f, 0f, 0);
		Invoke("PlayAngryCatSound", 0.6f);
		catModelAnimationSequence.PlaySequence();
		// Called directly, so the mouse starts escaping together with the jump.
		MouseEscape();
		while (catModelAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 0.35f);
		catModelAnimationSequence.AddOnceAnimation("runhit", "OnRunHitFinished", 0.2f, 0f, 0);
		catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 5f);
		catPathAnimationSequence.AddOnceAnimation("CatChaseMouse2", "OnCatChaseMouse2Finished", 0.2f, 0f, 0);
		catModelAnimationSequence.PlaySequence();
		catPathAnimationSequence.PlaySequence();
		// The wait tracks the path sequence, so the looping run ends when the path does.
		while (catPathAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		// Stop drops any run still queued before the hit is added.
		catModelAnimationSequence.Stop();
		catModelAnimationSequence.AddOnceAnimation("hitmouse", "OnHitMouseFinished", 0.1f, 0f, 0);
		catModelAnimationSequence.AddLoopingAnimation("catchbreath", 0.2f, catchBreathTime);
		catModelAnimationSequence.PlaySequence();
		while (catModelAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		canWave = true;
		// The run is played on the animator directly, so the model sequence stays idle and the
		// wave check below can pass.
		catModelAnimator.CrossFade("run", 0.2f);
		catPathAnimationSequence.AddOnceAnimation("CatChaseMouse2Return", "OnCatChaseMouse2ReturnFinished", 0.2f, 0f, 0);
		catPathAnimationSequence.PlaySequence();
		catModelAnimationSequence.PlaySequence();
		while (catPathAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		StopWaveAtPanda();
		hasWaved = false;
		SendStateFinishEvent();
	}
	private void MouseEscape()
	{
		StartCoroutine(mouse2.PlayMouse2Escape());
	}
	public override void InterruptState()
	{
		base.InterruptState();
	}
	protected override void PlayWavingAnimation()
	{
		base.PlayWavingAnimation();
		// A wave is only shown while the model sequence is idle; otherwise StopWaving ends it at
		// once.
		if (!catModelAnimationSequence.isRunning)
		{
			catPathAnimator.speed = 0f;
			catPathAnimationSequence.Pause();
			catModelAnimationSequence.Pause();
			catModelAnimator.CrossFade("wave", 0.05f, 1, 0f);
			Invoke("StopWaving", 2f);
		}
		else
		{
			StopWaving();
		}
	}
	private void StopWaving()
	{
		// Cancelling first means a direct call leaves no timed call pending.
		CancelInvoke("StopWaving");
		StopWaveAtPanda();
		catPathAnimationSequence.Resume(0.05f);
		catModelAnimationSequence.Resume(0.05f);
		catPathAnimator.speed = 1f;
		catModelAnimator.CrossFade("run", 0.1f);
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
	private void PlayCatBroomHitSound()
	{
		SoundManager.PlayWithInspectorVolume("catHittingBroom", "CatInMapSounds", false, 0f, 1f);
	}
	private void PlayAngryCatSound()
	{
		SoundManager.PlayWithInspectorVolume("catYell", "CatInMapSounds", false, 0f, 1f);
	}
}
