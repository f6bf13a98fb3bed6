using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// State where the animal paints at its easel.
/// </summary>
public class SheepStatePainting : SheepAnimalState
{
	private bool canWave = false;
	private bool waitingForWaving = false;
	
	/// <summary>
	/// The brush.
	/// </summary>
	public Transform brush = null;
	
	/// <summary>
	/// The sheep hand.
	/// </summary>
	public Transform sheepHand = null;
	
	/// <summary>
	/// The brush original parent.
	/// </summary>
	private Transform brushOriginalParent;
	
	/// <summary>
	/// The original brush position.
	/// </summary>
	private Vector3 originalBrushPosition;
	
	/// <summary>
	/// The original brush orientation.
	/// </summary>
	private Quaternion originalBrushOrientation;

	/// <summary>
	/// The random pool of animation.
	/// </summary>
	private RandomList<int> randomPool;

	/// <summary>
	/// The brush attached state.
	/// </summary>
	private bool brushAttached = false;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="SheepStatePainting"/> class.
	/// </summary>
	public SheepStatePainting()
	{
		// Six 0s and six 1s give both choices equal weight in the pool used for the random
		// animation picks.
		List<int> animationChoices = new List<int>()
		{
			0,
			1,
			0,
			1,
			0,
			1,
			0,
			1,
			0,
			1,
			0,
			1
		};
		
		this.randomPool = new RandomList<int>(animationChoices);
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		this.EnterState = PlayPainting;

		RecordBrushOriginalPosition();
		// The brush starts in its recorded pose, free of the hand, matching brushAttached being
		// false.
		DetachPencilFromHand();
	}
	
	/// <summary>
	/// Interrupts the state.
	/// </summary>
	public override void InterruptState()
	{
		ResetBrushOriginalPositionWithoutAnimation();

		// Resetting the flag keeps the next PickUpBrush event, which toggles attach and detach, in
		// step with the brush.
		this.brushAttached = false;

		base.InterruptState();
	}
	
	
	
