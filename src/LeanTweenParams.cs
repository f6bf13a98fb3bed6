using System.Collections;
using UnityEngine;

/// <summary>
/// Typed options for a LeanTween call; ToHash turns them into the Hashtable LeanTween takes.
/// </summary>
public class LeanTweenParams {
	/// <summary>
	/// Name of the method called when the tween ends.
	/// </summary>
	public string onComplete;
	public GameObject onCompleteTarget;
	public LeanTweenType easeType;
	public bool orientToPath;
	public float delay;

	public Hashtable ToHash() {
		Hashtable hash = new Hashtable();
		if (onComplete != null)
			hash["onComplete"] = onComplete;
		if (onCompleteTarget != null)
			hash["onCompleteTarget"] = onCompleteTarget;
		hash["ease"] = easeType;
		hash["orientToPath"] = orientToPath;
		hash["delay"] = delay;
		return hash;
	}
}
