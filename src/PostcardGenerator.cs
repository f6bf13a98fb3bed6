using UnityEngine;

/// <summary>
/// Builds postcards from their prefabs; sits beside MailFactory.
/// </summary>
public class PostcardGenerator : MonoBehaviour {
	public Postcard[] postcardPrefabs = new Postcard[0];

	/// <summary>
	/// Clones the prefab whose Postcard has that type; null when none has it.
	/// </summary>
	public Postcard GeneratePostcard(PostcardType postcardType) {
		foreach (Postcard prefab in postcardPrefabs) {
			if (prefab.postcardType == postcardType) {
				return Instantiate(prefab);
			}
		}
		return null;
	}

	/// <summary>
	/// Null when the generator holds no prefab.
	/// </summary>
	public Postcard GenerateRandomPostcard() {
		if (postcardPrefabs.Length == 0) {
			return null;
		}
		return Instantiate(postcardPrefabs[Random.Range(0, postcardPrefabs.Length)]);
	}
}
