/*
 * Cat chases the first mouse to the left. It jumps angrily, starts the mouse's escape after 0.4 s,
 * runs the path with a hit midway, hits the mouse, catches its breath, then runs back. Each phase
 * waits for its sequence and then for any pause. Waving is allowed only on the return leg, and a
 * wave freezes both the path and the model for 2 s.
 */
using System.Collections;
using UnityEngine;

public class CatChaseLeftState : CatAnimalState
{
	/// <summary>
	/// Seconds of the looping catch-breath clip after the hit.
	/// </summary>
	public float catchBreathTime;
	protected override void Awake()
	{
		base.Awake();
		EnterState = ChaseMouse;
	}
	private IEnumerator ChaseMouse()
	{
		Debug.Log("chase left");
		canWave = false;
		catModelAnimationSequence.AddOnceAnimation("angryjumpleft", "OnAngryJumpLeftFinished", 0.2f, 0f, 0);
		// The yell comes 0.6 s into the jump.
		Invoke("PlayAngryCatSound", 0.6f);
		catModelAnimationSequence.PlaySequence();
		// Cancels any pending escape before scheduling one, so only a single escape starts.
		CancelInvoke("MouseEscape");
		Invoke("MouseEscape", 0.4f);
		while (catModelAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		// The model runs 0.8 s, hits, then runs; the wait below tracks the path sequence, not the
		// model.
		catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 0.8f);
		catModelAnimationSequence.AddOnceAnimation("runhit", "OnRunHitFinished", 0.2f, 0f, 0);
		catModelAnimationSequence.AddLoopingAnimation("run", 0.2f, 10f);
		catPathAnimationSequence.AddOnceAnimation("CatChaseMouse1", "OnCatChaseMouse1Finished", 0.2f, 0f, 0);
		catPathAnimationSequence.PlaySequence();
		catModelAnimationSequence.PlaySequence();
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
		// A blend of 0 switches to the run at once on the way back. The animator plays it, not the
		// sequence, so the sequence stays idle and the cat can wave.
		catModelAnimator.CrossFade("run", 0f);
		catPathAnimationSequence.AddOnceAnimation("CatChaseLeftReturn", "OnCatChaseLeftReturnFinished", 0.2f, 0f, 0);
		catPathAnimationSequence.PlaySequence();
		catModelAnimationSequence.PlaySequence();
		while (catPathAnimationSequence.isRunning)
		{
			yield return null;
		}
		yield return StartCoroutine(CheckForPause());
		// Ends the look loop and clears the wave so that the next entry starts fresh.
		StopWaveAtPanda();
		hasWaved = false;
		SendStateFinishEvent();
	}
	private void MouseEscape()
	{
		StartCoroutine(mouse1.PlayMouse1Escape());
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
			// Plays the wave on layer 1 from its start, with a 0.05 blend.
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
		// The mice pause and resume along with the cat.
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
