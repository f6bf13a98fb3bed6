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
	}

	/// <summary>
	/// Plays the sequence and waits until it has run out.
	/// </summary>
	protected IEnumerator PlayAnimationSequence(AnimationSequence animationSequence) {
		yield break;
	}

	public virtual void InterruptState() {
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
