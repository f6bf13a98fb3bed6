using UnityEngine;

/// <summary>
/// Runs an animal's states one after the other and lets it wave at the panda when it comes by.
/// </summary>
public class AnimalStateMachine : MonoBehaviour {
	/// <summary>
	/// Set while the panda is near and the animal has not waved yet.
	/// </summary>
	public bool waitingOpportunityToWaveAtPanda;

	AnimalState[] states;
	AnimalState currentState;

	public void StartAtRandomState() {
		states = GetComponents<AnimalState>();
		EnterState(states[Random.Range(0, states.Length)]);
	}

	/// <summary>
	/// The state's routine runs on the state itself; a state entered while the panda waits is asked to wave.
	/// </summary>
	void EnterState(AnimalState state) {
		currentState = state;
		state.OnStateFinish = OnStateFinish;
		state.StartCoroutine(state.EnterState());
		if (waitingOpportunityToWaveAtPanda)
			state.WaveAtPanda();
	}

	void OnStateFinish(AnimalState state) {
		if (state != currentState)
			return;
		EnterState(state.nextState != null ? state.nextState : states[Random.Range(0, states.Length)]);
	}

	public void InterruptStateMachine() {
		if (currentState != null) {
			AnimalState state = currentState;
			currentState = null;
			state.InterruptState();
		}
	}

	public void PauseAnimations() {
		if (currentState != null)
			currentState.PauseAnimations();
	}

	public void PlayAnimations() {
		if (currentState != null)
			currentState.PlayAnimations();
	}

	/// <summary>
	/// Called by a state once the animal has waved.
	/// </summary>
	public void HasWaved() {
		waitingOpportunityToWaveAtPanda = false;
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player")) {
			waitingOpportunityToWaveAtPanda = true;
			if (currentState != null)
				currentState.WaveAtPanda();
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.CompareTag("Player")) {
			waitingOpportunityToWaveAtPanda = false;
			if (currentState != null)
				currentState.StopWaveAtPanda();
		}
	}
}
