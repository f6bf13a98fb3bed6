using UnityEngine;

/// <summary>
/// A berry bush on the map; BerryBushActivator sets it up and switches it on and off. Shaken, it
/// plays its particles.
/// </summary>
public class BerryBushInteraction : ShakableObstacleInteraction {
	ParticleSystem particles;

	/// <summary>
	/// Finds the bush's particles.
	/// </summary>
	public void Init() {
		particles = GetComponentInChildren<ParticleSystem>();
	}

	public override void ProcessInteractable(IInteractable interactableObj) {
		if (particles != null) {
			particles.Play();
		}
	}
}
