/*
 * Tracks whether a drag that began on Ground is still held, and where it currently points.
 * Ground's touch event sets isGroundTouched. Each Update while mouse button 0 stays down, a ray
 * from Camera.main through the pointer (up to 200 units, limited to bitmask) updates
 * positionTouched when it hits an object with a Ground component. Releasing the button clears the
 * flag. One instance is kept in groundDirectionControl.
 */
using System.Collections;
using UnityEngine;

public class GroundDirectionControl : MonoBehaviour {
    public static GroundDirectionControl groundDirectionControl { get; private set; }

    public LayerMask bitmask;

    public Vector3 positionTouched { get; private set; }

    public bool isGroundTouched { get; private set; }

    public bool activated = true;

    RaycastHit hit;
    Ray ray;

    void Awake() {
        if (groundDirectionControl == null) {
            groundDirectionControl = this;
        } else {
            Destroy(this);
        }
    }

    void OnDestroy() {
        if (groundDirectionControl == this) {
            groundDirectionControl = null;
        }
    }

    /// <summary>
    /// Only gates new touches in GroundTouched; a drag already in progress keeps updating until
    /// release.
    /// </summary>
    public void ToggleActivate(bool b) {
        activated = b;
    }

    void Start() {
        isGroundTouched = false;
    }

    public void GroundTouched() {
        if (activated) {
            isGroundTouched = true;
        }
    }

    void Update() {
        if (isGroundTouched) {
            if (Input.GetMouseButton(0)) {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit, 200, bitmask)) {
                    // A miss, or a hit on something without Ground, leaves positionTouched at its
                    // last value.
                    if (hit.transform.GetComponent<Ground>() != null) {
                        positionTouched = hit.point;
                        isGroundTouched = true;
                    }
                }
            } else {
                isGroundTouched = false;
            }
        }
    }

    IEnumerator UpdateGroundTouchedPosition() {
        while (true) {
            if (Input.GetMouseButton(0)) {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 200, bitmask)) {
                    if (hit.transform.GetComponent<Ground>() != null) {
                        positionTouched = hit.point;
                        isGroundTouched = true;
                    }
                }

                yield return new WaitForSeconds(0.1f);

            } else {
                isGroundTouched = false;
                break;
            }
        }
    }
}
