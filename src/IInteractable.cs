using UnityEngine;

/// <summary>
/// Something that can meet the map's obstacles; each obstacle calls its own method here.
/// </summary>
public abstract class IInteractable : MonoBehaviour {
	public abstract void InteractTree(TreeInteraction tree);
}
