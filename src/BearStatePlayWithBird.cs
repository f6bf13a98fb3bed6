/*
 * The bear sings with the bird on its hand and can break off to wave at the player.
 * SingingWithBird queues a random run of whistle clips, then sends the bird off with the
 * back-to-tree clip, returns it to its nest and finishes the state. A wave turns the bear toward
 * the player, with the bird riding on rotationTransformForBird. It then plays the bear and bird
 * wave clips, turns back, restores the bird's parent and restarts SingingWithBird.
 */
using System;
using UnityEngine;
using System.Collections;

public class BearStatePlayWithBird : BearAnimalState
{
    public float maximumNumberOfAnimations;
    public Transform bodyToRotate;

    AnimationSequence animationSequence;

    float currentTime = 0;
    float startingTime = 0;

    bool addedShovelAsChild = false;

    Transform pandaTransform;

    Quaternion bearLastRotation;
    public float rotationSpeed;
    public Transform bearTransform;
    bool isWaving;
    Transform defaultBirdTransform;

    bool waitingForBirdBackToTree;

    public Transform rotationTransformForBird;

    bool canWave = true;

    void Start()
    {
        base.Awake();
        EnterState = StartingState;
    }

    /// <summary>
    /// After the base steps, birdAnimationManager.Reset cancels bird tweens and puts the bird back
    /// at its recorded parent, position and angles.
    /// </summary>
    public override void InterruptState()
    {
        modelAnimationSequence.Stop();
        modelAnimator.Play("EmptyState");
        base.InterruptState();

        birdAnimationManager.Reset();
    }
    IEnumerator StartingState()
    {
        yield return StartCoroutine(SingingWithBird());
    }
    
    /// <summary>
    /// Waves are blocked until a whistle's WaveEnabled event opens them. Once the whistles end, the
    /// bird is sent off, and finish is reported after the back-to-tree clip.
    /// </summary>
    IEnumerator SingingWithBird()
    {
        canWave = false;
        AddWhistlingAnimations();
        modelAnimationSequence.PlaySequence();
        
        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        // canWave is closed again after the whistles, so no wave can start while the bird flies
        // back.
        canWave = false;
        waitingForBirdBackToTree = true;
        birdAnimationManager.PlayFlyAnimation();
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddOnceAnimation("BearBirdBackToTree", "OnBearBirdBackToTreeFinished", 0.1f, 0,0);

        modelAnimationSequence.PlaySequence();

        while (modelAnimationSequence.isRunning)
        {
            yield return null;
        }
        // The bird is handed back to its original parent in place; StopAllCoroutines then ends
        // this coroutine as well.
        birdAnimationManager.GoToTheNest();
        SendStateFinishEvent();
        StopAllCoroutines();
    }

    public void OnBearBirdBackToTreeFinished()
    {
        waitingForBirdBackToTree = false;
    }

    /// <summary>
    /// Records the bird's current parent so the wave coroutine can put the bird back after moving
    /// it onto rotationTransformForBird.
    /// </summary>
    public override void WaveAtPanda()
    {
        if (!canWave || !GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda)
            return;
         
        if (pandaTransform == null)
        {
            pandaTransform = GameObject.FindGameObjectWithTag("Player").transform;
        }
        defaultBirdTransform = birdAnimationManager.myTransform.parent;
        StartCoroutine("WaveAtPandaCoroutine");
    }

    IEnumerator WaveAtPandaCoroutine()
    {
        // Closing canWave and the machine's flag first means further WaveAtPanda calls return at
        // once during this wave.
        canWave = false;
        GetComponent<AnimalStateMachine>().waitingOpportunityToWaveAtPanda = false;
        birdAnimationManager.myTransform.parent = rotationTransformForBird;
        Quaternion rotation = bodyToRotate.rotation;
        // The bird is parented to rotationTransformForBird and zeroed there, so it turns together
        // with the bear.
        birdAnimationManager.myTransform.parent = rotationTransformForBird;
        birdAnimationManager.myTransform.localPosition = Vector3.zero;
        birdAnimationManager.myTransform.localRotation = Quaternion.identity;

        yield return StartCoroutine(RotateTowardsPanda());

        AnimalMapScenes.GetAnimalFromType(AnimalType.Bear).animalStateMachine.HasWaved();

        modelAnimationSequence.Pause();

        birdAnimationManager.PlayWaving();
        modelAnimator.CrossFade("BearBirdWave",0.2f);
        isWaving = true;
        while (isWaving)
        {
            yield return null;
        }

        // After the wave, the coroutine waits while the state is paused, so the bird and the turn
        // back do not proceed during a pause.
        while (paused)
        {
            Debug.Log("waiting");
            yield return null;
        }
        birdAnimationManager.WavingFinished();
        yield return StartCoroutine(RotateBackToPath(rotation));
        birdAnimationManager.myTransform.parent = defaultBirdTransform;
        birdAnimationManager.myTransform.localPosition = Vector3.zero;
        birdAnimationManager.myTransform.localRotation = Quaternion.identity;
        // A fresh SingingWithBird run draws a new random set of whistles, and its first line
        // closes canWave again.
        StartCoroutine(SingingWithBird());

    }

