/*
 * Plays scripted runs of a mouse by driving two animators together: a path animator that moves it
 * through the scene and a model animator for its body clips. Public coroutines, which the caller
 * must start, cover the first mouse running along the table and the second mouse coming out; each
 * ends in an idle and an event. Two more coroutines cover each mouse's escape, running the path
 * and model sequences at once and stopping both when the path ends. Interrupt stops everything and
 * puts the mouse back at the local pose recorded on its first Start.
 */
using UnityEngine;
using System.Collections;

public class EscapingMouse : MonoBehaviour {

	public delegate void EscapingMouseEvents();

	public event EscapingMouseEvents OnMouse1EatingCake;
	public event EscapingMouseEvents OnMouse2CameOut;

	public Animator modelAnimator;
	public Animator pathAnimator;
	
	private AnimationSequence modelAnimationSequence;
	private AnimationSequence pathAnimationSequence;
	
	/// <summary>
	/// Guards Start so that the sequences are set up and the pose recorded only once.
	/// </summary>
	private bool initialized;
	
	/// <summary>
	/// Local pose from the first Start, which Interrupt restores.
	/// </summary>
	private Vector3 initLocalPosition;
	private Quaternion initLocalRotation;
	
	public Transform myTransform;

    void Start()
    {
		if(!this.initialized){
            this.InitializeAnimationSequence(modelAnimator, out modelAnimationSequence);
            this.InitializeAnimationSequence(pathAnimator, out pathAnimationSequence);
            this.initLocalPosition = myTransform.localPosition;
            this.initLocalRotation = myTransform.localRotation;
            this.initialized = true;
		}
    }
	
	private void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        // Reuses a sequence already on the animator's object; otherwise one is added to this
        // object.
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
            anAnimationSequence = gameObject.AddComponent<AnimationSequence>();

