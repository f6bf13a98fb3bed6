/*
 * Exercises the animal framework on the stub engine. A map-scene loader brings a scene in when the
 * player comes within range, places it at the loader's pose and starts the animal, then interrupts
 * it and unloads or hides it. A state machine follows nextState links, waves at a Player-tagged
 * collider and stops on interrupt. Look objects turn a head toward a target. TimedState logs each
 * enter, interrupt, wave and stop-wave into one static list that the constructor clears, so the
 * tests can assert the order of calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A state as the animals' states are written: its routine waits, then reports the end.
/// </summary>
public class TimedState : AnimalState {
	/// <summary>
	/// Shared by every TimedState instance and by every test in the class; the test constructor
	/// empties it so each test reads only its own calls.
	/// </summary>
	public static List<string> calls = new List<string>();
	public float duration = 1f;

	protected override void Awake() {
		base.Awake();
		// Run starts each time the state is entered: after duration seconds of WaitForSeconds it
		// calls SendStateFinishEvent, which lets the machine go on to nextState.
		EnterState += Run;
	}

	IEnumerator Run() {
		calls.Add(name + " enter");
		yield return new WaitForSeconds(duration);
		SendStateFinishEvent();
	}

	public override void InterruptState() {
		calls.Add(name + " interrupt");
		base.InterruptState();
	}

	public override void WaveAtPanda() {
		calls.Add(name + " wave");
	}

	public override void StopWaveAtPanda() {
		calls.Add(name + " stop wave");
	}
}

/// <summary>
/// Poses the head each frame as an animator does, before the look objects' LateUpdate.
/// </summary>
public class HeadPose : MonoBehaviour {
	/// <summary>
	/// Because the local rotation is reset every frame, a look object's turn only lasts if it is
	/// applied again each frame after this Update.
	/// </summary>
	void Update() {
		transform.localRotation = Quaternion.identity;
	}
}

public class AnimalFrameworkTests : EngineTest {
	/// <summary>
	/// Adds one TimedState with the given duration and leaves its nextState unset.
	/// </summary>
	PostmanAnimal Animal(string name, AnimalType type, float duration) {
		PostmanAnimal animal = Make<PostmanAnimal>(name);
		animal.animalType = type;
		TimedState state = animal.gameObject.AddComponent<TimedState>();
		state.duration = duration;
		return animal;
	}

	AnimalMapScene Scene(AnimalType type) {
		AnimalMapScene scene = Make<AnimalMapScene>(type + " scene");
		PostmanAnimal animal = Animal(type.ToString(), type, 1f);
		// With worldPositionStays false the local values are kept, so the animal sits at local
		// (1,0,0) in the scene whatever pose the scene is given.
		animal.transform.SetParent(scene.transform, false);
		animal.transform.localPosition = new Vector3(1, 0, 0);
		scene.animalType = type;
		scene.postmanAnimalList = new List<PostmanAnimal> { animal };
		scene.animalStateMachineList = new List<AnimalStateMachine> { animal.GetComponent<AnimalStateMachine>() };
		return scene;
	}

	AnimalMapSceneLoader Map(Transform player, bool keepInScene) {
		ActivableObjectManager manager = Make<ActivableObjectManager>("manager");
		manager.referenceObject = player;
		AnimalMapScenes scenes = Make<AnimalMapScenes>("map");
		AnimalMapSceneLoader loader = Make<AnimalMapSceneLoader>("sheep loader", scenes.transform);
		loader.animalType = AnimalType.Sheep;
		loader.keepInScene = keepInScene;
		// The loader stands at x=50, so a player at the origin is 50 away (outside the range of
		// 10) and one at x=45 is 5 away (inside it).
		loader.activatingDistance = 10f;
		loader.transform.position = new Vector3(50, 0, 0);
		loader.transform.rotation = Quaternion.Euler(0, 90, 0);
		return loader;
	}

	public AnimalFrameworkTests() {
		TimedState.calls.Clear();
	}

	[Fact]
	public void ComingNearLoadsPlacesAndStartsTheSceneAndLeavingUnloadsIt() {
		// The factory builds a new scene, with a new animal, each time a scene of this name is
		// loaded.
		EngineLoop.RegisterScene("sheepinmapscene", () => Scene(AnimalType.Sheep));
		Transform player = new GameObject("player").transform;
		Map(player, false);
		EngineLoop.Run(0.5f);
		// Half a second with the player far away loads nothing.
		Assert.Null(Object.FindObjectOfType<AnimalMapScene>());
		player.position = new Vector3(45, 0, 0);
		EngineLoop.Run(0.5f);
		AnimalMapScene scene = Object.FindObjectOfType<AnimalMapScene>();
		// The scene takes the loader's pose. The animal's local (1,0,0) turned 90° about y becomes
		// (0,0,-1), and adding the loader's (50,0,0) gives (50,0,-1).
		Near(new Vector3(50, 0, -1), scene.postmanAnimalList[0].transform.position);
		Assert.Same(scene.postmanAnimalList[0], AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep));
		// Exactly one enter: the state lasts 1 s, so nothing else is logged in this half second.
		Assert.Equal(new[] { "Sheep enter" }, TimedState.calls);
		EngineLoop.Run(1f);
		// While the player stays near, nothing interrupts the state.
		Assert.Equal("Sheep enter", TimedState.calls.Last());
		player.position = Vector3.zero;
		EngineLoop.Run(0.5f);
		// Leaving range interrupts the running state and drops the scene, since keepInScene is
		// false; after that no animal is registered for the type.
		Assert.Equal("Sheep interrupt", TimedState.calls.Last());
		Assert.Null(Object.FindObjectOfType<AnimalMapScene>());
		Assert.Null(AnimalMapScenes.GetAnimalFromType(AnimalType.Sheep));
	}

	[Fact]
	public void ASceneLoadedAfterThePlayerLeftIsThrownAway() {
		EngineLoop.RegisterScene("sheepinmapscene", () => Scene(AnimalType.Sheep));
		AnimalMapScenes scenes = Make<AnimalMapScenes>("map");
		AnimalMapSceneLoader loader = Make<AnimalMapSceneLoader>("sheep loader", scenes.transform);
		loader.animalType = AnimalType.Sheep;
		EngineLoop.Run(0.1f);
		// Deactivating right after activating, before the load has run, must throw the loaded
		// scene away with no state entered; a later activation loads it again.
		loader.ActivateObject();
		loader.DeactivateObject();
		EngineLoop.Run(0.1f);
		Assert.Null(Object.FindObjectOfType<AnimalMapScene>());
		Assert.Empty(TimedState.calls);
		loader.ActivateObject();
		EngineLoop.Run(0.1f);
		Assert.NotNull(Object.FindObjectOfType<AnimalMapScene>());
	}

	[Fact]
	public void AKeptSceneIsInterruptedThenHiddenAndShownAgain() {
		Transform player = new GameObject("player").transform;
		player.position = new Vector3(45, 0, 0);
		// keepInScene is true and the scene is built directly instead of loaded, so leaving range
		// only interrupts the animal and later hides the scene.
		Map(player, true);
		AnimalMapScene scene = Scene(AnimalType.Sheep);
		EngineLoop.Run(0.5f);
		Assert.Equal(new[] { "Sheep enter" }, TimedState.calls);
		player.position = Vector3.zero;
		Assert.True(EngineLoop.RunUntil(() => TimedState.calls.Last() == "Sheep interrupt", 0.5f));
		EngineLoop.Run(0.3f);
		// The scene is still active 0.3 s after the interrupt and inactive 0.7 s after it, so
		// hiding follows the interrupt with a delay inside that window.
		Assert.True(scene.gameObject.activeSelf);
		EngineLoop.Run(0.4f);
		Assert.False(scene.gameObject.activeSelf);
		player.position = new Vector3(45, 0, 0);
		EngineLoop.Run(0.5f);
		// Coming back shows the same scene object again and enters the state anew.
		Assert.True(scene.gameObject.activeSelf);
		Assert.Equal("Sheep enter", TimedState.calls.Last());
	}

	[Fact]
	public void TheMachineFollowsNextStatesWavesAndStops() {
		PostmanAnimal animal = Animal("animal", AnimalType.Bear, 0.5f);
		TimedState second = animal.gameObject.AddComponent<TimedState>();
		second.duration = 0.5f;
		TimedState first = animal.GetComponent<TimedState>();
		// The two states point at each other, so the machine alternates between them.
		first.nextState = second;
		second.nextState = first;
		GameObject player = new GameObject("player");
		player.tag = "Player";
		BoxCollider playerCollider = player.AddComponent<BoxCollider>();
		// One step lets the new components run Awake before the machine is started.
		EngineLoop.Step();
		AnimalStateMachine machine = animal.animalStateMachine;
		machine.StartAtRandomState();
		EngineLoop.Run(1.6f);
		// With 0.5 s states, enters fall near 0, 0.5, 1.0 and 1.5 s, so 1.6 s gives four calls.
		Assert.Equal(4, TimedState.calls.Count);
		// The collider's object is tagged Player, so the trigger sets the waiting flag and calls
		// WaveAtPanda on the current state at once.
		machine.SendMessage("OnTriggerEnter", playerCollider);
		Assert.True(machine.waitingOpportunityToWaveAtPanda);
		Assert.EndsWith(" wave", TimedState.calls.Last());
		EngineLoop.Run(0.5f);
		// Half a second later the state has neither finished nor moved on: the wave holds the
		// machine until HasWaved.
		Assert.EndsWith(" wave", TimedState.calls.Last());
		machine.HasWaved();
		EngineLoop.Run(0.5f);
		// After HasWaved the machine resumes and enters a state within half a second.
		Assert.EndsWith(" enter", TimedState.calls.Last());
		machine.SendMessage("OnTriggerEnter", playerCollider);
		// Leaving before the wave has happened clears the flag and calls StopWaveAtPanda.
		machine.SendMessage("OnTriggerExit", playerCollider);
		Assert.False(machine.waitingOpportunityToWaveAtPanda);
		Assert.EndsWith(" stop wave", TimedState.calls.Last());
		machine.InterruptStateMachine();
		int count = TimedState.calls.Count;
		EngineLoop.Run(2f);
		// Once interrupted, nothing more is logged in two seconds, so no state is entered again.
		Assert.Equal(count, TimedState.calls.Count);
		Assert.EndsWith(" interrupt", TimedState.calls.Last());
	}

	LookObject Head(Transform body) {
		LookObject head = Make<LookObject>("head", body);
		head.gameObject.AddComponent<HeadPose>();
		head.rotatingObject = head.transform;
		// Angles are measured from the body's forward; the second test case shows that a target
		// more than 90° off it is not followed.
		head.headFrontDirection = body;
		head.maximumAngle = 90f;
		return head;
	}

	[Fact]
	public void TheHeadTurnsWithinItsAngleAndBlendsBack() {
		Transform body = new GameObject("body").transform;
		LookObject head = Head(body);
		Transform target = new GameObject("target").transform;
		target.position = new Vector3(10, 0, 10);
		EngineLoop.Step();
		// The target at (10,0,10) is 45° off the body's forward (+z), inside the 90° limit. Body
		// and head sit at the origin, so the target's position is also its direction.
		head.StartLookAtTarget(target);
		EngineLoop.Run(2f);
		Assert.True(head.isWatchingTarget);
		Assert.InRange(Vector3.Angle(target.position, head.transform.forward), 0f, 1f);
		// The point (-10,0,-5) is about 117° off +z, since its cosine with +z is -5/√125. That is
		// beyond the limit, so the head lets the target go and turns back to forward.
		target.position = new Vector3(-10, 0, -5);
		EngineLoop.Run(2f);
		Assert.False(head.isWatchingTarget);
		Assert.InRange(Vector3.Angle(Vector3.forward, head.transform.forward), 0f, 1f);
		target.position = new Vector3(10, 0, 10);
		EngineLoop.Run(2f);
		// Stopping clears isWatchingTarget at once; the head then blends back to forward over the
		// next seconds.
		head.StopLookingAtTarget();
		Assert.False(head.isWatchingTarget);
		EngineLoop.Run(2f);
		Assert.InRange(Vector3.Angle(Vector3.forward, head.transform.forward), 0f, 1f);
	}

	[Fact]
	public void TheHumanoidManagerTurnsBodyAndHeadItself() {
		HumanoidLookObjectManager manager = Make<HumanoidLookObjectManager>("animal");
		manager.body = Make<LookObject>("body", manager.transform);
		manager.body.rotatingObject = manager.body.headFrontDirection = manager.body.transform;
		manager.head = Head(manager.body.transform);
		Transform target = new GameObject("target").transform;
		target.position = new Vector3(10, 0, 10);
		EngineLoop.Step();
		// After the first step the manager has turned the head component off and drives it itself,
		// yet the head still ends up pointing at the target.
		Assert.False(manager.head.enabled);
		manager.body.StartLookAtTarget(target);
		manager.head.StartLookAtTarget(target);
		EngineLoop.Run(2f);
		Assert.True(manager.head.isWatchingTarget);
		Assert.InRange(Vector3.Angle(target.position, manager.head.transform.forward), 0f, 1f);
	}
}
