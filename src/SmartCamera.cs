using UnityEngine;

/// <summary>
/// The map camera's own moves while it follows the panda.
/// </summary>
public class SmartCamera : MonoBehaviour {
	public void Activate() {
	}

	public void Deactivate() {
	}
}
