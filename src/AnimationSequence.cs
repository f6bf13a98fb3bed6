using UnityEngine;

/// <summary>
/// Queues clips on an Animator, played one after the other: once clips end on their finish event,
/// looping clips after their duration.
/// </summary>
public class AnimationSequence : MonoBehaviour {
	/// <summary>
	/// True while a played sequence has clips left.
	/// </summary>
	public bool isRunning;

	public void Initialize(Animator animator, int layer = 0) {
	}

	/// <summary>
	/// Queues a clip played once; it ends when the animation event finishEventName arrives.
	/// clipDelay is the crossfade time.
	/// </summary>
	public void AddOnceAnimation(string clipName, string finishEventName, float clipDelay = 0f, float normalizedTime = 0f, int layer = 0, WrapMode wrapMode = WrapMode.Default) {
	}

	/// <summary>
	/// Queues a clip looped for loopDuration seconds; delay is the crossfade time.
	/// </summary>
	public void AddLoopingAnimation(string clipName, float delay = 0f, float loopDuration = float.PositiveInfinity) {
	}

	public void PlaySequence() {
	}

	public void Stop() {
	}

	public void Pause() {
	}

	/// <summary>
	/// Continues a paused sequence, blending back in over crossfade seconds.
	/// </summary>
	public void Resume(float crossfade = 0f) {
	}
}
