using UnityEngine;

/// <summary>
/// Base of the obstacles that shake when something meets them.
/// </summary>
public class ShakableObstacleInteraction : MonoBehaviour {
	public virtual void ProcessInteractable(IInteractable interactableObj) {
	}
}
