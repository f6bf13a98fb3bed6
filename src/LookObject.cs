/*
 * Turns rotatingObject toward a target after the animator has posed it, using four states. Looking
 * eases toward the target while it lies within maximumAngle of the head's horizontal facing.
 * MaintainOrientation holds the last direction. StoppingLooking eases back to the animated pose.
 * NotLooking leaves the animation untouched. lastLookingDirection carries the blended direction
 * between frames, because the animator resets the transform each frame.
 */
using UnityEngine;

public class LookObject : MonoBehaviour
{
    public Transform rotatingObject;
    private Transform target;

    public Transform headFrontDirection;

    public bool isWatchingTarget
    {
        get;
        private set;
    }

    /// <summary>
    /// When set, the target's height is flattened to the head's, so only horizontal turning
    /// happens.
    /// </summary>
    public bool isYAxelOnly;
    public float rotationSpeed = 3;
    /// <summary>
    /// In degrees, measured only on the horizontal plane between the head's facing and the
    /// direction to the target.
    /// </summary>
    public float maximumAngle = 90;

    private Vector3 lastLookingDirection;

    private LookingState lookingState = LookingState.NotLooking;

    private enum LookingState
    {
        Looking,
        MaintainOrientation,
        StoppingLooking,
        NotLooking
    }

    private Vector3 mecanimOrientation;

    /// <summary>
    /// These public wrappers let HumanoidLookObjectManager run the component while it is disabled.
    /// </summary>
    public void ManualStart()
    {
        Start();
    }

    void Start()
    {
        isWatchingTarget = false;
    }

    public void StartLookAtTarget(Transform aTarget)
    {
        target = aTarget;
        // Seeding with the current facing makes the first slerp start from the animated pose.
        lastLookingDirection = rotatingObject.forward;
        lookingState = LookingState.Looking;
    }

    public void MaintainOrientation()
    {
        if(lookingState == LookingState.Looking)
        {
            lookingState = LookingState.MaintainOrientation;
        }
    }

    public void StopLookingAtTarget()
    {
        if(lookingState == LookingState.Looking || lookingState == LookingState.MaintainOrientation)
        {
            isWatchingTarget = false;
            lookingState = LookingState.StoppingLooking;
        }
    }

    public void ManualLateUpdate()
    {
        LateUpdate();
    }

    void LateUpdate()
    {
        // Read before any override this frame, so it is the animator's pose. StoppingLooking eases
        // back to it.
        mecanimOrientation = rotatingObject.forward;

        switch(lookingState)
        {
            case LookingState.Looking:
                Vector3 targetPosition = target.position;
                if(isYAxelOnly)
                {
                    targetPosition.y = headFrontDirection.position.y;
                }

                Vector3 lookingDirection = targetPosition - headFrontDirection.position;

                Vector3 currentLookDirection = new Vector3(headFrontDirection.forward.x, 0, headFrontDirection.forward.z);
                Vector3 newLookDirection = new Vector3(lookingDirection.normalized.x, 0, lookingDirection.normalized.z);

                if ( Vector3.Angle (currentLookDirection, newLookDirection) < maximumAngle )
                {
                    // t = deltaTime × rotationSpeed, for example 0.0167 × 3 ≈ 0.05. Each frame
                    // therefore covers about 5% of the remaining angle, an easing rather than a
                    // fixed speed.
                    rotatingObject.forward = Vector3.Slerp(lastLookingDirection, lookingDirection.normalized, Time.deltaTime * rotationSpeed);
                    isWatchingTarget = true;
                }
                else
                {
                    // When the target is outside the cone, the object eases back toward the head's
                    // own front direction.
                    rotatingObject.forward = Vector3.Slerp(lastLookingDirection, headFrontDirection.forward, Time.deltaTime * rotationSpeed);
                    isWatchingTarget = false;
                }

                lastLookingDirection = rotatingObject.forward;
                
                break;

            case LookingState.MaintainOrientation:
                rotatingObject.forward = lastLookingDirection;
                break;

            case LookingState.StoppingLooking:
                // Within 0.001 degrees of the animated pose counts as arrived. The state then
                // drops to NotLooking and stops overriding.
                if(Vector3.Angle(lastLookingDirection, mecanimOrientation) > 0.001f)
                {
                    rotatingObject.forward = Vector3.Slerp(lastLookingDirection, mecanimOrientation, Time.deltaTime * rotationSpeed);
                    isWatchingTarget = false;
                }
                else
                {
                    lookingState = LookingState.NotLooking;
                }
                lastLookingDirection = rotatingObject.forward;
                break;
        }
    }
}