    public void WaveFinished()
    {
        isWaving = false;
    }

    IEnumerator RotateTowardsPanda()
    {
        // Cleared so the previous turn's rotation cannot match on the first frame and end the turn
        // immediately.
        bearLastRotation = new Quaternion();
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearRotateWithBird", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();
        // The player's position is taken once, so the turn aims at where the player was when the
        // wave started.
        Vector3 targetPos = pandaTransform.position;
        while (true)
        {
            Quaternion newDir = Quaternion.LookRotation(targetPos - bearTransform.position);
            newDir = Quaternion.RotateTowards(bearTransform.rotation, newDir, Time.deltaTime * rotationSpeed);
            bearTransform.rotation = newDir;
            if (newDir == bearLastRotation)
                break;
            bearLastRotation = newDir;

            yield return null;
        }
    }

    IEnumerator RotateBackToPath(Quaternion target)
    {
        birdAnimationManager.PlayIdle();
        modelAnimationSequence.Stop();
        modelAnimationSequence.AddLoopingAnimation("BearRotateWithBird", 0.1f, 10f);
        modelAnimationSequence.PlaySequence();
        while (true)
        {
            bearTransform.rotation = Quaternion.RotateTowards(bearTransform.rotation, target, Time.deltaTime * rotationSpeed);
            if (bearTransform.rotation == target)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void AddWhistlingAnimations()
    {
        // The loop runs once for each integer below the float limit: with 3 it adds 3 clips, and
        // with 3.5 it adds 4.
        for (int i = 0; i < maximumNumberOfAnimations; i++)
        {
            // Integer Random.Range excludes the upper bound, so values 0 to 999999 split evenly:
            // half give the first whistle and half the second.
            if (UnityEngine.Random.Range(0, 1000000) >= 500000)
            {
                AddNormalWhistling();
            }
            else
            {
                AddSmoothWhistling();
            }
        }
    }

    void AddNormalWhistling()
    {
        modelAnimationSequence.AddOnceAnimation("BearWhistlingOne", "OnBearWhistlingOneFinished" , 0.2f, 0, 0);
    }

    void AddSmoothWhistling()
    {
        modelAnimationSequence.AddOnceAnimation("BearWhistlingTwo", "OnBearWhistlingTwoFinished" , 0.1f, 0, 0);
    }
    

    public void BirdJump()
    {
        birdAnimationManager.PlaySmoothAnimation();
    }

    public void SmoothAnimationFinished()
    {
        birdAnimationManager.PlayIdle();
    }
    
    public void BirdWhistling()
    {
        birdAnimationManager.NormalAnimOnBearHand();
    }

    public void BearWhistlingFinished()
    {
        birdAnimationManager.NormalAnimOnBearHandFinished();
    }

    public void WaveDisabled()
    {
        canWave = false;
    }

    /// <summary>
    /// Opens waving and serves a pending request at once, since WaveAtPanda still checks the state
    /// machine's waiting flag.
    /// </summary>
    public void WaveEnabled()
    {
        canWave = true;
        WaveAtPanda();
    }

    public void PlaySingingSounds()
    {
        SoundManager.PlayWithInspectorVolume("bearVoiceSing", "BearInMapSounds", false, 0, 1f);
        // The bird sound follows 1.5 seconds later; while one is pending, further calls play only
        // the bear's voice.
        if (!IsInvoking("BirdDelayPlaySound"))
            Invoke("BirdDelayPlaySound", 1.5f);
    }

    void BirdDelayPlaySound()
    {
        SoundManager.PlayWithInspectorVolume("bearBirdSing", "BearInMapSounds", false, 0, 1f);
    }
}
