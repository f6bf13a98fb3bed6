using UnityEngine;
using System.Collections;

/// <summary>
/// State where the animal walks to its sandwich and sits down.
/// </summary>
public class SheepStateGoingEating : SheepAnimalState
{
	private bool canWave = false;
	private bool waitingForWaving = false;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		this.EnterState = TransitionToEatSandwish;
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
	/// Animals the state transition to eat sandwich.
	/// </summary>
	/// <returns>The transition to eat sandwich.</returns>
	private IEnumerator TransitionToEatSandwish()
	{
		// Waving is allowed during the walk and turned off when the sheep is ready to sit.
		this.canWave = true;
		
		this.pathAnimationSequence.AddOnceAnimation(
			"WalkToSandwish",
			"OnWalkToSandwishFinished");
		
		// This state only drives the path sequence, so the walk is set directly on the model
		// animator.
		this.modelAnimator.CrossFade("Walk", 0.2f);
		
		yield return StartCoroutine(PlayAnimationSequence(this.pathAnimationSequence));
		
		SendStateFinishEvent();
	}
	#endregion



	#region Model animations events
	/// <summary>
	/// Called when the animal is ready to sit down.
	/// </summary>
	private void OnReadyToSeat()
	{
		this.canWave = false;

		this.modelAnimator.CrossFade("SitDown", 0.2f);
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
		// The path is frozen by setting the animator speed to zero. StopWaveAtPanda sets it back
		// to 1.
		this.pathAnimator.speed = 0;
		
		this.modelAnimator.CrossFade("WalkWave", 0.2f, 0, 0f);
		
		// The wave ends after 2 seconds. The walking states have no wave-finished event for it to
		// wait on.
		Invoke("StopWaveAtPanda", 2.0f);

		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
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

		// This cancels the pending 2 second stop if the wave was ended early.
		CancelInvoke();

		this.waitingForWaving = false;
	}
	#endregion
}