	#region States
	/// <summary>
	/// Plays the painting sequence.
	/// </summary>
	/// <returns>The painting coroutine.</returns>
	private IEnumerator PlayPainting()
	{
		this.canWave = false;
		
		// The first PickUpBrush attaches the brush and the final one detaches it, since
		// OnBrushPickedUp toggles.
		this.modelAnimationSequence.AddOnceAnimation(
			"PickUpBrush",
			"OnPickUpBrushFinished",
			0.1f);
		this.pathAnimationSequence.AddOnceAnimation(
			"RotateToPaint",
			"OnRotateToPaintDone",
			0.1f);
		this.modelAnimationSequence.AddOnceAnimation(
			"GetPaint",
			"OnGetPaintFinished");
		// The path sequence runs on its own. Only the model sequence is awaited.
		this.pathAnimationSequence.PlaySequence();
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));
		
		this.canWave = true;
		
		float timeElaspsed = 0.0f;
		// This uses real time, so it ignores timescale and pauses.
		float startTime = Time.realtimeSinceStartup;
		while (timeElaspsed < 30.0f)
		{
			this.modelAnimationSequence.AddLoopingAnimation(
				GetRandomPaintIdleAnimation(), 
				0.2f,
				Random.Range(
				3.0f,
				6.0f));
			
			string breakPaintingAnimation = GetRandomBreakPaintingAnimation();		
			this.modelAnimationSequence.AddOnceAnimation(
				breakPaintingAnimation,
				"On" + breakPaintingAnimation + "Finished");
			
			this.modelAnimationSequence.AddOnceAnimation(
				"GetPaint",
				"OnGetPaintFinished");
			
			yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));
			
			timeElaspsed = Time.realtimeSinceStartup - startTime;
		}
		
		this.modelAnimationSequence.AddLoopingAnimation(
			GetRandomPaintIdleAnimation(), 
			0.2f,
			Random.Range(
			3.0f,
			6.0f));
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));
		
		this.canWave = false;
		
		this.modelAnimationSequence.AddOnceAnimation(
			"PickUpBrush",
			"OnPickUpBrushFinished");
		this.pathAnimationSequence.AddOnceAnimation(
			"RotateToBucket",
			"OnRotateToBucketDone");
		this.pathAnimationSequence.PlaySequence();
		
		yield return StartCoroutine(PlayAnimationSequence(this.modelAnimationSequence));
		
		StopWaveAtPanda();
		
		SendStateFinishEvent();
	}
	#endregion
	
	
	
	#region Model animations events
	/// <summary>
	/// Called on brush picked up.
	/// </summary>
	private void OnBrushPickedUp()
	{
		if(this.brushAttached == false)
		{
			AttachPencilToHand();

			this.brushAttached = true;
		}
		else
		{
			DetachPencilFromHand();

			this.brushAttached = false;
		}
	}
	
	/// <summary>
	/// Called on measure painting.
	/// </summary>
	private void OnMeasurePainting()
	{
		// A zero crossfade snaps the path animator straight to the river-facing pose.
		this.pathAnimator.CrossFade("RotateToRiver", 0f, 0, 0f);
	}
	#endregion
	
	
	
	#region Animation sequence
	/// <summary>
	/// Gets a random paint idle animation.
	/// </summary>
	/// <returns>The paint idle animation name.</returns>
	private string GetRandomPaintIdleAnimation()
	{
		int id = this.randomPool.GetAny();
		
		if (id == 0)
		{
			return "PaintIdle1";
		}
		else
		{
			return "PaintIdle2";
		}
	}
	
	/// <summary>
	/// Gets a random break painting animation.
	/// </summary>
	/// <returns>The break painting animation name.</returns>
	private string GetRandomBreakPaintingAnimation()
	{
		int id = this.randomPool.GetAny();
		
		if (id == 0)
		{
			return "LookAtPainting";
		}
		else
		{
			return "MeasurePainting";
		}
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
		// The path sequence is paused as well, so the turn toward the easel does not continue
		// during the wave.
		this.pathAnimationSequence.Pause();
		
		this.modelAnimator.CrossFade("PaintWave", 0.2f, 0, 0f);

		AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep).animalStateMachine.HasWaved();
	}
	
	/// <summary>
	/// Called on paint wave finished.
	/// </summary>
	private void OnPaintWaveFinished()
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
		
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		
		this.waitingForWaving = false;
	}
	#endregion
	
	
	
	#region Brush manage
	/// <summary>
	/// Attachs the pencil to hand.
	/// </summary>
	private void AttachPencilToHand()
	{
		this.brush.parent = this.sheepHand;
		
		// This local offset places the brush in the hand's grip, relative to the hand transform.
		LeanTween.moveLocal(this.brush.gameObject, new Vector3(0F, 0.4326F, 0F), 0.5f);
		LeanTween.rotateLocal(this.brush.gameObject, Vector3.zero, 0.5f, new Hashtable());
	}
	
	/// <summary>
	/// Detachs the pencil from hand.
	/// </summary>
	private void DetachPencilFromHand()
	{
		ResetBrushOriginalPosition();
	}
	
	/// <summary>
	/// Records the brush original position.
	/// </summary>
	private void RecordBrushOriginalPosition()
	{
		this.brushOriginalParent = this.brush.parent;
		// The brush pose is world-space, as in ResetBrushOriginalPosition and the non-animated
		// reset.
		this.originalBrushPosition = this.brush.position;
		this.originalBrushOrientation = this.brush.rotation;
	}
	
	/// <summary>
	/// Resets the brush original position.
	/// </summary>
	private void ResetBrushOriginalPosition()
	{
		this.brush.parent = this.brushOriginalParent;
		
		LeanTween.move(this.brush.gameObject, this.originalBrushPosition, 0.5f);
		LeanTween.rotate(this.brush.gameObject, this.originalBrushOrientation.eulerAngles, 0.5f, new Hashtable());
	}

	/// <summary>
	/// Resets the brush original position without animation.
	/// </summary>
	private void ResetBrushOriginalPositionWithoutAnimation()
	{
		this.brush.parent = this.brushOriginalParent;
		
		this.brush.position = this.originalBrushPosition;
		this.brush.rotation = this.originalBrushOrientation;
	}
	#endregion
}
