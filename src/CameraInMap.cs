/*
 * Moves the map camera onto a PandaFollower and back. AttachToPanda parents the camera to the
 * follower, copies the follower's cameraPosition pose and sets a narrower field of view.
 * DetachFromPanda only unparents it. Both toggle an optional SmartCamera.
 */
using UnityEngine;

public class CameraInMap : MonoBehaviour {
    [SerializeField]
    PandaFollower objectFollowingPanda;

    public float followingPandaFov = 20;

    public void AttachToPanda() {
        // With no follower assigned, the call does nothing, and SmartCamera is left alone too.
        if (objectFollowingPanda) {
            transform.parent = objectFollowingPanda.transform;
            transform.position = objectFollowingPanda.cameraPosition.position;
            transform.rotation = objectFollowingPanda.cameraPosition.rotation;
            GetComponent<Camera>().fieldOfView = followingPandaFov;

            if( GetComponent<SmartCamera>() != null ) {
                GetComponent<SmartCamera>().enabled = true;
            }
        }
    }

    public void DetachFromPanda() {
        // Assigning the parent keeps the camera's world pose, so it stays where it was.
        transform.parent = null;

        if (GetComponent<SmartCamera>() != null) {
            GetComponent<SmartCamera>().enabled = false;
        }
    }
}
