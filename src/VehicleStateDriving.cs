/*
 * Driving state for VehicleFSM. On entry it starts a new lap if no tween runs on the vehicle, or
 * otherwise resumes the paused one, and it turns the animators on. While active it moves to
 * stationed when an obstacle comes within range. On exit it pauses driving, switches the animators
 * off if the vehicle is out of view, and drops that subscription.
 */
using System.Collections;
using UnityEngine;

public class VehicleStateDriving : IVehicleState
{

    public VehicleStateDriving(Vehicle vehicle)
    {
        this.vehicle = vehicle;
        update = new Task(Update(), false);

    }

    public override IEnumerator Enter()
    {
        if (!LeanTween.isTweening(vehicle.gameObject))
        {
            vehicle.StartDriving();
            vehicle.TurnOnAnimator();
        }
        else
        {
            vehicle.ResumeDriving();
            vehicle.TurnOnAnimator();
        }



        vehicle.OnObstacleWithinRange += Stop;

        return base.Enter();
    }

    public override IEnumerator Exit()
    {

        vehicle.PauseDriving();
        vehicle.TurnOffAnimator();
        vehicle.OnObstacleWithinRange -= Stop;

        return base.Exit();
    }

    void Stop()
    {
        vehicle.GoToState(VehicleState.stationed);
    }

}
