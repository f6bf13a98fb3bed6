/*
 * Empty state that VehicleFSM starts in and uses for unmapped values, with IVehicleState's base
 * behaviour only.
 */
using UnityEngine;

public class VehicleStateInactive : IVehicleState
{ }
