using UnityEngine;

/// <summary>
/// Marks where an animal takes its mail; PostmanAnimal reads its transform.
/// </summary>
public class AnimalMailInteraction : MonoBehaviour {
}
