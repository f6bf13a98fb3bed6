/*
 * Each frame copies two targets' world positions onto the start and end transforms, so those
 * points follow moving objects.
 */
using UnityEngine;

public class BearBirdJumpingManager : MonoBehaviour 
{
    public Transform pathStartTarget;
    public Transform pathStartTransform;

    public Transform pathEndTarget;
    public Transform pathEndTransform;

    void Update()
    {
        pathStartTransform.position = pathStartTarget.position;
        pathEndTransform.position = pathEndTarget.position;
    }
}
