using UnityEngine;

/// <summary>
/// Something that can meet the map's obstacles; each obstacle calls its own method here.
/// </summary>
public class IInteractable : MonoBehaviour {
	public virtual void InteractTree(TreeInteraction tree) {
	}
}
