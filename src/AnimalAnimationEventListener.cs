using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Receives an animal's animation events and hands them to the scripts of the objects it searches.
/// </summary>
public class AnimalAnimationEventListener : MonoBehaviour {
	List<GameObject> gameObjectsToSearch = new List<GameObject>();

	public void AddGameObjectToSearch(GameObject objectToSearch) {
		if (!gameObjectsToSearch.Contains(objectToSearch))
			gameObjectsToSearch.Add(objectToSearch);
	}

	void OnHonkingFinished() {
		SendOn("OnHonkingFinished");
	}

	void OnShakeFistFinished() {
		SendOn("OnShakeFistFinished");
	}

	/// <summary>
	/// Its own object has the event already.
	/// </summary>
	void SendOn(string eventName) {
		foreach (GameObject target in gameObjectsToSearch)
			if (target != null && target != gameObject)
				target.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
	}
}
