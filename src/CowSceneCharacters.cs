/*
 * Base class for the cow scene's characters. It pairs a root Animator on this object with a model
 * Animator and gives each one an AnimationSequence. Subclasses queue clips on these sequences,
 * wait for them through PlayAnimationSequence, and pause or resume both animators together.
 */
using UnityEngine;
using System.Collections;

public class CowSceneCharacters : MonoBehaviour {
	protected Animator rootAnimator;
	protected AnimationSequence rootAnimationSequence;
	
	public Animator modelAnimator;
	protected AnimationSequence modelAnimationSequence;

    protected virtual void Awake() {
        // The root Animator must be read before the root sequence below is set up from it.
        this.rootAnimator = GetComponent<Animator>();
        this.InitializeAnimationSequenceOn(modelAnimator, out this.modelAnimationSequence);
        this.InitializeAnimationSequenceOn(rootAnimator, out this.rootAnimationSequence);
    }

    protected void InitializeAnimationSequenceOn(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
        // Reuses a sequence already on the animator's object, so repeated setup does not stack
        // components.
        anAnimationSequence = anAnimator.gameObject.GetComponent<AnimationSequence>();
        if (anAnimationSequence == null)
            anAnimationSequence = anAnimator.gameObject.AddComponent<AnimationSequence>();

        anAnimationSequence.Initialize(anAnimator, 0);
    }
	
	protected void InitializeAnimationSequences(){
		// Unlike InitializeAnimationSequenceOn, this adds new components even where one already
		// exists.
		this.rootAnimationSequence = this.gameObject.AddComponent<AnimationSequence>();
		this.modelAnimationSequence = modelAnimator.gameObject.AddComponent<AnimationSequence>();

		this.rootAnimationSequence.Initialize(rootAnimator, 0);
		this.modelAnimationSequence.Initialize(modelAnimator, 0);
	}

	
	/// <summary>
	/// Callers yield on StartCoroutine of this to wait until the queued clips have played.
	/// </summary>
	protected IEnumerator PlayAnimationSequence(AnimationSequence animationSequence){
        animationSequence.PlaySequence();
        while (animationSequence.isRunning)
            yield return null;
    }
	
	public virtual void PauseAnimations(){
		rootAnimator.speed = 0;
		modelAnimator.speed = 0;
	}
	
	/// <summary>
	/// Sets speed back to 1, not to any earlier speed, so a subclass that froze an animator must
	/// freeze it again afterwards.
	/// </summary>
	public virtual void PlayAnimations(){
		rootAnimator.speed = 1;
		modelAnimator.speed = 1;
	}
}
