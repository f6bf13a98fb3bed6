using System.Collections;
using UnityEngine;

/// <summary>
/// Base of an animal's states: AnimalStateMachine runs EnterState, and the state reports its end
/// through OnStateFinish, naming nextState when it chose one.
/// </summary>
public class AnimalState : MonoBehaviour {
	public delegate IEnumerator EnterStateHandler();
	public delegate void StateFinishHandler(AnimalState state);

	/// <summary>
	/// The coroutine run when the state starts.
	/// </summary>
	public EnterStateHandler EnterState;

	/// <summary>
	/// Called with this state when it ends.
	/// </summary>
	public StateFinishHandler OnStateFinish;

	/// <summary>
	/// The state to run next; null leaves the choice to the state machine.
	/// </summary>
	public AnimalState nextState;

	protected virtual void Awake() {
	}

	protected void SendStateFinishEvent() {
		if (OnStateFinish != null)
			OnStateFinish(this);
	}

	/// <summary>
	/// Plays the sequence and waits until it has run out.
	/// </summary>
	protected IEnumerator PlayAnimationSequence(AnimationSequence animationSequence) {
		animationSequence.PlaySequence();
		while (animationSequence.isRunning)
			yield return null;
	}

	/// <summary>
	/// Stops the state's coroutines and its pending invokes.
	/// </summary>
	public virtual void InterruptState() {
		StopAllCoroutines();
		CancelInvoke();
	}

	public virtual void PauseAnimations() {
	}

	public virtual void PlayAnimations() {
	}

	public virtual void WaveAtPanda() {
	}

	public virtual void StopWaveAtPanda() {
	}
}
