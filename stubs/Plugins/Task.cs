// Replacement for the coroutine task script (written from its callers; not the script's code).
using System.Collections;

/// <summary>
/// Runs a coroutine and tells when it has finished.
/// </summary>
public class Task {
	public delegate void FinishedHandler(bool manual);

	/// <summary>
	/// Raised when the coroutine ends; manual is true when it was stopped rather than run out.
	/// </summary>
	public event FinishedHandler Finished;

	/// <summary>
	/// With autoStart false the coroutine waits for Start.
	/// </summary>
	public Task(IEnumerator c, bool autoStart) {
	}

	public void Start() {
	}
}
