/*
 * A trigger volume that turns emission of the assigned particle system on or off, per triggerType,
 * when a collider tagged Player enters it.
 */
using UnityEngine;

public class SkyFallingLeavesTrigger : MonoBehaviour {

    public enum TriggerType { TurnOn, TurnOff }

    public TriggerType triggerType;

    public ParticleSystem particleSystem;

    private void Start() {
        // Every trigger, whatever its type, switches emission off at Start.
        particleSystem.enableEmission = false;
    }

    void OnTriggerEnter(Collider col)
    {
        // Leaving the volume does nothing; only entry acts.
        if (col.tag == "Player")
        {
            switch (triggerType)
            {
                case TriggerType.TurnOn:
                    TurnOnParticles();
                    break;
                case TriggerType.TurnOff:
                    TurnOffParticles();
                    break;
            }
        }
    }

    void TurnOnParticles() {
        particleSystem.enableEmission = true;
    }

    void TurnOffParticles()
    {
        particleSystem.enableEmission = false;
    }
}
