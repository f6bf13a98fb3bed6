using UnityEngine;

public class testleantweenpath : MonoBehaviour {

	public LeanTweenPath leenTweenPath;

	// Use this for initialization
	void Start () {

		// "PathOver" names the method below, so renaming either breaks the link.
		CustomLeanTweenPath.move(gameObject,leenTweenPath,1f,0.1f,0.9f,"PathOver",gameObject);
	}
	
	void PathOver()
	{
		Debug.Log ("Path over");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
