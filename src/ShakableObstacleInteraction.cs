using UnityEngine;

/// <summary>
/// Base of the obstacles that shake when something meets them: a collision with an object that
/// carries an IInteractable hands it to ProcessInteractable.
/// </summary>
public abstract class ShakableObstacleInteraction : MonoBehaviour {
	public abstract void ProcessInteractable(IInteractable interactableObj);

	void OnCollisionEnter(Collision collision) {
		IInteractable interactable = collision.gameObject.GetComponent<IInteractable>();
		if (interactable != null) {
			ProcessInteractable(interactable);
		}
	}
}
