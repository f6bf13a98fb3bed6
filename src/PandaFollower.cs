using UnityEngine;

/// <summary>
/// Follows the panda on the map and carries the camera's place.
/// </summary>
public class PandaFollower : MonoBehaviour {
	public Transform cameraPosition;

	void LateUpdate() {
		if (ZenleTixPostman.zenleTixPostman != null) {
			transform.position = ZenleTixPostman.zenleTixPostman.transform.position;
		}
	}
}
