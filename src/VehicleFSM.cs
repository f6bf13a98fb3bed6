/*
 * Runs a vehicle's state machine. Awake builds one state object per VehicleState value and starts
 * in inactive. ChangeState runs the current state's Exit coroutine as a Task; only when that
 * finishes does it enter the next state's Enter coroutine and then call StartUpdate. nextState is
 * a single field, so the state entered is whatever it holds when an exit finishes, and a second
 * ChangeState before that point replaces the target.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class VehicleFSM : MonoBehaviour
{
    private Vehicle vehicle;


    private Dictionary<VehicleState, IVehicleState> statesCache;
    private IVehicleState currentState;
    private IVehicleState nextState;

    private void Awake()
    {
        vehicle = GetComponent<Vehicle>();

        FillStatesCache();

        currentState = statesCache[VehicleState.inactive];

    }

   
    public void ChangeState(VehicleState newState)
    {
        nextState = statesCache[newState];

        Task exitingState = new Task(currentState.Exit(), false);

        exitingState.Finished += EnterNextState;
        exitingState.Start();
    }

    private void FillStatesCache()
    {
        statesCache = new Dictionary<VehicleState, IVehicleState>();

        foreach (VehicleState state in Enum.GetValues(typeof(VehicleState)))
        {
            statesCache.Add(state, CreateState(state));
        }
    }

    private IVehicleState CreateState(VehicleState newState)
    {
        IVehicleState state;
        switch (newState)
        {
            case VehicleState.stationed:
                state = new VehicleStateStationed(vehicle);
                break;
            case VehicleState.driving:
                state = new VehicleStateDriving(vehicle);
                break;
            default:
                // Any value other than stationed and driving maps to the empty inactive state.
                state = new VehicleStateInactive();
                break;

        }

        return state;
    }
    
    private void EnterNextState(bool manual)
    {
        currentState = nextState;
        Task enteringState = new Task(currentState.Enter(), false);

        enteringState.Finished += StartUpdateWrapper;
        enteringState.Start();


    }

    void StartUpdateWrapper(bool manual)
    {
        currentState.StartUpdate();

    }

}
