/*
 * Pauses and resumes every Vehicle below this object for cinematics, reached through a static
 * instance. The vehicle list is collected once in Start, so vehicles added as children later are
 * not included. OnDestroy clears instance and destroys the materials of all child skinned mesh
 * renderers.
 */
using UnityEngine;

public class VehicleCinematicManager : MonoBehaviour
{
    public static VehicleCinematicManager instance;

    private Vehicle[] drivingVehicles;

    private void Start()
    {
        // If several managers exist, instance holds whichever one ran Start last.
        instance = this;
        drivingVehicles = GetComponentsInChildren<Vehicle>();
    }

    public void DisableVehicles()
    {
        for(int i = 0; i < drivingVehicles.Length; i++)
        {
            drivingVehicles[i].PauseDrivingForCinematic();
        }
    }

    public void EnableVehicles()
    {
        for (int i = 0; i < drivingVehicles.Length; i++)
        {
            drivingVehicles[i].ResumeAfterCinematic();
        }
    }

    public void OnDestroy()
    {
        instance = null;
        var renderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        Debug.Log("OnDestroy called: " + renderers.Length);
        for (int x = 0; x < renderers.Length; x++)
        {
            for (int y = 0; y < renderers[x].materials.Length; y++)
            {
                Destroy(renderers[x].materials[y]);
                Debug.Log("Destroyed material: " + renderers[x].materials[y].name);
            }
        }        
    }

}
