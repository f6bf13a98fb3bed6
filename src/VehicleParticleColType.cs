/*
 * Marks a ground area as grass or mud for vehicle particles, and hides its renderer at start.
 */
using UnityEngine;

public class VehicleParticleColType : MonoBehaviour
{
    public enum GroundType
    {
        Grass,
        Mud
    }

    public GroundType groundType;

    public void Start()
    {
        GetComponent<Renderer>().enabled = false;
    }
}
