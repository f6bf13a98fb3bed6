/*
 * Switches a vehicle's ground particles between grass and mud when it enters a trigger that
 * carries VehicleParticleColType; grass is on from Start. Each Activate method first turns the
 * other set off, so at most one set has emission enabled.
 */
using UnityEngine;

public class VehicleParticleManager : MonoBehaviour
{
    public ParticleSystem[] grassParticles;
    public ParticleSystem[] mudParticles;

    public void Start()
    {
        ActivateGrassParticles();
    }

    void OnTriggerEnter(Collider col)
    {
        // Only entering a trigger switches the set. Leaving a ground area keeps its particles
        // until another area is entered.
        if (col.GetComponent<VehicleParticleColType>())
        {
            switch (col.GetComponent<VehicleParticleColType>().groundType)
            {
                case VehicleParticleColType.GroundType.Grass:

                    ActivateGrassParticles();
                    break;

                case VehicleParticleColType.GroundType.Mud:

                    ActivateMudParticles();
                    break;
            }
        }
    }

    public void ActivateGrassParticles()
    {
        DeactivateMudParticles();

        for (int j = 0; j < grassParticles.Length; j++)
        {
            grassParticles[j].enableEmission = true;
        }
    }

    public void DeactivateGrassParticles()
    {
        for (int j = 0; j < grassParticles.Length; j++)
        {
            grassParticles[j].enableEmission = false;
        }
    }

    public void ActivateMudParticles()
    {
        DeactivateGrassParticles();

        for (int j = 0; j < mudParticles.Length; j++)
        {
            mudParticles[j].enableEmission = true;
        }
    }

    public void DeactivateMudParticles()
    {
        for (int j = 0; j < mudParticles.Length; j++)
        {
            mudParticles[j].enableEmission = false;
        }
    }
}
