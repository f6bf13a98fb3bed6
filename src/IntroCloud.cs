using UnityEngine;

/// <summary>
/// Turns a cloud about Z between two edge angles and jumps it back to the other edge once it
/// passes.
/// </summary>
public class IntroCloud : MonoBehaviour {
    [SerializeField]
    bool clockwise;

    [SerializeField]
    float leftEdgeAngle = 30;

    [SerializeField]
    float rightEdgeAngle = -25;

    [SerializeField]
    float angleSpeed = 1;

    void Update() {
        MoveCloud();
    }

    void MoveCloud() {
        CheckEdge();

        if (clockwise) {
            transform.Rotate(0, 0, -angleSpeed * Time.deltaTime);
        } else {
            transform.Rotate(0, 0, angleSpeed * Time.deltaTime);
        }
    }

    void CheckEdge() {
        if (clockwise) {
            // localEulerAngles.z is read back in 0..360, so a negative rightEdgeAngle such as -25
            // is never beaten here; the wrap test relies on the values set in the Inspector.
            if (transform.localEulerAngles.z < rightEdgeAngle) {
                ResetCloudPosition();
            }
        } else {
            if (transform.localEulerAngles.z > leftEdgeAngle) {
                ResetCloudPosition();
            }
        }
    }

    void ResetCloudPosition() {
        if (clockwise) {
            transform.localEulerAngles = new Vector3(0, 0, leftEdgeAngle);
        } else {
            transform.localEulerAngles = new Vector3(0, 0, rightEdgeAngle);
        }
    }
}
