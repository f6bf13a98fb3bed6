/*
 * Animates the animal driving a Vehicle and plays its horn and voice sounds. Vehicle calls Setup
 * once after spawning the animal, then calls PlayDriveIdle, PlayWaitIdle, PlayBumped and
 * CinematicPause as its own state changes, and each of these first stops any running loop. The
 * wait loops stay on a step while honkingNotFinished or shakeHandNotFinished is set, and only
 * OnHonkingFinished and OnShakeFistFinished clear them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleAnimalManager : MonoBehaviour
{
    [SerializeField]
    private AnimalAnimationEventListener animationListener;

    public float honkingWaitTime;

    private Vehicle myVehicle;
    private Animator myAnimator;

    private bool honkingNotFinished;
    private bool shakeHandNotFinished;

    private string animalSoundName;

    public void Setup(Vehicle vehicle)
    {
        myAnimator = GetComponent<Animator>();
        myVehicle = vehicle;
        animationListener.AddGameObjectToSearch(gameObject);
    }

    public void PlayDriveIdle()
    {
        myAnimator.speed = 1f;
        StopAllCoroutines();
        myAnimator.CrossFade("drivingIdle", 0.2f);
    }

    public void PlayWaitIdle()
    {
        switch (myVehicle.animalDriverType)
        {
            case TypeOfDrivingAnimal.Giraffe:

                GirrafeIdleAnimation();
                break;

            case TypeOfDrivingAnimal.Mole:

                MoleIdleAnimation();
                break;
        }
    }

    public void PlayBumped()
    {
        myAnimator.speed = 1f;

        StopAllCoroutines();

        myAnimator.CrossFade("bumped", 0.2f);
    }

    public void GirrafeIdleAnimation()
    {
        StopAllCoroutines();

        StartCoroutine(GiraffeIdleAnimationLoop());
    }

    public void MoleIdleAnimation()
    {
        StopAllCoroutines();

        StartCoroutine(MoleIdleAnimationLoop());
    }

    IEnumerator GiraffeIdleAnimationLoop()
    {
        myAnimator.speed = 1f;

        while(true)
        {
            // Both flags are reset at the top of each cycle, before the animations whose end
            // clears them are started.
            honkingNotFinished = true;
            shakeHandNotFinished = true;

            myAnimator.CrossFade("honkHorn", 0.2f);
            SoundManager.PlayWithInspectorVolume("horning", "CarSound");

            while (honkingNotFinished)
            {
                yield return null;
            }

            myAnimator.CrossFade("waitIdle", 0.2f);

            // The wait is split around the voice line. For example, with honkingWaitTime 4 a
            // giraffe waits 2 s, speaks, then waits 2 s before honking again.
            yield return new WaitForSeconds(honkingWaitTime / 2f);

            animalSoundName = "giraffeVoiceYohoo" + Mathf2.BetterRandomInt(1, 2).ToString();
            SoundManager.PlayWithInspectorVolume(animalSoundName, "CarSound");

            yield return new WaitForSeconds(honkingWaitTime / 2f);
        }
    }

    IEnumerator MoleIdleAnimationLoop()
    {
        myAnimator.speed = 1f;
       
        while(true)
        {
            honkingNotFinished = true;
            shakeHandNotFinished = true;

            myAnimator.CrossFade("honkHorn", 0.2f);
            SoundManager.PlayWithInspectorVolume("horning", "TractorSound");

            while (honkingNotFinished)
            {
                yield return null;
            }

            animalSoundName = "moleVoiceGrr" + Mathf2.BetterRandomInt(1, 3).ToString();
            SoundManager.PlayWithInspectorVolume(animalSoundName, "TractorSound");

            myAnimator.CrossFade("shakeFist", 0.2f);

            while (shakeHandNotFinished)
            {
                yield return null;
            }

            myAnimator.CrossFade("waitIdle", 0.2f);

            // The mole waits the full honkingWaitTime after shaking its fist, then honks again.
            yield return new WaitForSeconds(honkingWaitTime);
        }
    }

    public void OnHonkingFinished()
    {
        honkingNotFinished = false;
    }

    public void OnShakeFistFinished()
    {
        shakeHandNotFinished = false;
    }

    public void OnVehicleOutOfRange()
    {
        myAnimator.enabled = false;
    }

    public void OnVehicleInsideRange()
    {
        myAnimator.enabled = true;
    }

    public void CinematicPause()
    {
        StopAllCoroutines();
        // Unlike OnVehicleOutOfRange, the animator stays enabled but is frozen at speed 0.
        // PlayDriveIdle, PlayBumped or a new idle loop sets the speed back to 1.
        myAnimator.speed = 0f;
    }
}
