using UnityEngine;
using System.Collections;

/// <summary>
/// State where the animal walks to its painting and looks at it.
/// </summary>
public class SheepStateGoingPainting : SheepAnimalState
{
	private bool canWave = false;
	private bool waitingForWaving = false;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		this.EnterState = TransitionToPainting;
	}
	
	/// <summary>
	/// Interrupts the state.
	/// </summary>
	public override void InterruptState()
	{
		base.InterruptState();
	}



	#region States
	/// <summary>
	/// Animals the state transition to painting.
	/// </summary>
	/// <returns>The transition to painting.</returns>
	private IEnumerator TransitionToPainting()
	{
		this.canWave = false;
		
		// Only this assignment has effect; waving is allowed for the whole walk.
		this.canWave = true;
		
		this.pathAnimationSequence.AddOnceAnimation(
			"WalkToPainting",
			"OnWalkToPaintingFinished");
		
		// The walk loops without end and is stopped explicitly once the path sequence finishes.
		this.modelAnimationSequence.AddLoopingAnimation(
			"Walk",
			0.2f,
			Mathf.Infinity);
		
		this.modelAnimationSequence.PlaySequence();
		
		yield return StartCoroutine(PlayAnimationSequence(this.pathAnimationSequence));
		
		this.canWave = false;
		
		// The looping walk has to be stopped before LookAtPainting is queued, or the sequence
		// would never reach it.
		this.modelAnimationSequence.Stop();
		
		this.modelAnimationSequence.AddOnceAnimation(
			"LookAtPainting",
			"OnLookAtPaintingFinished");
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));

		StopWaveAtPanda();

		SendStateFinishEvent();
	}
	#endregion



	#region Wave
	/// <summary>
	/// Wave at panda.
	/// </summary>
	public override void WaveAtPanda()
	{
		StartCoroutine("WaveAtPandaCoroutine");
	}
	
	/// <summary>
	/// Waves at panda coroutine.
	/// </summary>
	/// <returns>The at panda coroutine.</returns>
	private IEnumerator WaveAtPandaCoroutine()
	{
		while(true)
		{
			if(this.canWave && this.waitingForWaving == false)
			{
				this.waitingForWaving = true;

				StartLookingPanda();

				StartCoroutine("WaitingForWavingCoroutine");
			}
			else if(this.canWave == false && this.waitingForWaving)
			{
				this.waitingForWaving = false;

				StopLookingPanda();

				StopCoroutine("WaitingForWavingCoroutine");
			}

			yield return null;
		}
	}
	
	/// <summary>
	/// Waitings for waving coroutine.
	/// </summary>
	/// <returns>The for waving coroutine.</returns>
	private IEnumerator WaitingForWavingCoroutine()
	{
		while(this.lookObjectHead.isWatchingTarget == false)
		{
			yield return null;
		}

		Wave();
	}

	/// <summary>
	/// Wave this instance.
	/// </summary>
	private void Wave()
	{
		this.lookObjectBody.MaintainOrientation();
		this.modelAnimationSequence.Pause();
		this.pathAnimator.speed = 0;
		
		this.modelAnimator.CrossFade("WalkWave", 0.2f, 0, 0f);
		
		// The 2 second timer and OnWalkWaveFinished both call StopWaveAtPanda. Whichever runs
		// first cancels the other through CancelInvoke.
		Invoke("StopWaveAtPanda", 2.0f);

		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}

	/// <summary>
	/// Called on wave finished.
	/// </summary>
	private void OnWalkWaveFinished()
	{
		StopWaveAtPanda();
	}

	/// <summary>
	/// Stop wave at panda.
	/// </summary>
	public override void StopWaveAtPanda()
	{
		StopLookingPanda();
		
		this.modelAnimationSequence.Resume();
		this.pathAnimator.speed = 1.0f;

		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");

		CancelInvoke();

		this.waitingForWaving = false;
	}
	#endregion
}
