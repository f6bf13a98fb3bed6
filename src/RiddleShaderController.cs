using UnityEngine;

/// <summary>
/// Scrolls two distortion properties on the shared material at different speeds and restores both
/// starting values on destroy.
/// </summary>
public class RiddleShaderController : MonoBehaviour {

    Material riddleMat;
    private float initialDistortionDelta1;
    private float initialDistortionDelta2;

    void Start() {
        riddleMat = GetComponent<Renderer>().sharedMaterial;
        initialDistortionDelta1 = riddleMat.GetFloat("_DistortionDelta");
        initialDistortionDelta2 = riddleMat.GetFloat("_DistortionDelta2");
    }

    void Update() {
        float newdistortiondelta1 = -0.01f * Time.timeSinceLevelLoad;
        // Only wraps below -1: at 130 s the raw -1.3 becomes 0.7, so after 100 s the value is
        // positive, while before it runs from 0 down to -1.
        if (newdistortiondelta1 < -1 ) {
            newdistortiondelta1 -= Mathf.Floor(newdistortiondelta1);
        }
        riddleMat.SetFloat("_DistortionDelta", newdistortiondelta1);

        float newdistortiondelta2 = 0.25f * Time.timeSinceLevelLoad;
        if (newdistortiondelta2 > 1) {
            // At 5 s the raw 1.25 wraps to 0.25.
            newdistortiondelta2 -= Mathf.Floor(newdistortiondelta2);
        }
        riddleMat.SetFloat("_DistortionDelta2", newdistortiondelta2);
    }


    void OnDestroy() {
        riddleMat.SetFloat("_DistortionDelta", initialDistortionDelta1);
        riddleMat.SetFloat("_DistortionDelta2", initialDistortionDelta2);

    }
}
