/*
 * Marks an object as ground by moving it to the GroundType layer. Each touch is forwarded to
 * GroundDirectionControl.GroundTouched, which ignores it while deactivated.
 */
using UnityEngine;

[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class Ground : MonoBehaviour {
    public GroundTypeEnum groundType = GroundTypeEnum.Grass;

    void Start() {
        gameObject.layer = LayerMask.NameToLayer("GroundType");

        GetComponent<UnityInputDetectorBehaviour>().OnTouch += OnTouch;
    }

    void OnTouch(UnityInputDetectorTouch touch) {
        GroundDirectionControl.groundDirectionControl.GroundTouched();
    }
}
