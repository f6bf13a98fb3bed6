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

	protected void StopLookingPanda() {
	}
}
