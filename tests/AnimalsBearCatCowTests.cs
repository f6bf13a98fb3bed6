/*
 * Builds bear, cat and cow scenes on the stub engine from fake animator clips, prop transforms and
 * silent audio sources. It checks prop reparenting, waving, pausing, interruption and the order of
 * sounds heard. Each animal sits in its own scene under a disabled loader in the map made by the
 * constructor. Start chains the states into a ring, steps once and seeds Random so the first state
 * is fixed. Until drives the engine and, each frame, adds every AudioSource that starts playing to
 * seen, which each test compares with a fixed sound order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnimalsBearCatCowTests : EngineTest {
	class Relay : MonoBehaviour {
		/// <summary>
		/// Animation events written as ^name call Up on the model's object, which forwards the
		/// message to the parent, so handlers on the character receive events fired by its child
		/// model.
		/// </summary>
		void Up(string message) => transform.parent.SendMessage(message);
	}

	/// <summary>
	/// seen keeps clip names in the order their sources start. playing holds the sources playing
	/// right now, so a sound heard over many frames counts once, and one that stops and starts
	/// again counts twice.
	/// </summary>
	readonly List<string> seen = new();
	readonly HashSet<AudioSource> playing = new();
	readonly Transform map;
	Collider player;

	public AnimalsBearCatCowTests() {
		map = Make<AnimalMapScenes>("map").transform;
		var panda = Make<ZenleTixPostman>("panda");
		panda.tag = "Player";
		(panda.pandaHeadPoint = panda.transform).position = new Vector3(8, 0, 8);
		// This is the collider that Wave sends with OnTriggerEnter; its object is tagged Player.
		player = panda.gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Clips of 1 s as "name:event:...", events halfway; "^event" goes up through Relay.
	/// </summary>
	static Animator Anim(Component c, string clips) {
		var a = c.gameObject.AddComponent<Animator>();
		a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.Split(' ').Select(spec => {
			string[] p = spec.Split(':');
			var clip = new AnimationClip { name = p[0], length = 1 };
			foreach (string e in p.Skip(1))
				clip.AddEvent(new AnimationEvent { functionName = e[0] == '^' ? "Up" : e, stringParameter = e.Substring(1), time = 0.5f });
			return clip;
		}).ToArray() };
		return a;
	}

	/// <summary>
	/// Gives the first clip name that the current state on the layer matches, or an empty string
	/// when the state is none of the clips, so callers can compare or use StartsWith without a null
	/// check.
	/// </summary>
	static string S(Animator a, int layer = 0) => a.runtimeAnimatorController.animationClips.Select(c => c.name).FirstOrDefault(a.GetCurrentAnimatorStateInfo(layer).IsName) ?? "";

	void Until(Func<bool> done, float max = 20) {
		Assert.True(EngineLoop.RunUntil(() => {
			foreach (var s in UnityEngine.Object.FindObjectsOfType<AudioSource>())
				if (!s.isPlaying)
					playing.Remove(s);
				else if (playing.Add(s))
					seen.Add(s.clip.name);
			// With done null the predicate is always false, so RunUntil runs the whole max seconds
			// and the assertion still passes through done == null; the tests use this to simply
			// wait.
			return done != null && done();
		}, max) || done == null);
	}

	T Animal<T>(AnimalType type) where T : PostmanAnimal {
		var loader = Make<AnimalMapSceneLoader>("loader", map);
		var scene = Make<AnimalMapScene>("scene");
		var animal = scene.gameObject.AddComponent<T>();
		// One type value goes to loader, scene and animal so all three match.
		loader.animalType = scene.animalType = animal.animalType = type;
		loader.keepInScene = true;
		loader.enabled = false; // streaming is tested on its own
		scene.postmanAnimalList = new() { animal };
		return animal;
	}

	static void Sounds(string group, params string[] names) {
		foreach (string name in names) {
			// Sources are grouped under an object named after the group, made on first use and
			// found by name after that. The clip of 1000 samples at 1000 Hz lasts 1 s.
			var source = Make<AudioSource>(name, (GameObject.Find(group) ?? new GameObject(group)).transform);
			source.clip = AudioClip.Create(name, 1000, 1, 1000, false);
			// Nothing plays on awake, so every sound in seen was started by the animal's code.
			source.playOnAwake = false;
		}
	}

	static Transform At(float z, Component parent = null) {
		var t = Make<Transform>("point", parent?.transform);
		// Set after parenting, so z is a world coordinate whatever pose the parent has.
		t.position = new Vector3(0, 0, z);
		return t;
	}

	static LookObject Look(Component c) {
		var look = c.gameObject.AddComponent<LookObject>();
		look.rotatingObject = look.headFrontDirection = c.transform;
		return look;
	}

	static void Start(PostmanAnimal animal, params AnimalState[] states) {
		for (int i = 0; i < states.Length; i++)
			states[i].nextState = states[(i + 1) % states.Length];
		EngineLoop.Step();
		// Seeding right before the start fixes which state the machine begins in.
		UnityEngine.Random.InitState(14);
		animal.animalStateMachine.StartAtRandomState();
	}

	void Wave(PostmanAnimal animal, Func<bool> waving) {
		animal.animalStateMachine.SendMessage("OnTriggerEnter", player);
		Until(waving);
		// By the time the wave shows, the machine is no longer waiting for a chance to wave.
		Assert.False(animal.animalStateMachine.waitingOpportunityToWaveAtPanda);
	}

	void Pause(PostmanAnimal animal, Func<object> moving, params Animator[] animators) {
		animal.animalStateMachine.PauseAnimations();
		object was = moving();
		// One paused second: the moving value must not change, and every given animator must have
		// speed 0.
		Until(null, 1);
		Assert.Equal(was, moving());
		Assert.All(animators, a => Assert.Equal(0f, a.speed));
		animal.animalStateMachine.PlayAnimations();
	}

	static LeanTweenPath Path(float from, float to) {
		var path = Make<LeanTweenPath>("path");
		// Two points at world z from and to, as children of the path.
		path.pts = new[] { At(from, path), At(to, path) };
		return path;
	}

	static T BearState<T>(Bear bear, BearBirdAnimManager bird) where T : BearAnimalState {
		var state = bear.gameObject.AddComponent<T>();
		state.modelAnimator = bear.modelAnimator;
		state.birdAnimationManager = bird;
		// Reflection sets the private leanTweenObject to the bear's GameObject.
		typeof(BearAnimalState).GetField("leanTweenObject", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(state, bear.gameObject);
		return state;
	}

	[Fact]
	public void BearChopsFetchesTheBirdShovelsAndWaves() {
		var bear = Animal<Bear>(AnimalType.Bear);
		var go = bear.gameObject;
		// The same three shoveling events are appended to both snow clips.
		string shovel = ":OnShovelInsideSnow:OnShovelThrow:BearShovelingSound";
		var model = bear.modelAnimator = Anim(bear, "BearChoppingWood BearWhistlingOne:PlaySingingSounds:WaveEnabled BearBirdWave:WaveFinished"
			+ " BearWhistlingTwo:PlaySingingSounds:WaveEnabled BearBirdBackToTree BearPickUpShovel:BearTookShovel BearShovelPutDown:LetShovelAlone BearShovelWave:WaveFinished"
			+ " BearShovelSnowLeft" + shovel + " BearShovelSnowRight" + shovel);
		// The body sits at the bear, the hand 1 ahead of it on z, and the nest at z=-3, apart from
		// both.
		Transform body = At(0, bear), hand = At(1, body), nest = At(-3);
		var bird = Make<BearBirdAnimManager>("bird", nest);
		bird.myAnimator = Anim(bird, "idle");
		bird.birdObject = bird.gameObject;
		bird.rendererToKeepInMind = go.AddComponent<MeshRenderer>();
		var stick = new GameObject("shovel");
		var snow = Make<BearShovelSnowManager>("snow");
		Sounds("BearInMapSounds", "bearVoiceSing", "bearBirdSing", "bearShoveling");
		var chop = go.AddComponent<BearStateChoppingWood>();
		var toBird = BearState<BearStateGoingPlayBird>(bear, bird);
		// The walk to the bird tweens from z=2 to z=4 in 1 s; the walk to the snow goes from z=6
		// to z=10 in 2 s.
		toBird.leanTweanPath = Path(2, 4);
		toBird.bearHandForBird = hand;
		toBird.bearGameObject = go;
		toBird.bearTransform = bear.transform;
		toBird.leanTweenDuration = 1;
		var withBird = BearState<BearStatePlayWithBird>(bear, bird);
		withBird.maximumNumberOfAnimations = 1;
		withBird.bodyToRotate = withBird.bearTransform = body;
		var toSnow = BearState<BearStateGoingShoveling>(bear, bird);
		toSnow.leanTweanPath = Path(6, 10);
		toSnow.bearGameObject = go;
		toSnow.body = body.gameObject;
		toSnow.leanTweenDuration = 2;
		toSnow.leanTweenRotationSpeed = 90;
		var shoveling = BearState<BearStateShovelingSnow>(bear, bird);
		shoveling.bearHand = hand;
		shoveling.shovel = stick;
		shoveling.maximumNumberOfShovels = 1;
		shoveling.shovelSnowManager = snow;
		shoveling.snowParticleSystem = snow.gameObject.AddComponent<ParticleSystem>();
		shoveling.bearTransform = bear.transform;
		shoveling.basicPosForShoveling = At(11);
		Start(bear, chop, toBird, withBird, toSnow, shoveling);
		Func<bool> whistling = () => S(model).StartsWith("BearWhistling");
		// Passing z=1 means the walk to the bird has begun; pausing there must hold the position
		// and both animators.
		Until(() => bear.transform.position.z > 1);
		Pause(bear, () => bear.transform.position, model, bird.myAnimator);
		Until(whistling);
		// While the bear whistles, the bird rides on the hand.
		Assert.Same(hand, bird.transform.parent);
		Until(() => bear.transform.position.z > 7);
		// Past z=7 the bear is on its way to the snow, and the bird is back at the nest.
		Assert.Same(nest, bird.transform.parent);
		// The wave is caught as BearShovelWave while the bear is still short of z=10.
		Wave(bear, () => S(model) == "BearShovelWave" && bear.transform.position.z < 10);
		Until(() => S(model) == "BearShovelPutDown");
		// At the put-down the shovel is still in the hand; by the next chopping it has been let go
		// with no parent.
		Assert.Same(hand, stick.transform.parent);
		Until(() => S(model) == "BearChoppingWood");
		Assert.Null(stick.transform.parent);
		Until(whistling);
		Wave(bear, () => S(model) == "BearBirdWave");
		Until(() => S(model) == "BearBirdBackToTree");
		// waiting as the second walk to the snow starts
		Wave(bear, () => S(model) == "BearShovelWave");
		Near(new Vector3(0, 0, 6), toSnow.leanTweanPath.pts[0].position); // from the path's own start
		Until(() => stick.transform.parent == hand);
		Until(whistling);
		bear.animalStateMachine.InterruptStateMachine();
		Until(null, 10);
		// Ten seconds after the interrupt, the bird is back at the nest.
		Near(nest.position, bird.transform.position);
		UnityEngine.Random.InitState(0); // walks to the snow
		bear.animalStateMachine.StartAtRandomState();
		Until(() => bear.transform.position.z > 7);
		bear.animalStateMachine.InterruptStateMachine();
		Vector3 at = bear.transform.position;
		Until(null, 3);
		// Interrupting on the walk to the snow stops the bear: it stays where it was for three
		// seconds.
		Assert.Equal(at, bear.transform.position);
		Assert.Equal("bearVoiceSing bearBirdSing bearShoveling bearVoiceSing bearVoiceSing bearBirdSing bearShoveling", string.Join(" ", seen));
	}

	Cat BuildCat() {
		var cat = Animal<Cat>(AnimalType.Cat);
		// The path animator sits on a child point, the model under it, and the head look object on
		// the model.
		cat.catPathAnimator = Anim(At(0, cat), "CatChaseMouse1 CatChaseLeftReturn CatChaseMouse2Return");
		cat.catModelAnimator = Anim(cat.catModel = At(0, cat.catPathAnimator), "wave");
		cat.headLookObject = Look(cat.catModel);
		cat.mouse1 = Mouse();
		cat.mouse2 = Mouse();
		Sounds("CatInMapSounds", "catYell", "mouse");
		var go = cat.gameObject;
		// Four states in a ring: idle, chase left, idle left and chase right.
		Start(cat, go.AddComponent<CatStateIdle>(), go.AddComponent<CatChaseLeftState>(), go.AddComponent<CatStateIdleLeft>(), go.AddComponent<CatChaseRightState>());
		return cat;
	}

	static EscapingMouse Mouse() {
		var mouse = Make<EscapingMouse>("mouse");
		mouse.pathAnimator = Anim(mouse.myTransform = At(0, mouse), "Mouse1RunTable");
		mouse.modelAnimator = Anim(At(0, mouse.myTransform), "EmptyState runToIdle");
		return mouse;
	}

	[Fact]
	public void CatWavesAndChasesBothMice() {
		var cat = BuildCat();
		var path = cat.catPathAnimator;
		// The cat's wave plays on layer 1 of the model animator.
		Wave(cat, () => S(cat.catModelAnimator, 1) == "wave");
		Until(() => S(path) == "CatChaseMouse1");
		// Pausing during the first chase must hold the cat's path and the first mouse's path.
		Pause(cat, () => path.GetCurrentAnimatorStateInfo(0).normalizedTime, path, cat.mouse1.pathAnimator);
		Until(() => S(path) == "CatChaseLeftReturn");
		// A wave on the way back stops the path, whose speed stays 0 while waving.
		Wave(cat, () => path.speed == 0);
		// Given 40 s, twice the default wait.
		Until(() => S(path) == "CatChaseMouse2Return", 40);
		Until(() => S(cat.mouse1.modelAnimator) == "runToIdle");
		// Both are moved to (1,1,1) before the interrupt; afterwards their positions must add up
		// to zero, and the cake event must not fire.
		cat.catModel.position = cat.mouse1.myTransform.position = Vector3.one;
		cat.animalStateMachine.InterruptStateMachine();
		bool ate = false;
		cat.mouse1.OnMouse1EatingCake += () => ate = true;
		Until(null, 10);
		Assert.False(ate);
		Assert.Equal(Vector3.zero, cat.catModel.position + cat.mouse1.myTransform.position);
		Assert.Equal("mouse catYell mouse catYell mouse", string.Join(" ", seen));
	}

	static T Character<T>(string root, string model) where T : CowSceneCharacters {
		var character = Make<T>("character");
		Anim(character, root);
		// The root animator is on the character and the model animator on a child with Relay, so
		// the model's ^ events reach the character.
		character.modelAnimator = Anim(Make<Relay>("model", character.transform), model);
		return character;
	}

	[Fact]
	public void CowSpinsAndPlaysBallWithTheMonkey() {
		var cow = Animal<Cow>(AnimalType.Cow);
		// WalkToBall fires two events on the character itself; the model's events go up through
		// Relay.
		var teacher = Character<CowTeacher>("WalkToBallInitialPosition WalkToBall:OnReadyToPickUpBall:OnTakeBall",
			"Spin SpinEnd:^OnCowReleaseMonkey Throwing:^OnBallRelease Catch:^OnCowReceiveBall Wave:^OnWaveFinished");
		var monkey = Character<BabyMonkey>("WalkToSpin:OnReadyToStartSpin", "Catch:^OnMonkeyReceiveBall Throwing:^OnBallRelease");
		Animator model = teacher.modelAnimator, young = monkey.modelAnimator;
		Look(teacher);
		Look(model);
		var place = At(2);
		// One ball serves both characters, resting at a point at z=2, with time set to 0.4.
		var ball = teacher.ball = monkey.ball = Make<BallThrower>("ball", place);
		ball.time = 0.4f;
		teacher.babyMonkey = monkey;
		monkey.cowTeacher = teacher;
		teacher.monkeyEndSpinPosition = At(3);
		// One point at the origin of the cow's model holds the monkey, holds the ball and is the
		// ball's target.
		teacher.holdMonkeyPoint = teacher.cowBallHold = teacher.ballTarget = At(0, model);
		// The monkey's hand, at z=4 under the monkey's model, is where the ball goes to the
		// monkey.
		monkey.ballTarget = monkey.monkeyHand = At(4, young);
		Sounds("CowInMapSounds", "monkeyRotating");
		var spin = cow.gameObject.AddComponent<CowMonkeySpinningState>();
		var play = spin.gameObject.AddComponent<CowMonkeyPlayBallState>();
		spin.cowTeacher = play.cowTeacher = teacher;
		spin.babyMonkey = play.babyMonkey = monkey;
		var cat = BuildCat();
		// The cat's machine is given to both cow states; its model animator is among those the
		// cow's pause must stop, and its sounds appear in seen.
		spin.hippoCatStateMachine = play.hippoCatStateMachine = cat.animalStateMachine;
		Start(cow, spin, play);
		var root = teacher.GetComponent<Animator>();
		Wave(cow, () => S(model, 1) == "Wave");
		// While the cow waves, the character's root animator is stopped.
		Assert.Equal(0f, root.speed);
		Until(() => S(model) == "Spin");
		// During the spin the monkey's model hangs from the hold point.
		Assert.Same(teacher.holdMonkeyPoint, young.transform.parent);
		Until(() => S(root) == "WalkToBallInitialPosition");
		// After the spin the monkey is left at its end position.
		Near(teacher.monkeyEndSpinPosition.position, young.transform.position);
		Until(ball.IsRunning);
		// Pausing mid-throw must hold the ball, both animators and the cat's model.
		Pause(cow, () => ball.transform.position, root, young, cat.catModelAnimator);
		Until(() => ball.transform.parent == teacher.cowBallHold);
		cow.animalStateMachine.InterruptStateMachine();
		Until(null, 5);
		// After the interrupt the ball goes back to the point it started from.
		Assert.Same(place, ball.transform.parent);
		Near(place.position, ball.transform.position);
		Assert.Equal("monkeyRotating mouse catYell", string.Join(" ", seen));
		// Reads a private delegate field of the teacher; null means no handler is left attached
		// after the interrupt.
		Func<string, object> handler = name => typeof(CowTeacher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(teacher);
		Assert.Null(handler("OnPlayBallDone"));
		// the spin, then the ball game before the cow is in place, interrupted and begun again
		UnityEngine.Random.InitState(1); // spin first
		cow.animalStateMachine.StartAtRandomState();
		Until(() => S(model) == "Spin");
		cow.animalStateMachine.InterruptStateMachine();
		Assert.Null(handler("OnSpinningDone"));
		UnityEngine.Random.InitState(0); // the ball game first
		cow.animalStateMachine.StartAtRandomState();
		Until(() => S(root) == "WalkToBall");
		// A little longer in WalkToBall before interrupting; the same seed then restarts the ball
		// game.
		Until(null, 0.2f);
		cow.animalStateMachine.InterruptStateMachine();
		UnityEngine.Random.InitState(0);
		cow.animalStateMachine.StartAtRandomState();
		monkey.PauseAnimations();
		Until(null, 4);
		Assert.Same(teacher.cowBallHold, ball.transform.parent); // waits for the monkey
		monkey.PlayAnimations();
		Until(() => S(model) == "Catch");
		Until(() => S(model) != "Catch");
		Assert.Equal("Throwing", S(model)); // a second round after the first catch
		// monkeyRotating is heard exactly once in the whole test, though the spin was started
		// twice.
		Assert.Single(seen, "monkeyRotating");
	}
}
