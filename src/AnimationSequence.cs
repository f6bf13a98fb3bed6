using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues clips on an Animator layer, played one after the other: once clips end when their state
/// has played through, looping clips after their duration.
/// </summary>
public class AnimationSequence : MonoBehaviour {
	class Entry {
		public string clipName;
		public float delay;
		public float normalizedTime;
		public float loopDuration;
		public bool once;
		public bool started;
		public bool cut;
		public float time;
	}

	/// <summary>
	/// True while a played sequence has clips left.
	/// </summary>
	public bool isRunning;

	Animator animator;
	int layer;
	readonly List<Entry> queue = new List<Entry>();
	bool paused;
	float pausedAt;

	public void Initialize(Animator animator, int layer = 0) {
		this.animator = animator;
		this.layer = layer;
	}

	/// <summary>
	/// Queues a clip played once from normalizedTime; it ends when its state has played through (or the
	/// layer left it). clipDelay is the crossfade time. The finish event name sends nothing: the clip's own
	/// events reach the scripts. The sequence plays its own layer, once.
	/// </summary>
	public void AddOnceAnimation(string clipName, string finishEventName, float clipDelay = 0f, float normalizedTime = 0f, int layer = 0, WrapMode wrapMode = WrapMode.Default) {
		CutPlayingLoop();
		queue.Add(new Entry { clipName = clipName, delay = clipDelay, normalizedTime = normalizedTime, once = true });
	}

	/// <summary>
	/// Queues a clip looped for loopDuration seconds of game time; delay is the crossfade time.
	/// </summary>
	public void AddLoopingAnimation(string clipName, float delay = 0f, float loopDuration = float.PositiveInfinity) {
		CutPlayingLoop();
		queue.Add(new Entry { clipName = clipName, delay = delay, loopDuration = loopDuration });
	}

	/// <summary>
	/// A loop already playing gives way to a clip queued behind it; loops queued before the sequence plays
	/// last their duration.
	/// </summary>
	void CutPlayingLoop() {
		if (queue.Count == 1 && queue[0].started && !queue[0].once)
			queue[0].cut = true;
	}

	/// <summary>
	/// Starts the queue unless it plays already; clips added later join it.
	/// </summary>
	public void PlaySequence() {
		isRunning = true;
		if (queue.Count > 0 && !queue[0].started)
			StartFirst();
	}

	public void Stop() {
		queue.Clear();
		isRunning = false;
		paused = false;
	}

	public void Pause() {
		paused = true;
		if (queue.Count > 0 && queue[0].started)
			pausedAt = animator.GetCurrentAnimatorStateInfo(layer).normalizedTime;
	}

	/// <summary>
	/// Continues a paused sequence, blending back in over crossfade seconds where another clip was played
	/// meanwhile.
	/// </summary>
	public void Resume(float crossfade = 0f) {
		paused = false;
		if (queue.Count > 0 && queue[0].started && !animator.GetCurrentAnimatorStateInfo(layer).IsName(queue[0].clipName))
			animator.CrossFade(queue[0].clipName, crossfade, layer, pausedAt);
	}

	void StartFirst() {
		Entry entry = queue[0];
		entry.started = true;
		animator.CrossFade(entry.clipName, entry.delay, layer, entry.normalizedTime);
	}

	void Update() {
		if (!isRunning || paused)
			return;
		if (queue.Count == 0) {
			isRunning = false;
			return;
		}
		Entry entry = queue[0];
		if (!entry.started) {
			StartFirst();
			return;
		}
		if (entry.once) {
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(layer);
			if (state.IsName(entry.clipName) && state.normalizedTime < 1f)
				return;
		} else {
			entry.time += Time.deltaTime;
			if (entry.time < entry.loopDuration && !entry.cut)
				return;
		}
		queue.RemoveAt(0);
		if (queue.Count == 0)
			isRunning = false;
		else
			StartFirst();
	}
}
