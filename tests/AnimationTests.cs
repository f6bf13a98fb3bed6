/*
 * Holds two groups of tests. MecanimEventTests builds an animator with a looping one-second "step"
 * clip, an emitter and a Listener, then checks that an event timed at half the clip reaches the
 * listener only while its condition holds and its components are on. AnimationSequenceTests drives
 * an EscapingMouse's model through an AnimationSequence queue. It checks that a loop yields to a
 * clip queued behind it, that Pause and Resume hold and restore the current clip, and that
 * Interrupt empties the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MecanimEventTests : EngineTest {
	/// <summary>
	/// Records the engine time of each OnStep call whose parameter is "left", so tests can check
	/// both how many times it fired and when.
	/// </summary>
	class Listener : MonoBehaviour {
		public List<float> heard = new List<float>();
		void OnStep(string foot) {
			if (foot == "left")
				heard.Add(Time.time);
		}
	}

	/// <summary>
	/// One entry for the "step" state, with an event at normalized time 0.5, halfway through the
	/// one-second clip, that sends "left" to OnStep under the given condition.
	/// </summary>
	static MecanimEventData StepData(string name, EventCondition condition) {
		MecanimEventData data = Make<MecanimEventData>(name);
		data.data = new[] { new MecanimEventDataEntry { stateName = "step", events = new[] {
			new MecanimEventDataEntry.TimedEvent { normalizedTime = 0.5f, functionName = "OnStep", parameter = "left", condition = condition } } } };
		return data;
	}

	static Animator Stepping(Transform parent) {
		Animator animator = Make<Animator>("model", parent);
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "step", length = 1f, wrapMode = WrapMode.Loop } } };
		animator.gameObject.AddComponent<MecanimEventEmitterWithData>();
		animator.gameObject.AddComponent<Listener>();
		return animator;
	}

	[Fact]
	public void EventsReachTheScriptWhenTheirStatePassesTheirTimeAndTheirConditionHolds() {
		// The event fires only while the animator's "walking" bool is true.
		EventCondition walking = new EventCondition { conditions = { new EventConditionEntry { conditionParam = "walking", conditionParamType = EventConditionParamTypes.Boolean, boolValue = true } } };
		Make<MecanimEventSetupHelper>("events").dataSource = StepData("data", walking);
		MecanimEventSystemDisabler disabler = Make<MecanimEventSystemDisabler>("animal");
		Animator animator = Stepping(disabler.transform);
		List<float> heard = animator.GetComponent<Listener>().heard;
		EngineLoop.Step();
		animator.SetBool("walking", true);
		animator.Play("step");
		float start = Time.time;
		// At 0.4 s the halfway mark has not come yet; by 2.6 s it has passed at about 0.5, 1.5 and
		// 2.5 s, so three times, one second apart.
		EngineLoop.Run(0.4f);
		Assert.Empty(heard);
		EngineLoop.Run(2.2f);
		Assert.Equal(3, heard.Count);
		Assert.InRange(heard[0] - start, 0.48f, 0.54f);
		Assert.InRange(heard[2] - heard[1], 0.98f, 1.02f);

		// With walking false, a whole loop passes without the event.
		animator.SetBool("walking", false);
		EngineLoop.Run(1f);
		Assert.Equal(3, heard.Count);

		animator.SetBool("walking", true);
		// Turning off the components under the disabler silences the event even with walking true;
		// turning them back on lets the next halfway mark through, making four.
		disabler.TurnOffComponents();
		EngineLoop.Run(2f);
		Assert.Equal(3, heard.Count);
		disabler.TurnOnComponents();
		EngineLoop.Run(1f);
		Assert.Equal(4, heard.Count);
	}

	[Fact]
	public void AHelperWithoutSourcesOnlyLogsAndAnEmitterReadsItsOwnData() {
		// The helper has no dataSource, yet the emitter given its own data still fires.
		Make<MecanimEventSetupHelper>("events");
		Animator animator = Stepping(null);
		animator.GetComponent<MecanimEventEmitterWithData>().data = StepData("own", new EventCondition());
		EngineLoop.Step();
		Assert.Contains("Log: Please setup data source of event system.", logs);
		// Starting at 0.45 of the clip puts the 0.5 mark 0.05 s ahead, so 0.2 s of running passes
		// it exactly once.
		animator.Play("step", 0, 0.45f);
		EngineLoop.Run(0.2f);
		Assert.Single(animator.GetComponent<Listener>().heard);
	}
}

public class AnimationSequenceTests : EngineTest {
	EscapingMouse mouse;
	AnimationSequence model;
	/// <summary>
	/// -1 until OnMouse2CameOut fires after ComeOut resets it; afterwards it holds the time the
	/// event fired.
	/// </summary>
	float cameOut = -1f;

	public AnimationSequenceTests() {
		mouse = Make<EscapingMouse>("mouse");
		mouse.myTransform = mouse.transform;
		// Every test gets a fresh mouse: the path clip Mouse2ComeOut lasts 1 s and the model clip
		// runToIdle lasts 0.5 s.
		mouse.pathAnimator = Animated("path", "Mouse2ComeOut", 1f);
		mouse.modelAnimator = Animated("model", "runToIdle", 0.5f);
		model = mouse.modelAnimator.gameObject.AddComponent<AnimationSequence>();
		mouse.OnMouse2CameOut += () => cameOut = Time.time;
		EngineLoop.Step();
	}

	Animator Animated(string name, string clip, float length) {
		Animator animator = Make<Animator>(name, mouse.transform);
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = clip, length = length } } };
		return animator;
	}

	bool Plays(string state) {
		return mouse.modelAnimator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	float ComeOut() {
		cameOut = -1f;
		// Returns the start time so tests can measure the delay to the event.
		mouse.StartCoroutine(mouse.PlayMouse2ComeOut());
		return Time.time;
	}

	[Fact]
	public void APlayingLoopGivesWayToTheClipQueuedBehindIt() {
		model.Initialize(mouse.modelAnimator);
		// An infinite loop keeps the sequence running until the once clip queued behind it takes
		// over and ends it.
		model.AddLoopingAnimation("idle", 0.2f, Mathf.Infinity);
		model.PlaySequence();
		EngineLoop.Run(3f);
		Assert.True(Plays("idle") && model.isRunning);
		model.AddOnceAnimation("runToIdle", "OnRunToIdleFinished", 0.1f);
		model.PlaySequence();
		EngineLoop.Run(0.1f);
		Assert.True(Plays("runToIdle"));
		Assert.True(EngineLoop.RunUntil(() => !model.isRunning, 1f));
	}

	[Fact]
	public void AOnceClipThenALoopEndWhenBothHavePlayed() {
		float start = ComeOut();
		// By 1.2 s runToIdle plays and by 1.7 s idle; the event arrives 3.45 to 3.6 s after the
		// start, and the sequence has stopped by then.
		EngineLoop.Run(1.2f);
		Assert.True(Plays("runToIdle") && model.isRunning);
		EngineLoop.Run(0.5f);
		Assert.True(Plays("idle"));
		Assert.True(EngineLoop.RunUntil(() => cameOut >= 0f, 3f));
		Assert.InRange(cameOut - start, 3.45f, 3.6f);
		Assert.False(model.isRunning);
	}

	[Fact]
	public void PauseHoldsTheCurrentClipUntilResumeBlendsBack() {
		ComeOut();
		EngineLoop.Run(1.2f);
		model.Pause();
		// Another state is played directly during the pause; Resume brings back runToIdle.
		mouse.modelAnimator.Play("wave");
		EngineLoop.Run(2f);
		Assert.True(model.isRunning);
		model.Resume(0.05f);
		Assert.True(Plays("runToIdle"));
		EngineLoop.Run(1f);
		model.Pause();
		// Paused in idle for 3 s, the event does not fire; after resuming it comes 1.2 to 1.4 s
		// later, so paused time does not count.
		EngineLoop.Run(3f);
		Assert.True(Plays("idle") && cameOut < 0f);
		float resumed = Time.time;
		model.Resume(0.05f);
		Assert.True(EngineLoop.RunUntil(() => cameOut >= 0f, 3f));
		Assert.InRange(cameOut - resumed, 1.2f, 1.4f);
	}

	[Fact]
	public void StopEmptiesTheQueueAndClearsPauseAndIsRunning() {
		ComeOut();
		EngineLoop.Run(1.7f);
		model.Pause();
		// Interrupt stops the sequence at once, and within one step the model is in EmptyState
		// with no event.
		mouse.Interrupt();
		Assert.False(model.isRunning);
		EngineLoop.Step();
		Assert.True(cameOut < 0f && Plays("EmptyState"));

		float start = ComeOut();
		Assert.True(EngineLoop.RunUntil(() => cameOut >= 0f, 5f));
		Assert.InRange(cameOut - start, 3.45f, 3.6f);
		// Forced true on an empty queue, isRunning is false again after one step.
		model.isRunning = true;
		EngineLoop.Step();
		Assert.False(model.isRunning);
	}
}
