/*
 * Two states run the cow scenes. Each one subscribes to a CowTeacher done event, starts the cow
 * and the baby monkey on the same scene, and reports the state finished when the event arrives.
 * Interrupting a state drops the subscription and resets both characters. Pause and play are
 * passed on to the base state, hippoCatStateMachine, the cow and the monkey.
 */
using UnityEngine;
using System.Collections;

public class CowMonkeyPlayBallState : AnimalState {
	public CowTeacher cowTeacher;
	public BabyMonkey babyMonkey;
	public AnimalStateMachine hippoCatStateMachine;
	
	void Awake () {
		base.Awake();
		EnterState = CowMonkeyPlayBall;
	}
	
	/// <summary>
	/// The cow is started before the monkey, but it only throws once the monkey raises
	/// OnReadyToPlayBall.
	/// </summary>
	private IEnumerator CowMonkeyPlayBall(){
		// Unsubscribed in the handler and on interrupt so a re-entered state does not fire finish twice.
		cowTeacher.OnPlayBallDone += HandleOnPlayBallDone;
		cowTeacher.StartPlayBall();
		babyMonkey.StartPlayBall();
		yield return null;
	}

	/// <summary>
	/// Ends the state once the cow's second catch has finished the ball game.
	/// </summary>
	void HandleOnPlayBallDone ()
	{
		cowTeacher.OnPlayBallDone -= HandleOnPlayBallDone;
		SendStateFinishEvent();
	}
	
	public override void InterruptState()
	{
		// Dropping the handler means a done event from an interrupted run can no longer finish
		// this state.
		base.InterruptState();
		cowTeacher.OnPlayBallDone -= HandleOnPlayBallDone;
		cowTeacher.Interrupt();
		babyMonkey.Interrupt();
	}

    /// <summary>
    /// Waving is left to the cow; the monkey takes no part in it.
    /// </summary>
    public override void WaveAtPanda() {
        base.WaveAtPanda();
        this.cowTeacher.WaveAtPanda();
    }

    public override void StopWaveAtPanda() {
        base.StopWaveAtPanda();
        this.cowTeacher.StopWaveAtPanda();
    }
	
	/// <summary>
	/// Also freezes hippoCatStateMachine, so it stops along with the cow and the monkey.
	/// </summary>
	public override void PauseAnimations()
	{
        base.PauseAnimations();
        this.hippoCatStateMachine.PauseAnimations();
		this.cowTeacher.PauseAnimations();
		this.babyMonkey.PauseAnimations();
	}
	
	public override void PlayAnimations()
	{
        base.PlayAnimations();
        this.hippoCatStateMachine.PlayAnimations();
		this.cowTeacher.PlayAnimations();
		this.babyMonkey.PlayAnimations();
	}
}

public class CowMonkeySpinningState : AnimalState {
	public CowTeacher cowTeacher;
	public BabyMonkey babyMonkey;
	public AnimalStateMachine hippoCatStateMachine;
	
	void Awake () {
		base.Awake();
		EnterState = CowMonkeySpin;
	}
	
	/// <summary>
	/// OnSpinningDone is raised after the cow's SpinEnd clip, when the whole spin is over.
	/// </summary>
	private IEnumerator CowMonkeySpin(){
		cowTeacher.OnSpinningDone += HandleOnSpinningDone;
		cowTeacher.StartSpinning();
		babyMonkey.StartSpinning();
		yield return null;
	}

	void HandleOnSpinningDone ()
	{
		cowTeacher.OnSpinningDone -= HandleOnSpinningDone;
		SendStateFinishEvent();
	}
	
	public override void WaveAtPanda(){
		base.WaveAtPanda();
		this.cowTeacher.WaveAtPanda();
	}
	
	public override void StopWaveAtPanda(){
		base.StopWaveAtPanda();
		this.cowTeacher.StopWaveAtPanda();
	}
	
	/// <summary>
	/// Same reset as the ball state: drop the handler, then stop both characters and return them to
	/// their empty animator states.
	/// </summary>
	public override void InterruptState()
	{
		base.InterruptState();
		cowTeacher.OnSpinningDone -= HandleOnSpinningDone;
		cowTeacher.Interrupt();
		babyMonkey.Interrupt();
	}
	
	public override void PauseAnimations()
	{
        base.PauseAnimations();
        this.hippoCatStateMachine.PauseAnimations();
		this.cowTeacher.PauseAnimations();
		this.babyMonkey.PauseAnimations();
	}
	
	public override void PlayAnimations()
	{
        base.PlayAnimations();
        this.hippoCatStateMachine.PlayAnimations();
		this.cowTeacher.PlayAnimations();
		this.babyMonkey.PlayAnimations();
	}
}
