/*
 * Scrolls _DistortionDelta on the shared puddle material over time and writes the starting value
 * back on destroy, since shared material changes reach every user of it.
 */
using UnityEngine;

public class PuddleShaderController : MonoBehaviour {

    Material puddleMat;
    private float initialDistortionDelta;

    void Start() {
        puddleMat = GetComponent<Renderer>().sharedMaterial;
        initialDistortionDelta = puddleMat.GetFloat("_DistortionDelta");
    }

    void Update() {
        float newdistortiondelta = 0.29f * Time.timeSinceLevelLoad;
        // At 10 s the raw 2.9 wraps to 0.9.
        if (newdistortiondelta > 1) {
            newdistortiondelta -= Mathf.Floor(newdistortiondelta);
        }
        puddleMat.SetFloat("_DistortionDelta", newdistortiondelta);
    }


    void OnDestroy() {
        puddleMat.SetFloat("_DistortionDelta", initialDistortionDelta);
    }
}
