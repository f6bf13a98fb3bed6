/*
 * Root of an additively loaded animal scene, which on Start registers itself with its type's
 * loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalMapScene : MonoBehaviour
{
	public List<PostmanAnimal> postmanAnimalList;
	public List<AnimalStateMachine> animalStateMachineList;
	
	public AnimalType animalType;
	
	private void Start()
	{
		AnimalMapScenes.RegisterNewLoadedAnimalScene(this);
	}
}
