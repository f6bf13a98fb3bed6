/*
 * Drives the cow's part in the spin and ball scenes, and its waving at the panda, steering
 * BabyMonkey through direct calls. In the spin, the cow walks over, sends the monkey running, and
 * holds the monkey's model on holdMonkeyPoint through three spins before raising OnSpinningDone.
 * In the ball game, the cow and the monkey each set a ready flag, and whichever is set second
 * starts the first throw. After that, each side's OnBallRelease throws and tells the other to
 * catch after a delay, and the cow's second catch ends the game with OnPlayBallDone. canWave marks
 * the stretches where waving may cut in.
 */
using UnityEngine;
using System.Collections;

public class CowTeacher : CowSceneCharacters {
	public delegate void CowEvent();
	public event CowEvent OnSpinningDone;
	public event CowEvent OnPlayBallDone;
	
	public BallThrower ball;
	/// <summary>
	/// World position of the ball at Awake; ResetBall tweens the ball back to it.
	/// </summary>
	private Vector3 ballOriginalPosition;
	/// <summary>
	/// Parent the ball had at Awake; the ball returns to it on reset and on each throw.
	/// </summary>
	private Transform ballOriginalParent;
	public BabyMonkey babyMonkey;
	public Transform monkeyEndSpinPosition;
	/// <summary>
	/// Parent the monkey model returns to after being held; OnCowReleaseMonkey also moves it to the
	/// end-spin spot.
	/// </summary>
	private Transform babyMonkeyOriginalParent;
	
	public Transform holdMonkeyPoint;
	public Transform cowBallHold;
	public Transform ballTarget;
	
	private LookObject lookObjectHead, lookObjectBody;
	
	/// <summary>
	/// True during the walks and while the ball is away; WaveAtPandaCoroutine reacts when it
	/// changes.
	/// </summary>
	private bool canWave = false;
	/// <summary>
	/// Set while the cow looks at the panda and waits to wave.
	/// </summary>
	private bool waitingForWaving = false;
	
	/// <summary>
	/// Toggled by OnTakeBall: the first call holds the ball and the next call puts it back.
	/// </summary>
	private bool ballTaken;
	
	/// <summary>
	/// Ready flags for the ball game; whichever is set second starts the throw, and both are then
	/// cleared.
	/// </summary>
	private bool CowReadyToPlayBall = false;
	private bool MonkeyReadyToPlayBall = false;
	
	/// <summary>
	/// Counts the cow's catches in one game; the second catch finishes the game.
	/// </summary>
	private int receivedBallTime = 0;
    /// <summary>
    /// True from Wave until StopWaveAtPanda, so that PlayAnimations keeps the root frozen.
    /// </summary>
    private bool waving=false;

    protected override void Awake() {
        base.Awake();

        this.lookObjectBody = GetComponent<LookObject>();
        this.lookObjectHead = this.modelAnimator.GetComponent<LookObject>();
		// Captured before any spin moves the model onto holdMonkeyPoint.
		this.babyMonkeyOriginalParent = babyMonkey.modelAnimator.transform.parent;
		this.ballOriginalPosition = ball.transform.position;
		this.ballOriginalParent = ball.transform.parent;
		// Subscribed once here, so the monkey's readiness reaches the cow in every game.
		this.babyMonkey.OnReadyToPlayBall += OnMonkeyReadyToPlayBall;
    }
	
	void Start () {

		
	}
	
	public void StartSpinning(){
		StopAllCoroutines();
		StartCoroutine(Spin());
	}
	
	public void StartPlayBall(){
		StopAllCoroutines();
		StartCoroutine(GoToPlayBallPosition());
	}

    public void Interrupt()
    {
        StopAllCoroutines();
        CancelInvoke();

        this.StopWaveAtPanda();
        this.canWave = false;
        // A new game starts with no catch counted and neither player ready.
        this.receivedBallTime = 0;
        this.CowReadyToPlayBall = false;
        this.MonkeyReadyToPlayBall = false;
		// The ball tweens back over 0.2 s and the monkey model returns under its own parent,
		// undoing a game or spin that was cut short.
		this.ResetBall();
        this.DetachMonkey();

        rootAnimator.Play("Empty State");
        modelAnimator.Play("Empty State");


        rootAnimationSequence.Stop();
        modelAnimationSequence.Stop();
    }
	
	private void ResetBall(){
		ball.transform.parent = ballOriginalParent;
		LeanTween.move(ball.gameObject, ballOriginalPosition, 0.2f);
		this.ballTaken = false;
	}
	
