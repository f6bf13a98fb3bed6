/*
 * Base for the pig states. Awake reads both animators from the Pig component. The pause, resume
 * and wave methods freeze or restart the animators and LeanTween, keeping Pig.paused in step so
 * the tweens on this object are paused or resumed once. A wave acts only while walking is set: it
 * halts the walk tween, turns the pig to the panda and reports the wave to the pig's state
 * machine.
 */
using UnityEngine;

public class PigAnimalState : AnimalState
{
    protected Animator pigAnimator;
    protected Animator gameBoyAnimator;

    protected Pig pig;

    protected bool start;

    protected bool paused;

    protected bool walking;

    protected override void Awake()
    {
        base.Awake();
        pig = GetComponent<Pig>();
        pigAnimator = pig.PigAnimator;
        gameBoyAnimator = pig.GameBoyAnimator;
    }

    public override void PauseAnimations()
    {
        paused = true;
        pigAnimator.speed = 0;
        gameBoyAnimator.speed = 0;

        // Checking Pig.paused stops a wave and a game pause from pausing LeanTween twice;
        // whichever comes first does the pausing.
        if (!pig.paused)
        {
            pig.paused = true;
            LeanTween.pause(gameObject);
        }
    }

    public override void PlayAnimations()
    {
        paused = false;
        Debug.Log("pig: resume " + this);
        pigAnimator.speed = 1;
        gameBoyAnimator.speed = 1;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }
    }

    public override void WaveAtPanda()
    {

        if (!walking)
            return;
        
        if (!pig.paused)
        {
            pig.paused = true;
            LeanTween.pause(gameObject);
        }
        pigAnimator.CrossFade("StandWave", .1f);
        pig.RotateTo(ZenleTixPostman.zenleTixPostman.pandaPosition);

        AnimalMapScenes.GetAnimalFromType(AnimalType.Pig).animalStateMachine.HasWaved();
    }

    /// <summary>
    /// Resumes the walk tween before calling StopWaveAtPanda, which then finds Pig.paused already
    /// false and only switches back to the walk clip and rotation.
    /// </summary>
    protected virtual void OnWaveFinish()
    {
        if (!walking)
            return;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }
        StopWaveAtPanda();
    }

    public override void StopWaveAtPanda()
    {
        if (!walking)
            return;

        if (pig.paused)
        {
            pig.paused = false;
            LeanTween.resume(gameObject);
        }

        pigAnimator.CrossFade("Walk", .1f);
        pig.RotateBack();
    }

    /// <summary>
    /// All tweens on this object are cancelled, so Pig.paused is cleared to match instead of
    /// staying set from an earlier pause.
    /// </summary>
    public void Reset()
    {
        start = false;
        paused = false;
        walking = false;
        LeanTween.cancel(gameObject);
        pig.paused = false;

    }
}
