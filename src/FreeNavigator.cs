/*
 * Pans a camera across the ground plane by finger drag while activated. Update watches
 * GroundDirectionControl.isGroundTouched, starting FollowFinger on a new touch and stopping it on
 * release. Only one instance is kept in freeNavigator.
 */
using System.Collections;
using UnityEngine;

public class FreeNavigator : MonoBehaviour {
    public static FreeNavigator freeNavigator { get; private set; }

    public Camera followingCamera;
    public float speed = 2f;

    bool activated;

    GroundDirectionControl groundDirectionControl;

    void Awake() {
        if (freeNavigator == null) {
            freeNavigator = this;
        } else {
            // Destroy(this) removes only this duplicate component and leaves its GameObject in
            // place.
            Destroy(this);
        }
    }

    void Start() {
        groundDirectionControl = GroundDirectionControl.groundDirectionControl;
    }

    void OnDestroy() {
        if (freeNavigator == this) {
            freeNavigator = null;
        }
    }

    public void Activate() {
        activated = true;
    }

    public void Deactivate() {
        StopAllCoroutines();
        activated = false;
    }

    bool touching;
    void Update() {
        if (activated) {
            if (groundDirectionControl.isGroundTouched && !touching) {
                StartCoroutine(FollowFinger());
                touching = true;

            } else if (!groundDirectionControl.isGroundTouched) {
                StopAllCoroutines();
                touching = false;
            }
        }
    }

    IEnumerator FollowFinger() {
        Vector3 lastPosition = Input.mousePosition;
        // The first frame only records a baseline, so the first movement measures a full one-frame
        // drag.
        yield return null;

        while (true) {
            var newPosition = Input.mousePosition;

            // Screen x moves the camera along world x, and screen y moves it along world z. For
            // example, a 30-pixel drag at deltaTime 0.016 and speed 2 moves it 0.96 units.
            var cameraTranslation = (newPosition - lastPosition) * Time.deltaTime * speed;
            followingCamera.transform.Translate(new Vector3(cameraTranslation.x, 0, cameraTranslation.y), Space.World);

            lastPosition = newPosition;
            yield return null;
        }
    }
}
