using UnityEngine;

/// <summary>
/// The painting surface added to a postcard being drawn: a blank texture of the card's size laid
/// over the front's printed one.
/// </summary>
public class PostcardCanvas : MonoBehaviour {
	Texture printed;
	Texture2D painting;

	void Awake() {
		Material front = GetComponent<Renderer>().material;
		printed = front.mainTexture;
		painting = new Texture2D(printed.width, printed.height);
		front.mainTexture = painting;
	}

	/// <summary>
	/// Gives the front its printed texture back and removes the painting and this component.
	/// </summary>
	public void Dispose() {
		GetComponent<Renderer>().material.mainTexture = printed;
		Destroy(painting);
		Destroy(this);
	}
}
