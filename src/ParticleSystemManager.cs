/*
 * Plays the attached particle system while activated and stops it otherwise.
 */
using UnityEngine;

public class ParticleSystemManager : ActivableObject {

    ParticleSystem myParticleSystem;

    // Use this for initialization
    void Start()
    {
        // Fetched and stopped before base.Start, so the deactivation it triggers already reaches
        // the system.
        myParticleSystem = GetComponent<ParticleSystem>();
        myParticleSystem.Stop();
        base.Start();
    }

    public override void ActivateObject()
    {
        base.ActivateObject();
        if (myParticleSystem != null)
        {
            myParticleSystem.Play();
        }
    }

    public override void DeactivateObject()
    {
        base.DeactivateObject();
        if (myParticleSystem != null)
        {
            myParticleSystem.Stop();
        }
    }

}
