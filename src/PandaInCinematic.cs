using UnityEngine;

/// <summary>
/// The panda in the delivery cinematic.
/// </summary>
public class PandaInCinematic : MonoBehaviour {
	/// <summary>
	/// Where the mail goes in the panda's hand.
	/// </summary>
	public Transform pandaHand;
}
