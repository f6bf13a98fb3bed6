/*
 * Chopping state whose entry coroutine plays one looping chop clip, then reports the state
 * finished once the sequence stops running.
 */
using UnityEngine;
using System.Collections;

public class BearStateChoppingWood : AnimalState 
{
    
    Animator animator;
    AnimationSequence animationSequence;
    float timeElapsed;

	void Start () 
    {
        base.Awake();
        EnterState = ChoppingWood;

        animator = GetComponent<Animator>();
        InitializeAnimationSequence();
	}

    /// <summary>
    /// Reuses an existing AnimationSequence on this object or adds one, then binds it to the
    /// Animator found in Start.
    /// </summary>
    void InitializeAnimationSequence()
    {
        animationSequence = gameObject.GetComponent<AnimationSequence>();

        if (animationSequence == null)
        {
            animationSequence = gameObject.AddComponent<AnimationSequence>();
        }

        animationSequence.Initialize(animator);
    }
	void Update () 
    {
	
	}

    IEnumerator ChoppingWood()
    {
        AddChoppingAnimation();
        animationSequence.PlaySequence();

        while (animationSequence.isRunning)
        {
            yield return null;
        }
        SendStateFinishEvent();
    }

    void AddChoppingAnimation()
    {
        // Float Random.Range includes both ends, so each entry loops the chop for 4 to 7 seconds,
        // for example 5.3.
        float loopDuration = Random.Range(4.0f,7.0f);
        animationSequence.AddLoopingAnimation("BearChoppingWood", 0.2f, loopDuration);

    }
}
