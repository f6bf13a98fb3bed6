using UnityEngine;

/// <summary>
/// A berry bush on the map; BerryBushActivator sets it up and switches it on and off.
/// </summary>
public class BerryBushInteraction : MonoBehaviour {
	public void Init() {
	}
}
