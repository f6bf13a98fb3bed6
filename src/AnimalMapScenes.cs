/*
 * Keeps one instance that indexes its child scene loaders by animal type and offers static lookups
 * over them, and loaded animal scenes register through it so each reaches its own loader. The
 * loaders are gathered once in Awake, so they must already be children then, and every static call
 * needs that instance to exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimalMapScenes : MonoBehaviour 
{
	public static AnimalMapScenes animalMapScenes{ get; private set; }
	private AnimalMapSceneLoader[] animalMapSceneLoaderList;
	public static List <AnimalType> animalsOnMapTypeList{ get; set; }


	private void Awake() 
	{
		if (animalMapScenes == null) 
		{
			animalMapScenes = this;

			InitializeAttributs();
		} 
		else 
		{
			// Only the duplicate component is removed, not its GameObject.
			Destroy(this);
		}
	}

	private void OnDestroy()
	{
		// The identity check keeps a destroyed duplicate from clearing the live instance.
		if (animalMapScenes == this) 
		{
			animalMapScenes = null;

			animalsOnMapTypeList = null;
		}
	}

	#region Attribute initialization
	private void InitializeAttributs()
	{
		this.animalMapSceneLoaderList = GetComponentsInChildren<AnimalMapSceneLoader>();

		InitializeListOfAnimalOnMap();
	}

	private void InitializeListOfAnimalOnMap()
	{
		animalsOnMapTypeList = new List<AnimalType>();

		foreach(AnimalMapSceneLoader loader in this.animalMapSceneLoaderList)
		{
			// There is one entry per loader, so a type shared by two loaders appears twice.
			animalsOnMapTypeList.Add(loader.animalType);
		}
	}	
	#endregion

	#region Static methods

	/// <summary>
	/// Gets the animal from type.
	/// </summary>
	/// <returns>The animal from type.</returns>
	/// <param name="anAnimalType">An animal type.</param>
	public static PostmanAnimal GetAnimalFromType(AnimalType anAnimalType)
	{
		AnimalMapSceneLoader animalMapSceneLoader = GetAnimalMapSceneLoader(anAnimalType);

		return animalMapSceneLoader.GetAnimalFromType(anAnimalType);
	}

	public static Transform GetGuideTargetPositionFromType(AnimalType anAnimalType)
	{
		return GetAnimalMapSceneLoader(anAnimalType).guidePosition;
	}
	
	public static void RegisterNewLoadedAnimalScene(AnimalMapScene animalMapScene)
	{
		AnimalMapSceneLoader animalMapSceneLoader = GetAnimalMapSceneLoader(animalMapScene.animalType);

		animalMapSceneLoader.RegisterLoadedScene(animalMapScene);
	}

	public static AnimalMapSceneLoader GetAnimalMapSceneLoader(AnimalType animalType)
	{
		AnimalMapSceneLoader animalMapSceneLoader = null;

		foreach(AnimalMapSceneLoader loader in AnimalMapScenes.animalMapScenes.animalMapSceneLoaderList)
		{
			if(loader.animalType == animalType)
			{
				animalMapSceneLoader = loader;
				break;
			}
		}

		// Returns the first loader with the type, or null if there is none; the callers above need
		// a loader for the type to exist.
		return animalMapSceneLoader;
	}
	#endregion
}
