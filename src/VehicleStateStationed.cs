/*
 * Stationed state for VehicleFSM. While entered, it returns the vehicle to driving when
 * OnObstacleOutOfRange fires. Exit removes that handler so it cannot fire from another state.
 */
using System.Collections;
using UnityEngine;

public class VehicleStateStationed : IVehicleState
{

    public VehicleStateStationed(Vehicle vehicle)
    {
        this.vehicle = vehicle;
        update = new Task(Update(), false);

    }

    public override IEnumerator Enter()
    {
        vehicle.OnObstacleOutOfRange += Resume;

        return base.Enter();
    }

    public override IEnumerator Exit()
    {
        vehicle.OnObstacleOutOfRange -= Resume;
        return base.Exit();
    }

    void Resume()
    {
        vehicle.GoToState(VehicleState.driving);
    }
}
