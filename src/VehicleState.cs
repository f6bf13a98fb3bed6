/// <summary>
/// The states of VehicleFSM; it starts in inactive.
/// </summary>
public enum VehicleState {
	inactive,
	stationed,
	driving
}
