using UnityEngine;

/// <summary>
/// The addressee's stamp on a postcard or box.
/// </summary>
public class Stamp : MonoBehaviour {
	/// <summary>
	/// One texture per animal, in AnimalType's order.
	/// </summary>
	public Texture[] animalTextures = new Texture[0];
	AnimalType animalType;

	public void SetAnimalType(AnimalType animalType) {
		this.animalType = animalType;
	}

	/// <summary>
	/// Shows the stamp's renderer with the texture of the animal last set.
	/// </summary>
	public void DisplayStamp() {
		Renderer stampRenderer = GetComponent<Renderer>();
		stampRenderer.material.mainTexture = animalTextures[(int)animalType];
		stampRenderer.enabled = true;
	}
}
