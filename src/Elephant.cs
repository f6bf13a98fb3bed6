using UnityEngine;

/// <summary>
/// The elephant on the map and the parts its states use.
/// </summary>
public class Elephant : PostmanAnimal {
	public SweatController sweatController;
}
