using UnityEngine;

/// <summary>
/// Builds postcards from their prefabs; sits beside MailFactory.
/// </summary>
public class PostcardGenerator : MonoBehaviour {
	public Postcard GeneratePostcard(PostcardType postcardType) {
		return null;
	}

	public Postcard GenerateRandomPostcard() {
		return null;
	}
}
