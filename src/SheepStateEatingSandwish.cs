using UnityEngine;
using System.Collections;

/// <summary>
/// State where the animal sits, eats a sandwich and relaxes with sunglasses.
/// </summary>
public class SheepStateEatingSandwish : SheepAnimalState
{
	private bool canWave = false;
	private bool waitingForWaving = false;
	
	/// <summary>
	/// The sheep hand.
	/// </summary>
	public Transform sheepHand = null;
	
	/// <summary>
	/// The sandwich.
	/// </summary>
	public Transform sandwich = null;
	
	/// <summary>
	/// The original parent of the sandwich.
	/// </summary>
	private Transform originalSandwichParent;
	
	/// <summary>
	/// The original position of the sandwich.
	/// </summary>
	private Vector3 originalSandwichPosition;
	
	/// <summary>
	/// The original orientation of the sandwich.
	/// </summary>
	private Quaternion originalSandwichOrientation;

	/// <summary>
	/// The sun glasses.
	/// </summary>
	public Transform sunglasses = null;
	private Animator sunGlassesAnimator;

	private RendererHider sunglassesRendererHider;
	/// <summary>
	/// The sunglasses original parent.
	/// </summary>
	private Transform originalSunglassesParent;
	
	/// <summary>
	/// The original position of the sunglasses.
	/// </summary>
	private Vector3 originalSunglassesPosition;
	
	/// <summary>
	/// The original orientation of the sunglasses.
	/// </summary>
	private Quaternion originalSunglassesOrientation;

	/// <summary>
	/// The sheep head.
	/// </summary>
	public Transform sheepHead = null;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		// The base setup runs first; the state fields it initializes are used by everything below.
		base.Awake();
		
		this.EnterState = EatingSandwish;

		// The sandwich pose is recorded in world space, so it is restored with position and
		// rotation rather than local values.
		RecordSandwichOriginalPosition();
		
		this.sunglassesRendererHider = this.sunglasses.GetComponent<RendererHider>();
		// The sunglasses stay hidden until the wearing animation event shows them.
		this.sunglassesRendererHider.HideRenderers();
		
		this.sunGlassesAnimator = this.sunglasses.GetComponentInChildren<Animator>();
		
