/*
 * Base for the raccoon states. Awake copies the animators and look objects from Racoon, attaches
 * an AnimationSequence driver for each animator and records the local pose that InterruptState
 * restores. Waving runs a per-frame coroutine: while canWave is set, the head and body track the
 * panda, and once the head is watching, the wave plays once and is reported to the state machine.
 * Subclasses override PlayWavingAnimation, Paused and Resumed to add the clip and extra pause
 * handling.
 */
using UnityEngine;
using System.Collections;

public class RacoonAnimalState : AnimalState
{
		
    protected Animator racoonModelAnimator;
    protected Animator racoonPathAnimator;
		
		
    protected LookObject headLookObject;
    protected LookObject bodyLookObject;

    protected AnimationSequence racoonPathAnimationSequence;

    protected AnimationSequence racoonModelAnimationSequence;

    /// <summary>
    /// Guards Awake so a repeat call neither re-reads references nor overwrites the recorded start
    /// pose.
    /// </summary>
    protected bool initialized = false;
	
    protected bool canWave = false;
	
    protected bool paused = false;

    /// <summary>
    /// Set by PlayWavingAnimation and cleared by StopWaveAtPanda or InterruptState; it keeps
    /// WaitingForWaving from waving again every frame.
    /// </summary>
    protected bool hasWaved = false;
		
    Quaternion initLocalOrientation;
    Vector3 initLocalPosition;
    Transform myTransform;
	
    protected override void Awake()
    {

        base.Awake();
        if (!initialized)
        {

            Racoon racoon = GetComponent<Racoon>();
			
            racoonModelAnimator = racoon.racoonModelAnimator;
            racoonPathAnimator = racoon.racoonPathAnimator;
			
            headLookObject = racoon.headLookObject;
            bodyLookObject = racoon.bodyLookObject;
			
            InitializeAnimationSequence(racoonModelAnimator, out racoonModelAnimationSequence);
            InitializeAnimationSequence(racoonPathAnimator, out racoonPathAnimationSequence);
			
			
            myTransform = transform;
            initLocalOrientation = myTransform.localRotation;
            initLocalPosition = myTransform.localPosition;						

			
            initialized = true;
        }
            
    }
	
    void InitializeAnimationSequence(Animator anAnimator, out AnimationSequence anAnimationSequence)
    {
		
        anAnimationSequence =  anAnimator.gameObject.GetComponent<AnimationSequence>();
        if(anAnimationSequence == null)
        {
            // When missing, the sequence is added to this object, not to the animator's object,
            // and is then initialized with the given animator.
            anAnimationSequence = gameObject.AddComponent<AnimationSequence>();
        }
        anAnimationSequence.Initialize(anAnimator);
    }
	
    public override void InterruptState()
    {
        racoonModelAnimationSequence.Stop();
        racoonPathAnimationSequence.Stop();
		
        racoonPathAnimator.Play("EmptyState");
        racoonModelAnimator.Play("EmptyState");

        myTransform.localRotation = initLocalOrientation;
        myTransform.localPosition = initLocalPosition;

        hasWaved = false;
		
        base.InterruptState();
    }
	
    public override void PauseAnimations()
    {
        racoonModelAnimationSequence.Pause();
        racoonPathAnimationSequence.Pause();
        racoonModelAnimator.speed = 0;
        racoonPathAnimator.speed = 0;
        paused = true;

        Paused();
    }
	
    public override void PlayAnimations()
    {
        racoonModelAnimationSequence.Resume();
        racoonPathAnimationSequence.Resume();
        racoonModelAnimator.speed = 1;
        racoonPathAnimator.speed = 1;
        paused = false;
        Resumed();
    }


    /// <summary>
    /// The watcher starts only if no wave has happened yet; it is started by name so that
    /// StopWaveAtPanda can stop it by name.
    /// </summary>
    public override void WaveAtPanda()
    {
        if(!hasWaved)
        {
            StartLookAtPanda();
            StartCoroutine("WaitingForWaving");
        }

    }
	
    public override void StopWaveAtPanda()
    {
        hasWaved = false;
        StopCoroutine("WaitingForWaving");
        if(!paused)
        {
            StopLookAtPanda();
        }
        else
        {
            // While paused, releasing the look targets is put off until the game resumes.
            StartCoroutine(WaitToStopLooking());
        }
    }

    IEnumerator WaitToStopLooking()
    {
        // resumed makes the second loop run once: after the pause ends, StopLookAtPanda is called
        // a single time and the coroutine ends.
        bool resumed = false;
        while(paused)
        {
            yield return null;
        }
        while(!paused && !resumed)
        {
            resumed = true;
            StopLookAtPanda();
            yield return null;
        }
    }

    /// <summary>
    /// Subclasses yield on this before finishing a state, so the finish event is not sent while
    /// paused.
    /// </summary>
    protected IEnumerator CheckForPause()
    {
        while(paused)
        {
            Debug.Log("paused");
            yield return null;
        }
    }
	
    IEnumerator WaitingForWaving()
    {
        while(true)
        {

            // Every frame the look is re-targeted while canWave holds and dropped otherwise, so a
            // state gates waving by toggling canWave.
            if(canWave)
            {
                StartLookAtPanda();
                if(headLookObject.isWatchingTarget && !hasWaved)
                {
                    PlayWavingAnimation();
                }
            }
            else
            {
                StopLookAtPanda();
            }
            yield return null;
        }
    }
	
    protected virtual void PlayWavingAnimation()
    {
        hasWaved = true;
        bodyLookObject.MaintainOrientation();

        AnimalMapScenes.GetAnimalFromType(AnimalType.Racoon).animalStateMachine.HasWaved();
    }
	
    protected virtual void StartLookAtPanda()
    {
        // Either look object may be absent, so each is checked before use.
        if(headLookObject != null)
        {
            headLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
        }

        if(bodyLookObject != null)
        {
            bodyLookObject.StartLookAtTarget(ZenleTixPostman.zenleTixPostman.pandaHeadPoint);
        }
    }

    protected virtual void StopLookAtPanda()
    {

        if(headLookObject != null)
        {
            headLookObject.StopLookingAtTarget();
        }
        if(bodyLookObject != null)
        {
            bodyLookObject.StopLookingAtTarget();
        }
    }
	
    protected virtual void Paused()
    {
		
    }
	
    protected virtual void Resumed()
    {
		
    }
}
