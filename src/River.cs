using UnityEngine;

/// <summary>
/// A river; scenery it enters is told through IEnvironmentInteractable.OnEnteredRiver.
/// </summary>
public class River : MonoBehaviour {
}
