/*
 * Switches the elephant's sweat on and off. Start finds two child particle systems by exact name,
 * one for standing and one for lying down. TriggerSweat sets emission on just the one chosen by
 * the posture flag.
 */
using UnityEngine;

public class SweatController : MonoBehaviour {

    ParticleSystem standParticle;
    ParticleSystem laydownParticle;

    void Start () {
        // These must be direct children with exactly these names; they are looked up once, in
        // Start.
        standParticle = transform.FindChild("StandParticle").GetComponent<ParticleSystem>();
        laydownParticle = transform.FindChild("LayDownParticle").GetComponent<ParticleSystem>();
    }
    

    void Update () {
	
	}

    /// <summary>
    /// The first argument picks the particle and the second sets its emission; for example,
    /// TriggerSweat(true, false) stops only the lying-down sweat and leaves the standing one
    /// unchanged.
    /// </summary>
    public void TriggerSweat (bool isAnimalLayeddown, bool trigger)
    {
        if (!isAnimalLayeddown) {
            standParticle.enableEmission = trigger;
        } else {
            laydownParticle.enableEmission = trigger;
        }
    }
}