        anAnimationSequence.Initialize(anAnimator, 0);
    }
	
	//when mouse1 run along the table
	public IEnumerator PlayMouse1RunTable() {
		// The body starts running while the path moves the mouse; when the path ends, the on-table
		// idle runs in its own coroutine.
		modelAnimator.CrossFade("run", 0.2f);
		pathAnimationSequence.AddOnceAnimation("Mouse1RunTable", "OnMouse1RunTableFinished", 0.2f, 0.0f);
        pathAnimationSequence.PlaySequence();
        while (pathAnimationSequence.isRunning)
            yield return null;

        // The idle runs as a separate coroutine, so this routine ends without waiting for
        // OnMouse1EatingCake.
        this.OnMouse1RunTableFinished();
	}
	
	//when mouse2 come out of its house
	public IEnumerator PlayMouse2ComeOut() {
		modelAnimator.CrossFade("run", 0.2f);
		pathAnimationSequence.AddOnceAnimation("Mouse2ComeOut", "OnMouse2ComeOutFinished", 0.2f, 0.0f);
        pathAnimationSequence.PlaySequence();
        while (pathAnimationSequence.isRunning)
            yield return null;

        // Once out, the mouse eases into idle and its sound starts; OnMouse2CameOut is raised only
        // after the idle sequence has ended.
        modelAnimationSequence.AddOnceAnimation("runToIdle", "OnRunToIdleFinished", 0.01f, 0.0f);
        modelAnimationSequence.AddLoopingAnimation("idle", 0.1f, 2.0f);
        modelAnimationSequence.PlaySequence();
		PlayMouseSound();
        while (modelAnimationSequence.isRunning)
            yield return null;

        if (OnMouse2CameOut != null)
            OnMouse2CameOut();
	}
	
	private void OnMouse1RunTableFinished() {
        StartCoroutine(PlayMouse1OnTableAnimationSequence());
	}
	
	private IEnumerator PlayMouse1OnTableAnimationSequence() {
        modelAnimationSequence.AddOnceAnimation("runToIdle", "OnRunToIdleFinished", 0.01f, 0.0f);
        modelAnimationSequence.AddLoopingAnimation("idle", 0.1f, 2.0f);
        modelAnimationSequence.PlaySequence();
		PlayMouseSound();
        while (modelAnimationSequence.isRunning)
            yield return null;

        if (OnMouse1EatingCake != null)
            OnMouse1EatingCake();
	}
	
	/// <summary>
	/// The sound stops as the surprised look starts; the escape then runs the path and model
	/// sequences together and waits on the path alone.
	/// </summary>
	public IEnumerator PlayMouse1Escape() {
		modelAnimationSequence.AddOnceAnimation("astonishedLookLeft", "OnAstonishedLookLeftFinished", 0.2f, 0.0f);
        modelAnimationSequence.PlaySequence();
		StopMouseSound();
        while (modelAnimationSequence.isRunning)
            yield return null;

        pathAnimationSequence.AddOnceAnimation("Mouse1Escape", "OnMouse1EscapeFinished", 0.2f, 0.0f);
        // The model clips chain idle to run, the jump off the table and a run loop while the path
        // carries the mouse.
        modelAnimationSequence.AddOnceAnimation("idleToRun", "OnIdleToRunFinished", 0.05f, 0.0f);
        modelAnimationSequence.AddOnceAnimation("jumpOffTheTable", "OnJumpOffTableFinished", 0.05f, 0.0f);
        modelAnimationSequence.AddLoopingAnimation("run", 0.1f, 20f);
        pathAnimationSequence.PlaySequence();
        modelAnimationSequence.PlaySequence();
        while (pathAnimationSequence.isRunning)
            yield return null;

        // Stopping both sequences here ends the model's run loop together with the path.
        OnMouse1EscapeFinished();
	}
	
	/// <summary>
	/// Same as the first mouse's escape but without the jump; the sound stops once the run begins,
	/// and it ends through the same routine, which stops both sequences.
	/// </summary>
	public IEnumerator PlayMouse2Escape() {
		modelAnimationSequence.AddOnceAnimation("astonishedLookRight", "OnAstonishedLookRightFinished", 0.2f, 0.0f);
        modelAnimationSequence.PlaySequence();
        while (modelAnimationSequence.isRunning)
            yield return null;

        pathAnimationSequence.AddOnceAnimation("Mouse2Escape", "OnMouse2EscapeFinished", 0.2f, 0.0f);
        modelAnimationSequence.AddOnceAnimation("idleToRun", "OnIdleToRunFinished", 0.05f, 0.0f);
        modelAnimationSequence.AddLoopingAnimation("run", 0.1f, 5f);
        pathAnimationSequence.PlaySequence();
        modelAnimationSequence.PlaySequence();
		StopMouseSound();
        while (pathAnimationSequence.isRunning)
            yield return null;

        OnMouse1EscapeFinished();
	}
	
	private void PlayMouseSound() {
        SoundManager.Play("mouse", "CatInMapSounds");
    }

    private void StopMouseSound() {
        SoundManager.Stop("mouse", "CatInMapSounds");
    }
	
	private void OnAstonishedLookLeftFinished() {
		
	}
	
	private void MouseJumpOff() {
		modelAnimator.Play("jumpOffTheTable");
	}
	
	private void MouseRun() {
		modelAnimator.Play("run");
	}
	
	private void OnMouseRunToIdle() {
		modelAnimator.CrossFade("runToIdle", 0.1f);
	}
	
	private void OnMouse1EscapeFinished() {
        pathAnimationSequence.Stop();
        modelAnimationSequence.Stop();
	}

    public void Interrupt()
    {
        // A routine waiting on a sequence would go on once the sequence stops.
        StopAllCoroutines();
        pathAnimationSequence.Stop();
        modelAnimationSequence.Stop();
        
        myTransform.localPosition = initLocalPosition;
        myTransform.localRotation = initLocalRotation;

        // Both animators return to EmptyState so that no playing clip overwrites the restored
        // pose.
        modelAnimator.Play("EmptyState");
        pathAnimator.Play("EmptyState");
    }

    /// <summary>
    /// Freezes both animators in place; PlayAnimations sets them back to speed 1.
    /// </summary>
    public void PauseAnimations() {
		this.pathAnimator.speed = 0;
		this.modelAnimator.speed = 0;
	}
	
	public void PlayAnimations() {
		this.pathAnimator.speed = 1;
		this.modelAnimator.speed = 1;
	}
		
}