	/// <summary>
	/// Waving is allowed only during the walk; after the walk the monkey is sent running to the
	/// cow.
	/// </summary>
	private IEnumerator Spin(){	
        this.canWave = true;
        rootAnimationSequence.AddOnceAnimation("WalkToSpin", "OnWalkToSpinFinished", 0.0f);
        modelAnimator.CrossFade("Walk", 0.2f);

        yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));

		this.canWave = false;
		babyMonkey.RunToCow();
		modelAnimator.CrossFade("StandIdle", 0.2f);
}
	
	public void GrabMonkeyAndSpin(){
		StartCoroutine(GrabMonkeyAndSpinCoroutine());
	}
	
	private IEnumerator GrabMonkeyAndSpinCoroutine(){
        // SpinStart has to finish before the model is reparented, so the monkey is picked up only
        // at its end.
        modelAnimationSequence.AddOnceAnimation("SpinStart", "OnSpinStartFinished", 0.1f);
        yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

		// From here the monkey's model follows holdMonkeyPoint through the spins.
		babyMonkey.modelAnimator.transform.parent = holdMonkeyPoint;
		
		modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0.2f);
        modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0.0f);
        modelAnimationSequence.AddOnceAnimation("Spin", "OnSpinFinished", 0.0f);
        modelAnimationSequence.AddOnceAnimation("SpinEnd", "OnSpinEndFinished", 0.0f);
		
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
        
		waitingForWaving = false;
		if (OnSpinningDone != null)
			OnSpinningDone();
	}
	
	/// <summary>
	/// DetachMonkey places the model at its parent's origin, so moving that parent to
	/// monkeyEndSpinPosition carries the model to the end-spin spot instead of its starting place.
	/// </summary>
	private void OnCowReleaseMonkey(){
		DetachMonkey();
		
		babyMonkeyOriginalParent.position = monkeyEndSpinPosition.position;
		babyMonkeyOriginalParent.rotation = monkeyEndSpinPosition.rotation;

	}
	
	private void DetachMonkey(){
		babyMonkey.modelAnimator.transform.parent = babyMonkeyOriginalParent;
		babyMonkey.modelAnimator.transform.position = babyMonkeyOriginalParent.position;
		babyMonkey.modelAnimator.transform.rotation = babyMonkeyOriginalParent.rotation;
	}
	
	/// <summary>
	/// Two root walks run back to back; during the second, the model loops Walk, which ThrowBall
	/// later stops.
	/// </summary>
	private IEnumerator GoToPlayBallPosition(){
		this.canWave = true;
        rootAnimationSequence.AddOnceAnimation("WalkToBallInitialPosition", "OnWalkToBallInitialPositionFinished", 0.2f);
        modelAnimator.CrossFade("StandIdle", 0.2f);
		
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
		
        rootAnimationSequence.AddOnceAnimation("WalkToBall", "OnWalkToBallFinished", 0.0f);
        modelAnimationSequence.AddLoopingAnimation("Walk", 0.2f, Mathf.Infinity);
        modelAnimationSequence.PlaySequence();
		
		yield return StartCoroutine(PlayAnimationSequence(rootAnimationSequence));
		
		modelAnimator.CrossFade("StandIdle", 0.2f);
		// Mirrors OnMonkeyReadyToPlayBall: the side that becomes ready second starts ThrowBall,
		// and both flags are cleared so one game throws only once.
		CowReadyToPlayBall = true;
		if (MonkeyReadyToPlayBall){
			StartCoroutine(ThrowBall());
			MonkeyReadyToPlayBall = false;
			CowReadyToPlayBall = false;
		}
	}
	
	private void OnReadyToPickUpBall(){
		this.canWave = false;
		StartCoroutine(TakeBall());
	}
	
	private IEnumerator TakeBall(){
        modelAnimationSequence.AddOnceAnimation("PickUpBall", "OnPickUpBallFinished", 0.2f);
		
        yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));

		modelAnimator.CrossFade("Walk", 0.2f);
	}
	
	/// <summary>
	/// The first call parents the ball to cowBallHold and tweens it to the hold's origin; a second
	/// call sends it back to where it started.
	/// </summary>
	private void OnTakeBall(){
		if (!ballTaken){
			ball.transform.parent = cowBallHold.transform;
			SetBallToBallHold();
			ballTaken = true;
		} else {
			ResetBall();
		}
	}
	
	private void OnMonkeyReadyToPlayBall(){
		MonkeyReadyToPlayBall = true;
		if (CowReadyToPlayBall){
			StartCoroutine(ThrowBall());
			MonkeyReadyToPlayBall = false;
			CowReadyToPlayBall = false;
		}
	}
	
	/// <summary>
	/// Stopping first cuts the looping Walk so Throwing plays at once; StandIdle then loops while
	/// the ball is away.
	/// </summary>
	private IEnumerator ThrowBall(){
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.2f);
        modelAnimationSequence.AddLoopingAnimation("StandIdle", 0.2f, Mathf.Infinity);
        modelAnimationSequence.PlaySequence();
        yield return null;
	}
	
	/// <summary>
	/// The monkey calls this when it throws; the catch starts 0.82 s later, and waving stays
	/// blocked until the cow throws again.
	/// </summary>
	public void GetReadyToReceiveBall(){
		this.canWave = false;
		Invoke("OnCowBallReceived", 0.82f);
	}
	
	/// <summary>
	/// Example: the first catch raises the count to 1, so the cow catches and throws back; the
	/// second raises it to 2, which resets it to 0 and ends the game.
	/// </summary>
	private void OnCowBallReceived(){
		receivedBallTime++;
		if (receivedBallTime > 1){
			receivedBallTime = 0;
			StartCoroutine(FinishPlayBall());
		} else {
			modelAnimationSequence.Stop();
	        modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f);
	        modelAnimationSequence.AddOnceAnimation("Throwing", "OnThrowingFinished", 0.1f);
	        modelAnimationSequence.AddLoopingAnimation("StandIdle", 0.2f, Mathf.Infinity);
	        modelAnimationSequence.PlaySequence();
		}
	}
	
	private void OnCowReceiveBall(){
		ball.transform.parent = cowBallHold;
		SetBallToBallHold();
	}
	
	/// <summary>
	/// Hands the ball to BallThrower aimed at the monkey's ballTarget and has the monkey catch it;
	/// waving is allowed while the ball is away.
	/// </summary>
	private void OnBallRelease() {
		ball.transform.parent = ballOriginalParent;
		ball.StartThrow(babyMonkey.ballTarget.position, new Vector3(0f,-9.8f,0f));
		babyMonkey.GetReadyToReceiveBall();
		this.canWave = true;
	}
	
	/// <summary>
	/// Plays Catch and then PickUpBall; OnPlayBallDone is raised only after both clips have ended.
	/// </summary>
	private IEnumerator FinishPlayBall(){
        modelAnimationSequence.AddOnceAnimation("Catch", "OnCatchFinished", 0.1f);
        modelAnimationSequence.AddOnceAnimation("PickUpBall", "OnPickUpBallFinished", 0.2f);
		
		yield return StartCoroutine(PlayAnimationSequence(modelAnimationSequence));
		
		waitingForWaving = false;
		if (OnPlayBallDone != null)
			OnPlayBallDone();
	}
	
	private void SetBallToBallHold(){
		LeanTween.moveLocal(ball.gameObject, Vector3.zero, 0.3f);
	}

	/// <summary>
	/// Started by name so StopWaveAtPanda can stop it with StopCoroutine(string), which only stops
	/// coroutines started by name.
	/// </summary>
	public void WaveAtPanda() {
		StartCoroutine("WaveAtPandaCoroutine");
	}
	
	/// <summary>
	/// Polls canWave every frame. When it turns on, the cow starts looking at the panda and waits
	/// to wave. When it turns off before the wave, the cow stops looking and the wait is cancelled.
	/// </summary>
	private IEnumerator WaveAtPandaCoroutine(){
		while (true){
			if (canWave && !waitingForWaving){
				waitingForWaving = true;
				StartLookingPanda();
				StartCoroutine("WaitingForWavingCoroutine");
			}
			else if (!canWave && waitingForWaving){
				waitingForWaving = false;
				StopLookingPanda();
				StopCoroutine("WaitingForWavingCoroutine");
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// The wave starts only once the head is actually facing the panda.
	/// </summary>
	private IEnumerator WaitingForWavingCoroutine(){
		while (!lookObjectHead.isWatchingTarget){
			yield return null;
		}
		Wave();
	}
	
	/// <summary>
	/// Holds the body's facing, pauses the model sequence and freezes the root so the walk stands
	/// still, then cross-fades to Wave on layer 1 and reports the wave to the cow's state machine.
	/// </summary>
	private void Wave(){
        this.waving = true;
        this.lookObjectBody.MaintainOrientation();
		modelAnimationSequence.Pause();
        rootAnimator.speed = 0;
        modelAnimator.CrossFade("Wave", 0.05f, 1, 0);
		AnimalMapScenes.GetAnimalFromType(AnimalType.Cow).animalStateMachine.HasWaved();
	}
	
	private void OnWaveFinished(){
		StopWaveAtPanda();
	}

	/// <summary>
	/// Undoes Wave and stops both wave routines, so after one wave the cow does not wave again
	/// until WaveAtPanda is called again.
	/// </summary>
	public void StopWaveAtPanda() {
		StopLookingPanda();
		modelAnimationSequence.Resume(0.05f);
        rootAnimator.speed = 1;
		StopCoroutine("WaitingForWavingCoroutine");
		StopCoroutine("WaveAtPandaCoroutine");
		waitingForWaving = false;
        waving=false;
	}

	private void StartLookingPanda(){
		lookObjectHead.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
		lookObjectBody.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
	}
	
	private void StopLookingPanda(){
		lookObjectHead.StopLookingAtTarget();
		lookObjectBody.StopLookingAtTarget();
	}
	
	/// <summary>
	/// The base call restores root speed 1, so for a cow in mid-wave the speed is set back to 0.
	/// </summary>
	public override void PlayAnimations()
	{
        base.PlayAnimations();
		this.ball.Resume();
        if (this.waving)
            this.rootAnimator.speed = 0;
	}
	
	public override void PauseAnimations()
	{
        base.PauseAnimations();
		this.ball.Pause();
	}
}
