/*
 * Places and animates the bird that sits with the bear. Start records the bird's parent, world
 * position and local angles, which GoToTheNest and Reset use to hand the bird back, while
 * StartFlying snaps it onto a given transform. Each frame, Update mirrors
 * rendererToKeepInMind.enabled onto the bird's active state. The Play methods cross-fade its
 * animator between named states.
 */
using UnityEngine;

public class BearBirdAnimManager : MonoBehaviour 
{
    public Transform myTransform;
    public float rotationTime;
    public float jumpTime;
    public float flyingTime;

    public BearStateGoingPlayBird bearStateGoingPlayBird;
    public BearStatePlayWithBird bearStatePlayBird;

    public LeanTweenPath pathToBear;
    public LeanTweenPath pathToNest;
    public LeanTweenPath jumpPathToOtherHand;
    public LeanTweenPath jumpPathToBasicHand;

    public Animator myAnimator;


    public GameObject birdObject;
    public Renderer rendererToKeepInMind;

    bool isActive = false;

    Transform birdDefaultTransformParent;
    Vector3 birdDefaultPos;
    Vector3 defaultEulerAngles;

    /// <summary>
    /// Must run before Reset or GoToTheNest, which reuse the parent, position and angles captured
    /// here.
    /// </summary>
    public void Start()
    {
        myTransform = transform;
        birdDefaultTransformParent = transform.parent;
        birdDefaultPos = myTransform.position;
        defaultEulerAngles = myTransform.localEulerAngles;
        myAnimator.Play("idle");
    }

    /// <summary>
    /// Reparents with no tween: the bird and the animator's transform are zeroed locally, so both
    /// sit exactly on targetPos at once.
    /// </summary>
    public void StartFlying(Transform targetPos)
    {
        myTransform.parent = targetPos;

        myTransform.localPosition = Vector3.zero;
        myTransform.localRotation = Quaternion.identity;

        myAnimator.transform.localPosition = Vector3.zero;
        myAnimator.transform.localRotation = Quaternion.identity;

    }

    /// <summary>
    /// Acts only on a change, so MakeActive or MakeDisabled runs once per switch; a HideEventBird
    /// toggle that disagrees with the renderer is reversed on the next frame.
    /// </summary>
    public void Update()
    {
        if (rendererToKeepInMind.enabled && !isActive)
        {
            MakeActive();
        }
        else if(!rendererToKeepInMind.enabled && isActive)
        {
            MakeDisabled();
        }
    }

    public void GoToTheNest()
    {
        PlayIdle();
        // Setting Transform.parent keeps the world position, so the bird stays where it is; only
        // Reset moves it back to its recorded start.
        myTransform.parent = birdDefaultTransformParent;
    }

    public void PlayFlyAnimation()
    {
        myAnimator.CrossFade("BirdFly",0.5f);
    }

    public void HideEventBird()
    {
        if (isActive)
        {
            MakeDisabled();
        }
        else
        {
            MakeActive();
        }
    }

    public void NormalAnimOnBearHand()
    {

    }

    public void NormalAnimOnBearHandFinished()
    {

    }

    public void PlaySmoothAnimation()
    {
        myAnimator.CrossFade("holdBirdA", 0.1f);
    }

    public void PlayWaving()
    {
        myAnimator.CrossFade("BirdWave", 0.1f);
    }

    public void WavingFinished()
    {
        myAnimator.CrossFade("BirdFly", 0.5f);
    }

    public void PlayIdle()
    {
        myAnimator.CrossFade("idle", 0.1f);
    }

    public void Reset()
    {
        myAnimator.StopPlayback();
        LeanTween.cancel(gameObject);
        myTransform.parent = birdDefaultTransformParent;
        myTransform.position = birdDefaultPos;
        myTransform.localEulerAngles = defaultEulerAngles;
    }

    public void MakeDisabled()
    {
        myAnimator.speed = 0;
        birdObject.SetActive(false);
        isActive = false;
    }

    public void MakeActive()
    {
        myAnimator.speed = 1;
        birdObject.SetActive(true);
        isActive = true;
    }
}
