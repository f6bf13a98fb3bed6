using UnityEngine;

/// <summary>
/// Runs an animal's states one after the other and lets it wave at the panda when it comes by.
/// </summary>
public class AnimalStateMachine : MonoBehaviour {
	/// <summary>
	/// Set while the panda is near and the animal has not waved yet.
	/// </summary>
	public bool waitingOpportunityToWaveAtPanda;

	public void StartAtRandomState() {
	}

	public void InterruptStateMachine() {
	}

	public void PauseAnimations() {
	}

	public void PlayAnimations() {
	}

	/// <summary>
	/// Called by a state once the animal has waved.
	/// </summary>
	public void HasWaved() {
	}
}
