/*
 * Shows, hides, loads or unloads one animal's map scene as this object is activated or
 * deactivated, and finds that scene's animals. With keepInScene the scene stays loaded and is only
 * shown or hidden; otherwise it is loaded additively on activation and destroyed on deactivation.
 * A loaded scene comes back through RegisterLoadedScene, which places it and starts its state
 * machines.
 */
using UnityEngine;
using System.Collections;

public class AnimalMapSceneLoader : ActivableObject
{
	public AnimalType animalType;
	public Transform guidePosition;
	
	public bool keepInScene;

	private AnimalMapScene animalMapScene;
	
	private bool loading = false;

	private void Start()
	{
		StartCoroutine(InitializeActivableObjectAfterAnimalMapSceneIsRegistered());
	}
	
	private IEnumerator InitializeActivableObjectAfterAnimalMapSceneIsRegistered()
	{
		//wait for the map scene registering
		yield return null;
		
		base.Start();
	}
	
	public override void ActivateObject()
	{	
		if(this.keepInScene)
		{
			if(this.activated == false)
			{
				base.ActivateObject();

				if(this.animalMapScene != null)
				{
					// A hide still pending from a recent deactivation is cancelled, so the scene
					// just shown is not hidden 0.5 s later.
					CancelDeactivateGameObject();
					
					this.animalMapScene.gameObject.SetActive(true);

					StartCoroutine(StartSceneCoroutine());
				}
			}
		}
		else
		{
			// loading stays true until the scene registers, so activating again during the async
			// load starts no second load.
			if(this.activated == false && this.loading == false)
			{
				base.ActivateObject();

				if(this.animalMapScene != null)
				{
					this.animalMapScene.gameObject.SetActive(true);
				}

				LoadAnimalMapScene();
			}
		}
	}
	
	public override void DeactivateObject()
	{
		if(this.keepInScene)
		{
			if(this.activated)
			{
				base.DeactivateObject();

				if(this.animalMapScene != null)
				{
					StopAnimalMapSceneStateMachine();

					Invoke("DeactivateGameObject", 0.5f);
				}
			}
		}
		else
		{
			if(this.activated)
			{
				base.DeactivateObject();
				
				UnloadAnimalMapScene();
			}
		}
	}

	private void DeactivateGameObject()
	{
		this.animalMapScene.gameObject.SetActive(false);
	}

	private void CancelDeactivateGameObject()
	{
		// Cancels every pending Invoke on this component, not only the delayed hide.
		CancelInvoke();
	}

	#region Manage loading
	public void LoadAnimalMapScene()
	{
		this.loading = true;
		
		// The scene name is the lowercased type plus a suffix; for example, AnimalType.Sheep loads
		// sheepinmapscene.
		Application.LoadLevelAdditiveAsync(this.animalType.ToString().ToLower() + "inmapscene");
	}
	
	public void RegisterLoadedScene(AnimalMapScene aAnimalMapScene)
	{
		this.animalMapScene = aAnimalMapScene;

		if(this.keepInScene == false)
		{
			if(this.activated)
			{
				StartCoroutine(StartSceneCoroutine());
			}
			else
			{
				// The object was deactivated before the load finished, so running coroutines here
				// are stopped and the new scene is destroyed at once.
				StopAllCoroutines();

				UnloadAnimalMapScene();
			}
			
			this.loading = false;
		}
	}

	private IEnumerator StartSceneCoroutine()
	{
		// The scene is moved onto this loader's transform, and its state machines start one frame
		// later.
		this.animalMapScene.transform.position = transform.position;
		this.animalMapScene.transform.rotation = transform.rotation;
	
		yield return null;

		foreach(AnimalStateMachine stateMachine in this.animalMapScene.animalStateMachineList)
		{
			stateMachine.StartAtRandomState();
		}
	}

	private void UnloadAnimalMapScene()
	{
		if(this.animalMapScene != null)
		{
			StopAnimalMapSceneStateMachine();
			
			Destroy(this.animalMapScene.gameObject);
			
			this.animalMapScene = null;
		}
	}

	private void StopAnimalMapSceneStateMachine()
	{
		if(this.animalMapScene != null)
		{
			foreach(AnimalStateMachine stateMachine in this.animalMapScene.animalStateMachineList)
			{
				stateMachine.InterruptStateMachine();
			}
		}
	}
	#endregion

	#region Animal retrieving
	public PostmanAnimal GetAnimalFromType(AnimalType anAnimalType)
	{
		PostmanAnimal postmanAnimal = null;
		
		if(this.animalMapScene != null)
		{
			foreach(PostmanAnimal animal in this.animalMapScene.postmanAnimalList)
			{
				if(animal.animalType == anAnimalType)
				{
					postmanAnimal = animal;
					break;
				}
			}
		}
		
		// Null when no scene is registered or none of its animals has the type; the first match
		// wins.
		return postmanAnimal;
	}
	#endregion
}
