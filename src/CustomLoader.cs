using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a level load and tells when one starts.
/// </summary>
public class CustomLoader : MonoBehaviour {
	public delegate void LoadSequenceHandler(CustomLoader loader);

	/// <summary>
	/// Raised when a load begins, with the loader running it.
	/// </summary>
	public static event LoadSequenceHandler OnStartLoadSequence;

	/// <summary>
	/// The time given to what fades out on the start of a load (the music takes 1 s).
	/// </summary>
	const float fadeTime = 1f;

	static CustomLoader current;

	/// <summary>
	/// True while a level is loading.
	/// </summary>
	public static bool IsLoading() {
		return current != null;
	}

	/// <summary>
	/// Tells the load starts, lets it fade for fadeTime, then changes the level; the loader survives
	/// the change and goes once the level is there.
	/// </summary>
	public static void LoadLevel(string levelName) {
		GameObject go = new GameObject("CustomLoader");
		DontDestroyOnLoad(go);
		current = go.AddComponent<CustomLoader>();
		current.StartCoroutine(current.Load(levelName));
	}

	IEnumerator Load(string levelName) {
		if (OnStartLoadSequence != null)
			OnStartLoadSequence(this);
		yield return new WaitForSeconds(fadeTime);
		Application.LoadLevel(levelName);
		yield return null;
		Destroy(gameObject);
	}

	void OnDestroy() {
		if (current == this)
			current = null;
	}
}
