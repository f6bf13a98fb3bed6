/*
 * Drives a vehicle around a LeanTween path in repeated laps and stops it when the player or a
 * guide is ahead. Start spawns a giraffe or mole driver under animalInCarParent and links its
 * VehicleAnimalManager, which mirrors the vehicle's drive, wait and bump animations. Trigger and
 * collision callbacks pause or resume the tween. They also raise OnObstacleWithinRange and
 * OnObstacleOutOfRange, which the VehicleFSM states use to switch between driving and stationed.
 * isStopped, isBlocked and insideFrontCollider are shared by these callbacks and by the cinematic
 * pause, so the order of calls decides whether a vehicle waits or drives on.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[RequireComponent(typeof(VehicleFSM))]
public class Vehicle : ActivableObject
{
    /// <summary>
    /// Raised by the front trigger on every entry, and by a collision while not blocked.
    /// VehicleStateDriving listens to it to switch to stationed.
    /// </summary>
    public NotifyVisibility OnObstacleWithinRange;
    public NotifyVisibility OnObstacleOutOfRange;

    public LeanTweenPath m_LeanTweenPath;
    public TypeOfDrivingAnimal animalDriverType;

    public Animator myAnimator;
    public Transform animalInCarPos;
    public Transform animalInCarParent;

    public GameObject molePrefab;
    public GameObject giraffePrefab;

    [SerializeField] private bool m_StartAutomatically;
    /// <summary>
    /// Seconds for one full pass along the path; passed to every LeanTween.move call.
    /// </summary>
    [SerializeField] private float m_Duration;

    private VehicleFSM m_FSM;

    private GameObject animalGameObject;

    private Transform myTransform;

    /// <summary>
    /// True while the tween is paused. It guards the collider resize so the size changes once per
    /// pause.
    /// </summary>
    private bool isStopped;
    /// <summary>
    /// Set by trigger enter and exit. After a bump or a cinematic it decides whether the vehicle
    /// keeps waiting or drives on.
    /// </summary>
    private bool insideFrontCollider;
    /// <summary>
    /// Direction of the last lap, used to keep the direction on screen and to avoid two reversed
    /// laps in a row.
    /// </summary>
    private bool wasReversed;

    private Camera mainCamera;

    /// <summary>
    /// Set by ActivateObject and DeactivateObject. ResumeDriving and PauseDrivingForCinematic do
    /// nothing while it is false.
    /// </summary>
    private bool isActive;
    private bool isPlayingIdle;
    /// <summary>
    /// True between PauseDrivingForCinematic and ResumeAfterCinematic. During that time collision
    /// enter and trigger exit are ignored, but trigger enter still plays the wait animation.
    /// </summary>
    private bool isBlocked;

    private BoxCollider myBoxCollider;

    private VehicleAnimalManager vehicleAnimalManager;

    private void Start()
    {
        m_FSM = GetComponent<VehicleFSM>();

        if (m_StartAutomatically)
        {
            m_FSM.ChangeState(VehicleState.driving);
        }

        SpawnAnimalDriver();
        // The driver was attached with an identity local pose, so copying the anchor's world pose
        // onto the parent puts the driver at animalInCarPos.
        animalInCarParent.position = animalInCarPos.position;
        animalInCarParent.rotation = animalInCarPos.rotation;
        animalInCarParent.localScale = animalInCarPos.localScale;

        base.Start();

        mainCamera = Camera.main;
        myTransform = transform;
        myBoxCollider = GetComponent<BoxCollider>();

        // The animator stays off until ActivateObject or TurnOnAnimator enables it.
        myAnimator.enabled = false;
    }
  
    private void SpawnAnimalDriver()
    {
        // Only Giraffe and Mole are handled. Any other value leaves animalGameObject null.
        switch(animalDriverType)
        {
            case TypeOfDrivingAnimal.Giraffe:

                animalGameObject = Instantiate(giraffePrefab);
                break;

            case TypeOfDrivingAnimal.Mole:

                animalGameObject = Instantiate(molePrefab);
                break;
        }

        vehicleAnimalManager = animalGameObject.GetComponent<VehicleAnimalManager>();

        Transform animalTransform = animalGameObject.transform;

        animalTransform.parent = animalInCarParent;
        animalTransform.localPosition = Vector3.zero;
        animalTransform.localRotation = Quaternion.identity;
        animalTransform.localScale = Vector3.one;


        animalGameObject.GetComponent<VehicleAnimalManager>().Setup(this);
    }

    private void OnTriggerEnter(Collider col)
    {
        // Matches the player, a guide, or any child of a guide through its root tag.
        if (col.tag == "Player" || col.tag == "Guide" || col.transform.root.tag == "Guide")
        {
            StopAllCoroutines();

            OnObstacleWithinRange?.Invoke();
            insideFrontCollider = true;

            PlayWaitAnim();
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Player" || other.collider.tag == "Guide" || other.transform.root.tag == "Guide")
        {
            if (!isBlocked)
            {
                OnObstacleWithinRange?.Invoke();
                StopAllCoroutines();

                // thisCollider is the vehicle's own collider in the first contact. Only hits on
                // the collider tagged CarBumpCollider pause the tween, run the bump sequence and
                // play the bump sound for the driver type. Any other contact just shows the wait
                // animation.
                if (other.contacts[0].thisCollider.tag == "CarBumpCollider")
                {
                    PauseDriving();
                    PlayBumpAnim();

                    if (animalDriverType == TypeOfDrivingAnimal.Giraffe)
                    {
                        SoundManager.PlayWithInspectorVolume("bump", "CarSound");
                    }
                    else if(animalDriverType == TypeOfDrivingAnimal.Mole)
                    {
                        SoundManager.PlayWithInspectorVolume("bump", "TractorSound");
                    }
                }
                else 
                {
                    PlayWaitAnim();
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player" || other.tag == "Guide" || other.transform.root.tag == "Guide")
        {
            if (!isBlocked)
            {
                StopAllCoroutines();

                OnObstacleOutOfRange?.Invoke();

                ResumeDriving();
            }

            insideFrontCollider = false;
        }
    }

    public override void ActivateObject()
    {
        base.ActivateObject();

        myAnimator.enabled = true;

        GoToState(VehicleState.driving);
        isActive = true;
    }

    public override void DeactivateObject()
    {
        base.DeactivateObject();

        myAnimator.enabled = false;

        GoToState(VehicleState.stationed);
        isActive = false;
    }

    public void GoToState(VehicleState state)
    {
        m_FSM.ChangeState(state);
    }

    /// <summary>
    /// Stopping lengthens the box collider by 1 on z, and ResumeDriving shrinks it by the same
    /// amount only when the vehicle was stopped, so repeated calls do not change it further.
    /// </summary>
    public void PauseDriving()
    {
        if (!isStopped)
        {
            LeanTween.pause(gameObject);
            isStopped = true;
            myBoxCollider.size = GetComponent<BoxCollider>().size + new Vector3(0f, 0f, 1f);
        }
    }

    public void PauseDrivingForCinematic()
    {
        // Inactive vehicles return here, so isBlocked stays false for them and
        // ResumeAfterCinematic's resume also returns early.
        if (!isActive)
            return;

        StopAllCoroutines();

        isBlocked = true;

        if (!isStopped)
        {
            LeanTween.pause(gameObject);
            isStopped = true;
            myBoxCollider.size = GetComponent<BoxCollider>().size + new Vector3(0f, 0f, 1f);
        }

        // Speed 0 freezes the vehicle in its current pose. PlayDrivingAnim, PlayWaitAnim and
        // PlayBumpAnim set it back to 1.
        myAnimator.speed = 0f;

        vehicleAnimalManager.CinematicPause();

        StopDrivingSounds();
    }

    private void StopDrivingSounds()
    {
        if (animalDriverType == TypeOfDrivingAnimal.Giraffe)
        {
            SoundManager.Stop("driving", "CarSound");
        }
        else if (animalDriverType == TypeOfDrivingAnimal.Mole)
        {
            SoundManager.Stop("driving", "TractorSound");
        }
    }

    public void ResumeAfterCinematic()
    {
        isBlocked = false;

        // If the wait animation was playing and an obstacle is still in front, the vehicle keeps
        // waiting. Otherwise it resumes, which restarts movement only when the vehicle is active
        // and stopped.
        if (isPlayingIdle && insideFrontCollider)
        {
            PlayWaitAnim();
        }
        else
        {
            ResumeDriving();
        }
    }

    public void ResumeDriving()
    {
        if (!isActive)
            return;

        if (isStopped)
        {
            LeanTween.resume(gameObject);
            isStopped = false;
            myBoxCollider.size = GetComponent<BoxCollider>().size - new Vector3(0f, 0f, 1f);

            // The looping driving sound restarts only when a real pause ends, not on every call.
            if(animalDriverType == TypeOfDrivingAnimal.Giraffe)
            {
                SoundManager.PlayWithInspectorVolume("driving", "CarSound", true);
            }
            else if(animalDriverType == TypeOfDrivingAnimal.Mole)
            {
                SoundManager.PlayWithInspectorVolume("driving", "TractorSound", true);
            }
        }

        PlayDrivingAnim();

        // This cancels a running CarBumpAnim, so resuming cuts the bump sequence short.
        StopAllCoroutines();
    }

    /// <summary>
    /// Starts one lap. Inside the extended viewport the previous direction is kept, so the vehicle
    /// is not seen turning around. Off screen, Random.Range(0, 3) returns 0, 1 or 2 and only 2
    /// passes, so a forward lap is followed by a reversed one with a one-in-three chance, and a
    /// reversed lap is always followed by a forward one.
    /// </summary>
    public void StartDriving()
    {
        LeanTweenParams hash = new LeanTweenParams();
        // LeanTween calls the method named here when the lap ends. OnDrivingComplete starts the
        // next lap, so driving loops until the tween is paused.
        hash.onComplete = "OnDrivingComplete";
        hash.orientToPath = true;

        if (IsInViewport(myTransform.position, 5f))
        {
            if (wasReversed)
            {
                LeanTween.move(gameObject, ReversePath(), m_Duration, hash.ToHash());
            }
            else
            {
                LeanTween.move(gameObject, m_LeanTweenPath.vec3, m_Duration, hash.ToHash());
            }
        }
        else
        {
            if (Random.Range(0, 3) > 1 && !wasReversed)
            {
                LeanTween.move(gameObject, ReversePath(), m_Duration, hash.ToHash());
                wasReversed = true;
            }
            else
            {
                wasReversed = false;
                LeanTween.move(gameObject, m_LeanTweenPath.vec3, m_Duration, hash.ToHash());
            }
        }

        PlayDrivingAnim();

        if(animalDriverType == TypeOfDrivingAnimal.Giraffe)
        {
            SoundManager.PlayWithInspectorVolume("driving", "CarSound", true);
        }
        else if(animalDriverType == TypeOfDrivingAnimal.Mole)
        {
            SoundManager.PlayWithInspectorVolume("driving", "TractorSound", true);
        }
    }

    /// <summary>
    /// Copies the path points into a new list and reverses that, leaving m_LeanTweenPath.vec3 in
    /// its original order.
    /// </summary>
    private Vector3[] ReversePath()
    {
        var points = new System.Collections.Generic.List<Vector3>(m_LeanTweenPath.vec3);
        points.Reverse();

        return points.ToArray();
    }

    private void OnDrivingComplete()
    {
        StartDriving();
    }

    private void PlayDrivingAnim()
    {
        isPlayingIdle = false;

        myAnimator.speed = 1f;

        myAnimator.CrossFade("drivingIdle", 0.2f);
        vehicleAnimalManager.PlayDriveIdle();
    }
    
    private void PlayWaitAnim()
    {
        isPlayingIdle = true;

        myAnimator.speed = 1f;

        myAnimator.CrossFade("waitIdle", 0.2f);
        vehicleAnimalManager.PlayWaitIdle();
    }
    
    private void PlayBumpAnim()
    {
        isPlayingIdle = false;

        myAnimator.speed = 1f;

        StopAllCoroutines();

        StartCoroutine(CarBumpAnim());

        vehicleAnimalManager.PlayBumped();
    }
    
    /// <summary>
    /// Bump sequence: one second in bumped, one second in waitIdle, then drive on if nothing is in
    /// the front trigger, otherwise keep waiting.
    /// </summary>
    IEnumerator CarBumpAnim()
    {
        myAnimator.CrossFade("bumped", 0.2f);

        yield return new WaitForSeconds(1.0f);

        myAnimator.CrossFade("waitIdle", 0.2f);

        yield return new WaitForSeconds(1.0f);

        if (!insideFrontCollider)
        {
            ResumeDriving();
        }
        else
        {
            PlayWaitAnim();
        }
    }

    private bool IsInViewport(Vector3 point, float offset)
    {
        // Viewport coordinates run from 0 to 1 across the screen, so an offset of 5 accepts -5 to
        // 6. For example, a point at x = -3, three screen widths to the left, still counts as
        // inside.
        Vector3 p = mainCamera.WorldToViewportPoint(point);

        if (p.x < 1 + offset && p.x > 0 - offset && p.y < 1 + offset && p.y > 0 - offset)
            return true;

        return false;
    }

    public void TurnOnAnimator()
    {
        myAnimator.enabled = true;
        vehicleAnimalManager.OnVehicleInsideRange();
    }

    public void TurnOffAnimator()
    {
        // Vehicles within the extended viewport keep animating; only vehicles beyond it have both
        // animators switched off.
        if (IsInViewport(myTransform.position, 5f))
            return;

        myAnimator.enabled = false;
        vehicleAnimalManager.OnVehicleOutOfRange();
    }
}
