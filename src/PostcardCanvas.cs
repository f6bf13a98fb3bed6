using UnityEngine;

/// <summary>
/// The painting surface added to a postcard being drawn.
/// </summary>
public class PostcardCanvas : MonoBehaviour {
	public void Dispose() {
	}
}
