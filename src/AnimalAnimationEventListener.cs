using UnityEngine;

/// <summary>
/// Receives an animal's animation events and hands them to the scripts of the objects it searches.
/// </summary>
public class AnimalAnimationEventListener : MonoBehaviour {
	public void AddGameObjectToSearch(GameObject gameObject) {
	}
}
