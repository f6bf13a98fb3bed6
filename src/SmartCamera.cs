using UnityEngine;

/// <summary>
/// The map camera's own moves while it follows the panda: while on, it keeps the camera at the camera
/// point of the PandaFollower it hangs under.
/// </summary>
public class SmartCamera : MonoBehaviour {
	public void Activate() {
		enabled = true;
	}

	public void Deactivate() {
		enabled = false;
	}

	void LateUpdate() {
		PandaFollower follower = GetComponentInParent<PandaFollower>();
		if (follower != null) {
			transform.position = follower.cameraPosition.position;
			transform.rotation = follower.cameraPosition.rotation;
		}
	}
}
