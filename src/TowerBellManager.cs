/*
 * Rings a bell each time it has been activated pandaTresspassRequiredToRing times, ignoring
 * activations while a ring is running. A ring cancels earlier tweens, coroutines and sound, then a
 * coroutine swings the bell about its starting X angle and plays the sound once per
 * back-and-forth, before returning it to its start pose.
 */
using UnityEngine;
using System.Collections;

public class TowerBellManager : ActivableObject {

    public float defaultVolume;
    public int numberOfBellRingsEachTime;
    public float lenghtOfTheBellSound;
    public float pandaTresspassRequiredToRing;

    Transform myTransform;
    Vector3 defaultEulerAnglesForThisTransform;

    float bellRotationDuration = 0;

    int currentPandaTresspasCount;

    bool isRinging;

    float offsetForScreenPos = 0.05f;

    public void Start()
    {
        base.Start();

        myTransform = transform;
        defaultEulerAnglesForThisTransform = myTransform.localEulerAngles;
        // Each half swing lasts half the sound's length.
        bellRotationDuration = lenghtOfTheBellSound / 2;
    }

    public override void ActivateObject()
    {
        base.ActivateObject();

        if (isRinging)
        {
            return;
        }

        currentPandaTresspasCount++;

        // Counts start at 1 after the increment, so this needs a whole number of at least 1 to
        // ever match.
        if (currentPandaTresspasCount == pandaTresspassRequiredToRing)
        {
            // Play sound and animation
            PlaySoundAndRotateBell(numberOfBellRingsEachTime);
            currentPandaTresspasCount = 0;
        }
    }

    void PlaySoundOnce()
    {
        SoundManager.Play("BellSound", "BellSoundDictionary", defaultVolume);
    }

    void CancelRotation()
    {
        LeanTween.cancel(gameObject);
        StopAllCoroutines();
    }

    void StopPlayingSound()
    {
        SoundManager.Stop("BellSound", "BellSoundDictionary");
    }

    void CancelAllFunctions()
    {
        CancelRotation();
        StopPlayingSound();
    }

    public void PlaySoundAndRotateBell(int rotationRepetitions)
    {
        CancelAllFunctions();
        StartCoroutine(PlaySoundAndRotateBellCourotine(rotationRepetitions));
    }

    public IEnumerator PlaySoundAndRotateBellCourotine(int rotationTimes) {
        isRinging = true;
        float loopLength = rotationTimes * 2;
        bool rotate = true;
	    bool playSound = true;
        // With 2 rings and a 2 s sound, four 1 s swings go to -40, +40, -40, +40 degrees off the
        // start X, the sound playing after the 1st and 3rd; the bell is back by 5 s.
        for(int i =0; i<loopLength; i++)
        {
            if (rotate)
            {
                playSound = true;
	            // Targets are absolute, so a swing from -40 to +40 covers 80 degrees.
	            LeanTween.rotateLocal(gameObject, new Vector3(defaultEulerAnglesForThisTransform.x - 40, defaultEulerAnglesForThisTransform.y, defaultEulerAnglesForThisTransform.z), bellRotationDuration, new Hashtable());
            }
            else
            {
                LeanTween.rotateLocal(gameObject, new Vector3(defaultEulerAnglesForThisTransform.x + 40, defaultEulerAnglesForThisTransform.y, defaultEulerAnglesForThisTransform.z), bellRotationDuration, new Hashtable());
            }

			yield return new WaitForSeconds(bellRotationDuration);
			
			if(playSound) { PlaySoundOnce(); playSound= false; }
	        rotate = !rotate;
        }

        LeanTween.rotateLocal(gameObject, defaultEulerAnglesForThisTransform, bellRotationDuration, new Hashtable());
        yield return new WaitForSeconds(bellRotationDuration);

		// Only from here do activations count again.
		isRinging = false;
    }
}