		// The sunglasses pose is recorded in local space relative to their original parent, so it
		// must be restored after reparenting back to that parent.
		RecordSunglassesOriginalPosition();
	}
	
	/// <summary>
	/// Interrupts the state.
	/// </summary>
	public override void InterruptState()
	{
		// Both props snap back without tweening so an interrupted state leaves no prop parented to
		// the hand or head.
		ResetSunglassesOriginalPosition();
		ResetSandwichOriginalPositionDirectly();
		
		base.InterruptState();
	}
	
	
	
	#region States
	
	/// <summary>
	/// Animals the state eating sandwish.
	/// </summary>
	/// <returns>The eating sandwish.</returns>
	private IEnumerator EatingSandwish()
	{
		// Waving is blocked while the sandwich is picked up; it is allowed only during the eating
		// loop.
		this.canWave = false;
		
		this.modelAnimationSequence.AddOnceAnimation(
			"PickUpSandwich",
			"OnPickUpSandwichFinished");
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));

		this.canWave = true;
		
		// The eating loop lasts a random 3 to 6 seconds.
		float randomDuration = Random.Range(
			3.0f,
			6.0f);
		
		this.modelAnimationSequence.AddLoopingAnimation(
			"EatSandwich", 
			0.2f,
			randomDuration);
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));

		// Waving is blocked again before the sit, relax and glasses animations, which are not
		// interrupted by a wave.
		this.canWave = false;

		this.modelAnimationSequence.AddOnceAnimation(
			"EatToSitIdle",
			"OnEatToSitIdleFinished");
		
		this.modelAnimationSequence.AddOnceAnimation(
			"Relax",
			"OnRelaxFinished",
			0f);
		
		this.modelAnimationSequence.AddOnceAnimation(
			"WearingGlasses",
			"OnWearingGlassesFinished",
			0f);
		
		// The sitting idle with glasses lasts a random 6 to 12 seconds.
		randomDuration = Random.Range(
			6.0f,
			12.0f);
		
		this.modelAnimationSequence.AddLoopingAnimation(
			"SitIdle", 0.2f,
			randomDuration);
		
		this.modelAnimationSequence.AddOnceAnimation(
			"TakeOffGlasses",
			"OnTakeOffGlassesFinished");

		this.pathAnimator.CrossFade(
			"SetEatingPosition",
			0.2f);

		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));
		
		// This ends any wave in progress and stops the wave polling coroutine before the state
		// reports it has finished.
		StopWaveAtPanda();
		
		SendStateFinishEvent();
	}
	#endregion
	
	
	
	#region Model animations events
	/// <summary>
	/// Called on sandwich picked up.
	/// </summary>
	private void OnSandwichPickedUp()
	{
		// The sandwich is reparented first, so the tween below moves it to the hand's origin in
		// the hand's local space.
		this.sandwich.parent = this.sheepHand;
		
		LeanTween.moveLocal(this.sandwich.gameObject, Vector3.zero, 0.5f);
		LeanTween.rotateLocal(this.sandwich.gameObject, Vector3.zero, 0.5f, new Hashtable());
	}

	/// <summary>
	/// Called when sandwich put back.
	/// </summary>
	private void OnSandwichPutBack()
	{
		ResetSandwichOriginalPosition();
	}
	
	/// <summary>
	/// Called when wearing glasses.
	/// </summary>
	private void OnWearingGlasses()
	{
		this.sunglassesRendererHider.ShowRenderers();
		// A zero-length crossfade makes the glasses animation start at once, in step with the
		// sheep's animation event.
		this.sunGlassesAnimator.CrossFade("wearing sunglass", 0f);
	}
	
	/// <summary>
	/// Called when the glasses are on the face.
	/// </summary>
	private void OnGlassesOnFace()
	{
		// From here on the glasses follow the head until OnGlassesOff puts them back.
		this.sunglasses.parent = this.sheepHead;
	}

	/// <summary>
	/// Called when taking off sunglasses.
	/// </summary>
	private void OnTakingOffSunglasses()
	{
		this.sunGlassesAnimator.CrossFade("Take off sunglass", 0f);
	}
	
	/// <summary>
	/// Called when glasses off.
	/// </summary>
	private void OnGlassesOff()
	{
		this.sunglassesRendererHider.HideRenderers();
		ResetSunglassesOriginalPosition();
	}
	#endregion
	
	
	
	#region Wave
	/// <summary>
	/// Wave at panda.
	/// </summary>
	public override void WaveAtPanda()
	{
		// The string form is needed so that StopCoroutine with the same name can stop it.
		StartCoroutine("WaveAtPandaCoroutine");
	}

	/// <summary>
	/// Waves at panda coroutine.
	/// </summary>
	/// <returns>The at panda coroutine.</returns>
	private IEnumerator WaveAtPandaCoroutine()
	{
		// This polls every frame for as long as the state runs. It starts looking at the panda
		// when waving becomes allowed and cancels when it is no longer allowed.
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
		// The wave waits until the head actually faces the panda.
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
		// Both sequences are paused so the sitting wave can play. StopWaveAtPanda resumes them.
		this.lookObjectBody.MaintainOrientation();
		this.modelAnimationSequence.Pause();
		this.pathAnimationSequence.Pause();
		
		this.modelAnimator.CrossFade("SitWave", 0.2f, 0, 0f);
		
		// This tells the sheep's state machine that a wave happened.
		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}
	
	/// <summary>
	/// Called on the wave finished.
	/// </summary>
	private void OnSitWaveFinished()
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
		this.pathAnimationSequence.Resume();
		
		// Both coroutines are stopped, so the sheep waves at most once per WaveAtPanda call.
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		
		this.waitingForWaving = false;
	}
	#endregion
	
	
	
	#region Sandwich manage
	/// <summary>
	/// Records the sandwich original position.
	/// </summary>
	private void RecordSandwichOriginalPosition()
	{
		this.originalSandwichParent = this.sandwich.parent;
		this.originalSandwichPosition = this.sandwich.position;
		this.originalSandwichOrientation = this.sandwich.rotation;
	}
	
	/// <summary>
	/// Resets the sandwich original position.
	/// </summary>
	private void ResetSandwichOriginalPosition()
	{
		// The parent is restored before the world-space tween so the sandwich ends up under its
		// original parent.
		this.sandwich.parent = this.originalSandwichParent;
		
		LeanTween.move(this.sandwich.gameObject, this.originalSandwichPosition, 0.5f);
		LeanTween.rotate(this.sandwich.gameObject, this.originalSandwichOrientation.eulerAngles, 0.5f, new Hashtable());
	}
	
	/// <summary>
	/// Resets the sandwich original position directly.
	/// </summary>
	private void ResetSandwichOriginalPositionDirectly()
	{
		this.sandwich.parent = this.originalSandwichParent;
		this.sandwich.position = this.originalSandwichPosition;
		this.sandwich.rotation = this.originalSandwichOrientation;
	}
	#endregion
	
	
	
	#region Sunglasses manage
	/// <summary>
	/// Records the sunglasses original position.
	/// </summary>
	private void RecordSunglassesOriginalPosition()
	{
		this.originalSunglassesParent = this.sunglasses.parent;
		this.originalSunglassesPosition = this.sunglasses.localPosition;
		this.originalSunglassesOrientation = this.sunglasses.localRotation;
	}

	/// <summary>
	/// Resets the sunglasses original position.
	/// </summary>
	private void ResetSunglassesOriginalPosition()
	{
		this.sunglasses.parent = this.originalSunglassesParent;
		this.sunglasses.localPosition = this.originalSunglassesPosition;
		this.sunglasses.localRotation = this.originalSunglassesOrientation;
	}
	#endregion
}
