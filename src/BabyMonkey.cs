/*
 * Drives the baby monkey's part in two cow scenes through its root and model animation sequences.
 * In the spin scene it idles at its start spot and runs to the cow when CowTeacher calls RunToCow.
 * It then spins alongside the cow once OnReadyToStartSpin runs. In the ball scene it walks to its
 * place and raises OnReadyToPlayBall. From then on it and CowTeacher pass control back and forth:
 * each catches after a timed Invoke and throws the shared BallThrower at the other's ballTarget.
 */
using UnityEngine;
using System.Collections;

public class BabyMonkey : CowSceneCharacters {
	public CowTeacher cowTeacher;
	public Transform monkeyHand;
	public BallThrower ball;
	public Transform ballTarget;
	
	/// <summary>
	/// Parent the ball had at Start; OnBallRelease restores it so the thrown ball no longer follows
	/// monkeyHand.
	/// </summary>
	private Transform ballOriginalParent;
	public delegate void BabyMonkeyEvent();
	/// <summary>
	/// Raised once the monkey reaches its ball position; CowTeacher subscribes to it in its Awake.
	/// </summary>
	public event BabyMonkeyEvent OnReadyToPlayBall;
	
	void Start(){
		this.ballOriginalParent = ball.transform.parent;
	}
	
	/// <summary>
	/// The public entry points stop any running routine first, so a restart never leaves two
	/// routines feeding the same sequences.
	/// </summary>
	public void StartSpinning(){
		StopAllCoroutines();
		StartCoroutine(GoToSpin());
	}
	
	public void StartPlayBall(){
		StopAllCoroutines();
		StartCoroutine(PlayBall());
	}

    public void Interrupt()
    {
        StopAllCoroutines();
        // The spin sound and catch timers would otherwise fire after the reset.
        CancelInvoke();

        rootAnimator.Play("EmptyState");
        modelAnimator.Play("EmptyState");

        rootAnimationSequence.Stop();
        modelAnimationSequence.Stop();
    }
	
	/// <summary>
	/// Only moves the root into place and loops Idle on the model; the monkey waits there until the
	/// cow calls RunToCow.
	/// </summary>
	private IEnumerator GoToSpin(){
        rootAnimator.CrossFade("WalkToSpinInitialPosition", 0f);
        modelAnimationSequence.AddLoopingAnimation("Idle", 0.2f, Mathf.Infinity);

        yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
	}
	
	public void RunToCow(){
		StartCoroutine(RunToCowCoroutine());
	}
	
	private IEnumerator RunToCowCoroutine(){
        rootAnimationSequence.AddOnceAnimation("WalkToSpin", "OnWalkToSpinFinished", 0f);
        modelAnimator.CrossFade("Walk", 0.2f);

        yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
	}
	
	/// <summary>
	/// Starts the cow's grab and the monkey's own spin in the same frame, so both spin sequences
	/// play side by side.
	/// </summary>
	private void OnReadyToStartSpin(){
		cowTeacher.GrabMonkeyAndSpin();
		StartCoroutine(StartSpin());
	}
	
	private IEnumerator StartSpin(){
		Invoke("PlayMonkeySpinningSound", 1.5f);
		
        modelAnimationSequence.AddOnceAnimation("SpinningStart", "OnSpinningStartFinished", 0.1f);
        modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0.2f);
        // Three Spinning entries play the spin three times before SpinningEnd.
        modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0f);
        modelAnimationSequence.AddOnceAnimation("Spinning", "OnSpinningFinished", 0f);
        modelAnimationSequence.AddOnceAnimation("SpinningEnd", "OnSpinningEndFinished", 0f);
        modelAnimationSequence.PlaySequence();

		yield return null;
	}
	
	private void PlayMonkeySpinningSound(){
		SoundManager.PlayWithInspectorVolume("monkeyRotating", "CowInMapSounds");
	}
	
	private IEnumerator PlayBall(){
        rootAnimationSequence.AddOnceAnimation("WalkToPlayBall", "OnWalkToPlayBallFinished", 0f);
        modelAnimator.CrossFade("Walk", 0.2f);
        rootAnimationSequence.PlaySequence();
			
		// Waits for the walk to end before going idle and announcing readiness; the cow throws
		// only when both sides are ready.
		while(rootAnimationSequence.isRunning){
			yield return null;
		}
		
		modelAnimator.CrossFade("Idle", 0.2f);
		
		if (OnReadyToPlayBall != null)
			OnReadyToPlayBall();
	}
	
	/// <summary>
	/// CowTeacher calls this when it releases the ball; the catch starts 0.39999998 s later.
	/// </summary>
	public void GetReadyToReceiveBall(){
		Invoke("OnMonkeyBallReceived", 0.39999998f);
	}
	
	/// <summary>
	/// Stopping first drops whatever the model sequence still has queued, such as the looping Idle,
	/// so Catch starts at once; after the throw it loops Idle again.
	/// </summary>
	private void OnMonkeyBallReceived(){
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f);
        modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.1f);
        modelAnimationSequence.AddLoopingAnimation("Idle", 0.2f, Mathf.Infinity);
        modelAnimationSequence.PlaySequence();
	}
	
	private void OnMonkeyReceiveBall(){
		ball.transform.parent = monkeyHand;
	}
	
	/// <summary>
	/// Unparents the ball, throws it at the cow's ballTarget under a downward gravity of 9.8, then
	/// tells the cow to expect the catch, which keeps the exchange going.
	/// </summary>
	private void OnBallRelease() {
		ball.transform.parent = ballOriginalParent;
		ball.StartThrow(cowTeacher.ballTarget.position, new Vector3(0f,-9.8f,0f));
		cowTeacher.GetReadyToReceiveBall();
	}
}
