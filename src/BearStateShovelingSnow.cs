/*
 * Runs the bear's snow-shoveling routine as an animal state. On entry it snaps the bear to a fixed
 * pose and queues a shovel pick-up (only if the shovel is not already in hand), a random left or
 * right throw per shovel, a put-down and a stretch on the model's animation sequence. It then
 * waits for that queue to finish and sends the finish event. Public hooks parent or release the
 * shovel, refill and throw the snow pile, and count throws. WaveAtPanda cuts the routine short:
 * the bear turns to the player, waves, turns back to the snow and queues only the throws still
 * owed, so the throw count carries over.
 */
using System;
using System.Collections;
using UnityEngine;

public class BearStateShovelingSnow : BearAnimalState
{
	public Transform bearHand;
	public GameObject shovel;
	/// <summary>
	/// Compared against an int counter, so fractions round up. For example, 3.5 gives throws at i =
	/// 0, 1, 2 and 3, which is four throws.
	/// </summary>
	public float maximumNumberOfShovels;
	public BearShovelSnowManager shovelSnowManager;
	public ParticleSystem snowParticleSystem;
	public Transform bearTransform;
	/// <summary>
	/// Turn speed in degrees per second, used both for turning to the panda and for turning back to
	/// the snow.
	/// </summary>
	public float pandaWaveRotSpeed;
	public Transform snowTransform;
	public Transform basicPosForShoveling;
	private AnimationSequence animationSequence;
	private float currentTime;
	private float startingTime;
	private bool addedShovelAsChild;
	/// <summary>
	/// The shovel's local position and angles, captured in Start and restored each time the shovel
	/// is parented to the hand.
	/// </summary>
	private Vector3 defaultShovelPos;
	private Vector3 defaultShovelAngles;
	/// <summary>
	/// Rotation from the previous frame; both turn loops stop once the rotation no longer changes.
	/// </summary>
	private Quaternion bearLastRotation;
	private Transform pandaTransform;
	private bool wasWaving;
	private bool canWave;
	/// <summary>
	/// Throws done in the current run. It is reset on each entry and read after a wave to work out
	/// how many throws remain.
	/// </summary>
	private byte numberOfShovelsMade;
	private void Start()
	{
		defaultShovelPos = shovel.transform.localPosition;
		defaultShovelAngles = shovel.transform.localEulerAngles;
		// The base setup runs here, after the shovel's rest pose has been read, and before the
		// entry coroutine is assigned.
		base.Awake();
		EnterState = StartingState;
	}
	public override void InterruptState()
	{
		// Stops the queued sequence and forces the animator to its empty state before the base
		// interrupt handling runs.
		modelAnimationSequence.Stop();
		modelAnimator.Play("EmptyState");
		Debug.Log("interrupted");
		base.InterruptState();
	}
	private IEnumerator StartingState()
	{
		yield return StartCoroutine(ShovelingSnow());
	}
	private IEnumerator ShovelingSnow()
	{
		bearTransform.position = basicPosForShoveling.position;
		// Yaw is the marker's plus 180, so the bear faces against the marker's forward; a marker
		// yaw of 30 gives a bear yaw of 210.
		bearTransform.localEulerAngles = new Vector3(basicPosForShoveling.localEulerAngles.x, 180f + basicPosForShoveling.localEulerAngles.y, basicPosForShoveling.localEulerAngles.z);
		numberOfShovelsMade = 0;
		canWave = true;
		// The pick-up is skipped when a previous run left the shovel parented to the hand.
		if (!addedShovelAsChild)
		{
			modelAnimationSequence.AddOnceAnimation("BearPickUpShovel", "OnBearPickUpShovelFinished", 0.2f, 0f, 0);
		}
		// Queue order matters: throws, then put-down, then stretch.
		AddRandomShovelingAnimation();
		AddPuttingDownAnimation();
		AddStretchingAnimation();
		modelAnimationSequence.PlaySequence();
		while (modelAnimationSequence.isRunning)
		{
			yield return null;
		}
		// Waving is closed before the finish event so that no wave can start after the state ends.
		canWave = false;
		SendStateFinishEvent();
	}
	public void BearTookShovel()
	{
		ActivateShovel();
	}
	private void AddRandomShovelingAnimation()
	{
		for (int i = 0; i < maximumNumberOfShovels; i++)
		{
			// Range with int bounds excludes the upper bound, so half of the million values pick
			// left and half pick right.
			if (UnityEngine.Random.Range(0, 1000000) >= 500000)
			{
				modelAnimationSequence.AddOnceAnimation("BearShovelSnowLeft", "OnBearShovelSnowLeftFinished", 0.1f, 0f, 0);
			}
			else
			{
				modelAnimationSequence.AddOnceAnimation("BearShovelSnowRight", "OnBearShovelSnowRightFinished", 0.1f, 0f, 0);
			}
		}
	}
	private void AddStretchingAnimation()
	{
		modelAnimationSequence.AddOnceAnimation("BearShovelingStretch", "OnBearShovelingStretchFinished", 0.2f, 0f, 0);
	}
	private void AddPuttingDownAnimation()
	{
		modelAnimationSequence.AddOnceAnimation("BearShovelPutDown", "OnBearShovelDownFinished", 0.2f, 0f, 0);
	}
	public void LetShovelAlone()
	{
		DeactivateShovel();
	}
	public void BlockWaving()
	{
		canWave = false;
	}
	/// <summary>
	/// Unparents the shovel and clears the flag, so the next entry queues the pick-up again.
	/// </summary>
	private void DeactivateShovel()
	{
		if (shovel != null)
		{
			shovel.transform.parent = null;
			addedShovelAsChild = false;
		}
	}
	private void ActivateShovel()
	{
		if (shovel != null)
		{
			addedShovelAsChild = true;
			shovel.transform.parent = bearHand;
			shovel.transform.localPosition = defaultShovelPos;
			// Position snaps at once, while the rotation tweens back to its rest angles over 0.5
			// s.
			LeanTween.rotateLocal(shovel, defaultShovelAngles, 0.5f, new Hashtable());
		}
	}
	public void OnShovelInsideSnow()
	{
		shovelSnowManager.SetupSnow();
	}
	public void OnShovelThrow()
	{
		// Counted before the pile is reset; this count decides how many throws are queued after a
		// wave.
		numberOfShovelsMade++;
		shovelSnowManager.ResizeSnowToZero();
		snowParticleSystem.Emit(250);
		StartCoroutine(DelaySnowThrow());
	}
	private IEnumerator DelaySnowThrow()
	{
		yield break;
	}
	public override void WaveAtPanda()
	{
		// Both gates must be open: the local canWave flag and the state machine's waiting flag.
		if (canWave && GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda)
		{
			if (pandaTransform == null)
			{
				// The Player-tagged object is looked up once and cached for later waves.
				pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
			}
			// This also kills ShovelingSnow, so that coroutine never sends its finish event;
			// WaveAtPandaCoroutine sends it instead.
			StopAllCoroutines();
			StartCoroutine("WaveAtPandaCoroutine");
		}
	}
	private IEnumerator WaveAtPandaCoroutine()
	{
		// Both flags are closed first, so further WaveAtPanda calls cannot restart the wave.
		GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
		canWave = false;
		yield return StartCoroutine(RotateTowardsPanda());
		AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddOnceAnimation("BearShovelWave", "OnBearShovelWaveFinished", 0.2f, 0f, 0);
		modelAnimationSequence.PlaySequence();
		while (modelAnimationSequence.isRunning)
		{
			yield return null;
		}
		// If the game is paused when the wave ends, the code waits for the resume and then runs
		// the same tail once; resumed makes the inner loop run a single pass.
		if (!paused)
		{
			// The stepping loop plays while the bear turns back toward the snow.
			modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
			modelAnimationSequence.PlaySequence();
			yield return StartCoroutine(RotateTowardsSnow());
			// Only the throws still owed are queued: with a maximum of 5 and 2 made, 3 more are
			// added.
			AddTheRestOfShovelingAnimation();
			AddPuttingDownAnimation();
			AddStretchingAnimation();
			modelAnimationSequence.PlaySequence();
			while (modelAnimationSequence.isRunning)
			{
				yield return null;
			}
			canWave = true;
			StopAllCoroutines();
			SendStateFinishEvent();
		}
		else
		{
			bool resumed = false;
			while (paused)
			{
				yield return null;
			}
			while (!paused && !resumed)
			{
				resumed = true;
				modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
				modelAnimationSequence.PlaySequence();
				yield return StartCoroutine(RotateTowardsSnow());
				AddTheRestOfShovelingAnimation();
				AddPuttingDownAnimation();
				AddStretchingAnimation();
				modelAnimationSequence.PlaySequence();
				while (modelAnimationSequence.isRunning)
				{
					yield return null;
				}
				canWave = true;
				StopAllCoroutines();
				SendStateFinishEvent();
			}
		}
	}
	private void AddTheRestOfShovelingAnimation()
	{
		// The float difference is truncated: 3.5 - 1 gives 2 remaining throws.
		int remainingShovels = (int)(maximumNumberOfShovels - numberOfShovelsMade);
		for (int i = 0; i < remainingShovels; i++)
		{
			if (UnityEngine.Random.Range(0, 1000000) >= 500000)
			{
				modelAnimationSequence.AddOnceAnimation("BearShovelSnowLeft", "OnBearShovelSnowLeftFinished", 0.1f, 0f, 0);
			}
			else
			{
				modelAnimationSequence.AddOnceAnimation("BearShovelSnowRight", "OnBearShovelSnowRightFinished", 0.1f, 0f, 0);
			}
		}
	}
	private IEnumerator RotateTowardsPanda()
	{
		modelAnimationSequence.Stop();
		modelAnimationSequence.AddLoopingAnimation("BearStepping", 0.1f, 10f);
		modelAnimationSequence.PlaySequence();
		// Turning halts as soon as the animator speed is zero, as when the animator is frozen.
		while (modelAnimator.speed > 0f)
		{
			Quaternion newRotation = Quaternion.LookRotation(pandaTransform.position - bearTransform.position);
			newRotation = Quaternion.RotateTowards(bearTransform.rotation, newRotation, Time.deltaTime * pandaWaveRotSpeed);
			// Only the y and w components are kept, so the bear turns about the vertical axis and
			// does not tilt.
			bearTransform.rotation = new Quaternion(0f, newRotation.y, 0f, newRotation.w);
			// Unity's quaternion equality is approximate, so the loop ends when RotateTowards has
			// reached the target and stops changing the rotation.
			if (newRotation == bearLastRotation)
			{
				break;
			}
			bearLastRotation = newRotation;
			yield return new WaitForEndOfFrame();
		}
	}
	private IEnumerator RotateTowardsSnow()
	{
		while (modelAnimator.speed > 0f)
		{
			Quaternion newRotation = Quaternion.LookRotation(snowTransform.position - bearTransform.position);
			newRotation = Quaternion.RotateTowards(bearTransform.rotation, newRotation, Time.deltaTime * pandaWaveRotSpeed);
			// Unlike the turn to the panda, the full rotation is applied here.
			bearTransform.rotation = newRotation;
			if (newRotation == bearLastRotation)
			{
				break;
			}
			bearLastRotation = newRotation;
			yield return null;
		}
	}
	public void BearShovelingSound()
	{
		SoundManager.PlayWithInspectorVolume("bearShoveling", "BearInMapSounds", false, 0f, 1f);
	}
}
