using System.Collections;

/// <summary>
/// Base of VehicleFSM's states: Enter and Exit run as coroutines, then StartUpdate runs Update.
/// </summary>
public class IVehicleState {
	protected Vehicle vehicle;

	/// <summary>
	/// The task running Update.
	/// </summary>
	protected Task update;

	public virtual IEnumerator Enter() {
		yield break;
	}

	public virtual IEnumerator Exit() {
		yield break;
	}

	protected virtual IEnumerator Update() {
		yield break;
	}

	public void StartUpdate() {
		update.Start();
	}
}
