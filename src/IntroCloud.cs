/*
 * Swings a cloud around its local z axis at angleSpeed degrees per second. Once it passes the far
 * edge angle, it jumps back to the start edge, so it loops across the sky. Clockwise clouds run
 * from leftEdgeAngle down to rightEdgeAngle, and others run the reverse way.
 */
using UnityEngine;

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
        // localEulerAngles.z is read back in 0..360; the edges may be negative, so compare the
        // signed angle.
        var angle = transform.localEulerAngles.z;
        if (angle > 180) {
            // For example, a read-back angle of 350 becomes -10, which can then be compared with
            // an edge of -25.
            angle -= 360;
        }

        if (clockwise) {
            if (angle < rightEdgeAngle) {
                ResetCloudPosition();
            }
        } else {
            if (angle > leftEdgeAngle) {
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
