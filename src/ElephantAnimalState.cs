using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the elephant's states: its path and model animators with their sequences, and the
/// head that looks at the panda before it waves.
/// </summary>
public class ElephantAnimalState : AnimalState {
	protected Elephant elephant;

	public Animator modelAnimator;
	public Animator pathAnimator;
	protected AnimationSequence modelAnimationSequence;
	protected AnimationSequence pathAnimationSequence;

	public LookObject lookObjectHead;

	protected bool canWave;
	protected bool waitingForWaving;

	bool isInvokingStopWave;

	protected override void Awake() {
		base.Awake();
		elephant = GetComponent<Elephant>();
		InitializeAnimationSequenceOn(modelAnimator, out modelAnimationSequence);
		InitializeAnimationSequenceOn(pathAnimator, out pathAnimationSequence);
	}

	/// <summary>
	/// Reuses the sequence on the animator's object, so the three states share one.
	/// </summary>
	void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence) {
		anAnimationSequence = anAnimator.GetComponent<AnimationSequence>();
		if (anAnimationSequence == null)
			anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();
		anAnimationSequence.Initialize(anAnimator);
	}

	public override void WaveAtPanda() {
		StartCoroutine("WaveAtPandaCoroutine");
	}

	/// <summary>
	/// Looks at the panda while canWave holds and waves once the head faces it.
	/// </summary>
	IEnumerator WaveAtPandaCoroutine() {
		while (true) {
			if (canWave && !waitingForWaving) {
				waitingForWaving = true;
				StartLookingPanda();
				StartCoroutine("WaitingForWavingCoroutine");
			} else if (!canWave && waitingForWaving) {
				waitingForWaving = false;
				StopLookingPanda();
				StopCoroutine("WaitingForWavingCoroutine");
			}
			yield return null;
		}
	}

	IEnumerator WaitingForWavingCoroutine() {
		while (!lookObjectHead.isWatchingTarget)
			yield return null;
		Wave();
	}

	protected void Wave() {
		modelAnimator.CrossFade("waveHand", 0.2f, 1, 0);
		Invoke("StopWaveAtPanda", 2f);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Elephant).animalStateMachine.HasWaved();
	}

	public override void StopWaveAtPanda() {
		StopLookingPanda();
		CancelInvoke();
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		waitingForWaving = false;
	}

	protected void StartLookingPanda() {
		lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}

	protected void StopLookingPanda() {
		lookObjectHead.StopLookingAtTarget();
	}

	public override void PauseAnimations() {
		modelAnimationSequence.Pause();
		pathAnimationSequence.Pause();
		modelAnimator.speed = 0;
		pathAnimator.speed = 0;
		if (IsInvoking("StopWaveAtPanda")) {
			CancelInvoke();
			isInvokingStopWave = true;
		}
	}

	public override void PlayAnimations() {
		modelAnimationSequence.Resume();
		pathAnimationSequence.Resume();
		modelAnimator.speed = 1;
		pathAnimator.speed = 1;
		if (isInvokingStopWave) {
			isInvokingStopWave = false;
			Invoke("StopWaveAtPanda", 2f);
		}
	}
}
