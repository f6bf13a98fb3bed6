/*
 * Base for the cat's states. On first Awake it copies references from the Cat component and sets
 * up two animation sequences: one for the model and one for its path. Pause and play freeze or
 * resume both sequences and animators, and set the paused flag that CheckForPause polls.
 * WaveAtPanda starts a per-frame loop that turns the head and body toward the panda while canWave
 * is set, and calls PlayWavingAnimation once the head is on target. Subclasses decide when canWave
 * is set and how the wave looks.
 */
using System.Collections;
using UnityEngine;

public class CatAnimalState : AnimalState
{
	protected Animator catModelAnimator;
	protected Animator catPathAnimator;
	protected LookObject headLookObject;
	protected LookObject bodyLookObject;
	protected AnimationSequence catPathAnimationSequence;
	protected AnimationSequence catModelAnimationSequence;
	protected EscapingMouse mouse1;
	protected EscapingMouse mouse2;
	/// <summary>
	/// Guards the copying so it happens only once per component.
	/// </summary>
	protected bool initialized;
	protected bool canWave;
	protected bool hasWaved;
	private Transform catModel;
	private Vector3 catInitLocalPosition;
	private Quaternion catInitLocalRotation;
	protected bool paused;
	protected override void Awake()
	{
		base.Awake();
		if (!initialized)
		{
			Cat cat = GetComponent<Cat>();
			catModelAnimator = cat.catModelAnimator;
			catPathAnimator = cat.catPathAnimator;
			headLookObject = cat.headLookObject;
			bodyLookObject = cat.bodyLookObject;
			mouse1 = cat.mouse1;
			mouse2 = cat.mouse2;
			catModel = cat.catModel;
			// The initial local pose is captured here so that ResetCatTransform can restore it
			// after an interrupt.
			catInitLocalPosition = catModel.localPosition;
			catInitLocalRotation = catModel.localRotation;
			InitializeAnimationSequence(catModelAnimator, out catModelAnimationSequence);
			InitializeAnimationSequence(catPathAnimator, out catPathAnimationSequence);
			initialized = true;
		}
	}
	private void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
	{
		anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
		// If the animator's object has no sequence, a new one is added to this state's own object,
		// not to the animator's.
		if (anAnimationSequence == null)
		{
			anAnimationSequence = gameObject.AddComponent<AnimationSequence>();
		}
		anAnimationSequence.Initialize(anAnimator, 0);
	}
	public override void InterruptState()
	{
		catModelAnimationSequence.Stop();
		catPathAnimationSequence.Stop();
		catPathAnimator.Play("EmptyState");
		catModelAnimator.Play("EmptyState");
		mouse1.Interrupt();
		mouse2.Interrupt();
		// Cleared so that the next entry can wave again.
		hasWaved = false;
		ResetCatTransform();
		base.InterruptState();
	}
	public override void PauseAnimations()
	{
		catModelAnimationSequence.Pause();
		catPathAnimationSequence.Pause();
		// Speed 0 freezes the animators; PlayAnimations sets speed 1 and resumes the sequences
		// with a 0.05 blend.
		catModelAnimator.speed = 0f;
		catPathAnimator.speed = 0f;
		paused = true;
	}
	public override void PlayAnimations()
	{
		catModelAnimationSequence.Resume(0.05f);
		catPathAnimationSequence.Resume(0.05f);
		catModelAnimator.speed = 1f;
		catPathAnimator.speed = 1f;
		paused = false;
	}
	public override void WaveAtPanda()
	{
		if (!hasWaved)
		{
			StartLookAtPanda();
			StartCoroutine("WaitingForWaving");
		}
	}
	public override void StopWaveAtPanda()
	{
		hasWaved = false;
		StopLookAtPanda();
		StopCoroutine("WaitingForWaving");
	}
	private IEnumerator WaitingForWaving()
	{
		// Loops until StopWaveAtPanda stops it by name, which works because it was started by
		// name.
		while (true)
		{
			if (canWave)
			{
				StartLookAtPanda();
				// hasWaved is set by PlayWavingAnimation, so each cycle gives at most one wave
				// until StopWaveAtPanda clears it.
				if (headLookObject.isWatchingTarget && !hasWaved)
				{
					PlayWavingAnimation();
				}
			}
			else
			{
				StopLookAtPanda();
			}
			yield return null;
		}
	}
	/// <summary>
	/// Yields each frame while paused and returns at once when not paused; states call it after
	/// every phase.
	/// </summary>
	protected IEnumerator CheckForPause()
	{
		while (paused)
		{
			Debug.Log("paused");
			yield return null;
		}
	}
	protected virtual void PlayWavingAnimation()
	{
		hasWaved = true;
		AnimalMapScenes.GetAnimalFromType(AnimalType.Cat).animalStateMachine.HasWaved();
	}
	protected virtual void StartLookAtPanda()
	{
		if (headLookObject != null)
		{
			// Both look controllers target the panda head point held by the postman.
			headLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
		}
		if (bodyLookObject != null)
		{
			bodyLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
		}
	}
	protected virtual void StopLookAtPanda()
	{
		if (headLookObject != null)
		{
			headLookObject.StopLookingAtTarget();
		}
		if (bodyLookObject != null)
		{
			bodyLookObject.StopLookingAtTarget();
		}
	}
	private void ResetCatTransform()
	{
		catModel.localPosition = catInitLocalPosition;
		catModel.localRotation = catInitLocalRotation;
	}
}
