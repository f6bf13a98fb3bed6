/*
 * Runs the pig, racoon and sheep through their state machines on a stepped engine loop. Each test
 * checks where the animal moves, which animator state plays, what it holds, and how waving at the
 * panda, pausing and interrupting change that. Anim gives an animal clips with timed events, Set
 * fills serialized fields by reflection, and Path and Look supply movement targets. Start then
 * chains the animal's AnimalState components into a ring, places a map loader, a scene and the
 * panda, and starts the machine. Waves fires the trigger with the panda's collider that Start
 * stores, so Start must run first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AnimalsPigRacoonSheepTests : EngineTest {
	/// <summary>
	/// The panda's collider, created by Start and sent by Waves as the trigger argument; it is null
	/// until Start has run.
	/// </summary>
	Collider player;

	/// <summary>
	/// Pairs are name, value, name, value. For each name the loop climbs from the object's own type
	/// through its base types until one declares the field, public or not, so inherited private
	/// fields can be set. A name that no type in the chain declares drives t to null, and the next
	/// GetField call throws; an odd-length array throws on pairs[i + 1].
	/// </summary>
	static void Set(object o, params object[] pairs) {
		for (int i = 0; i < pairs.Length; i += 2) {
			System.Type t = o.GetType();
			FieldInfo f;
			while ((f = t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null)
				t = t.BaseType;
			f.SetValue(o, pairs[i + 1]);
		}
	}

	static float F(string s) {
		// Parsing with the invariant culture makes ".5" read as one half under any locale,
		// including one that uses a decimal comma.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Clips as "name length event@time ...", separated by commas.
	/// </summary>
	static Animator Anim(GameObject go, string clips) {
		Animator animator = go.AddComponent<Animator>();
		// Each comma-separated entry becomes one clip: the first word is the state name, the
		// second its length in seconds, and each later "function@time" word adds an event; "ToSit
		// .5 OnSitDown@.5" gives a half-second ToSit clip that calls OnSitDown at its end.
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.Split(',').Select(c => {
			// Trim drops the space after each comma; without it the split on spaces would make the
			// first word empty and shift every field.
			string[] p = c.Trim().Split(' ');
			AnimationClip clip = new AnimationClip { name = p[0], length = F(p[1]) };
			foreach (string e in p.Skip(2))
				clip.AddEvent(new AnimationEvent { functionName = e.Split('@')[0], time = F(e.Split('@')[1]) });
			return clip;
		}).ToArray() };
		return animator;
	}

	static LookObject Look(GameObject go) {
		LookObject look = go.AddComponent<LookObject>();
		// One transform serves as both the rotating part and the front reference, so the
		// LookObject turns the object itself.
		look.rotatingObject = look.headFrontDirection = go.transform;
		return look;
	}

	static LeanTweenPath Path(params float[] z) {
		LeanTweenPath path = Make<LeanTweenPath>("path");
		// Each z becomes a new point on the z axis, kept in order, so Path(0, 4) runs four units
		// forward and Path(4, 0) runs back.
		path.pts = z.Select(p => { Transform t = Make<Transform>("pt"); t.position = new Vector3(0, 0, p); return t; }).ToArray();
		return path;
	}

	static void Chain(GameObject go) {
		AnimalState[] states = go.GetComponents<AnimalState>();
		// States are linked in the order GetComponents returns them, and the last wraps to the
		// first: with three states 0→1, 1→2, 2→0, and a single state points to itself.
		for (int i = 0; i < states.Length; i++)
			states[i].nextState = states[(i + 1) % states.Length];
	}

	/// <summary>
	/// Puts the animal on the map with the panda in front of it and starts its machine at its first state.
	/// </summary>
	AnimalStateMachine Start(PostmanAnimal animal, AnimalType type) {
		Chain(animal.gameObject);
		animal.animalType = type;
		AnimalMapSceneLoader loader = Make<AnimalMapSceneLoader>("loader", Make<AnimalMapScenes>("map").transform);
		loader.animalType = type;
		loader.keepInScene = true;
		// Disabled, so the loader's own Update does not run during the test.
		loader.enabled = false;
		AnimalMapScene scene = animal.gameObject.AddComponent<AnimalMapScene>();
		scene.animalType = type;
		scene.postmanAnimalList = new List<PostmanAnimal> { animal };
		ZenleTixPostman panda = Make<ZenleTixPostman>("panda");
		panda.tag = "Player";
		panda.pandaHeadPoint = panda.pandaPosition = panda.transform;
		// The panda stands at (10, 0, 12); the pig test checks that the model turns toward this
		// point while it waves.
		panda.transform.position = new Vector3(10, 0, 12);
		player = panda.gameObject.AddComponent<BoxCollider>();
		// One step runs the new components' Start before the machine begins.
		EngineLoop.Step();
		// A fixed seed makes whatever random choice StartAtRandomState makes repeat on every run.
		Random.InitState(1);
		animal.animalStateMachine.StartAtRandomState();
		return animal.animalStateMachine;
	}

	void Waves(AnimalStateMachine machine) {
		// Enters the panda's trigger, then allows one second of engine time for the machine to
		// stop waiting for a chance to wave, failing the test otherwise.
		machine.SendMessage("OnTriggerEnter", player);
		Assert.True(EngineLoop.RunUntil(() => !machine.waitingOpportunityToWaveAtPanda, 1f));
	}

	static bool Is(Animator animator, string state, int layer = 0) {
		// Layer 0 by default; the racoon test reads layer 1 for its wave.
		return animator.GetCurrentAnimatorStateInfo(layer).IsName(state);
	}

	static AudioSource Sound(string group, string clip) {
		// Reuses a group object with that name if one exists, so all sounds of a group share one
		// parent.
		AudioSource source = Make<AudioSource>(clip, (GameObject.Find(group) ?? new GameObject(group)).transform);
		source.playOnAwake = false;
		// 44100 samples at 44100 Hz gives a one-second mono clip; playOnAwake is off, so only the
		// code under test starts it.
		source.clip = AudioClip.Create(clip, 44100, 1, 44100, false);
		return source;
	}

	[Fact]
	public void ThePigPlaysPushesTheDuckBackAndWalksBackWavingOnItsWay() {
		Pig pig = Make<Pig>("pig");
		// Every clip ends with an event at its own length, so each animation reports finishing
		// exactly when it runs out.
		Animator animator = Anim(pig.gameObject, "PickUpGameBoy .5 OnPickUpGameBoyFinish@.5, JumpUpAngry .5 OnSurpriseFinish@.5, ToSit .5 OnSitDown@.5, StandWave 1 OnWaveFinish@1");
		Transform model = Make<Transform>("model", pig.transform);
		Set(pig, "pigAnimator", animator, "gameBoyAnimator", Anim(new GameObject("gameboy"), "Fall 1"), "model", model.gameObject);
		DuckDoor door = Make<DuckDoor>("pen");
		door.door = new GameObject("door");
		door.doorOpenRotation = Make<Transform>("open");
		door.doorOpenRotation.rotation = Quaternion.Euler(0, 90, 0);
		Transform sit = Make<Transform>("sit");
		AudioSource ducks = Sound("PigInMapSounds", "duck_loop1");
		// Equal minimum and maximum times take the randomness out of the door-open and surprise
		// durations.
		Set(pig.gameObject.AddComponent<PigStatePlayGame>(), "door", door, "sitPosition", sit, "minOpenDoorTime", 1f, "maxOpenDoorTime", 1f, "minSurpriseTime", 1f, "maxSurpriseTime", 1f);
		Set(pig.gameObject.AddComponent<PigStatePushDuck>(), "door", door, "path", Path(0, 4), "pushDuckTime", 2f);
		Set(pig.gameObject.AddComponent<PigStateWalkBack>(), "sitPosition", sit, "backPath", Path(4, 0), "backTime", 2f);
		AnimalStateMachine machine = Start(pig, AnimalType.Pig);
		EngineLoop.Run(1.8f);
		Near(new Vector3(0, 90, 0), door.door.transform.eulerAngles);
		Assert.True(ducks.isPlaying);
		// The push along the 0→4 path carries the pig past z = 1 within two seconds.
		Assert.True(EngineLoop.RunUntil(() => pig.transform.position.z > 1f, 2f));
		Waves(machine);
		// While waving the pig stands still and its model faces the panda within one degree; a
		// second later the model faces forward again.
		Vector3 at = pig.transform.position;
		EngineLoop.Run(0.6f);
		Assert.Equal(at, pig.transform.position);
		Assert.InRange(Vector3.Angle(new Vector3(10, 0, 12) - at, model.forward), 0f, 1f);
		EngineLoop.Run(1f);
		Near(Vector3.forward, model.forward);
		// Pausing freezes movement, sets the animator speed to 0 and stops the duck sound; playing
		// restores all three within 0.2 s.
		machine.PauseAnimations();
		at = pig.transform.position;
		EngineLoop.Run(0.6f);
		Assert.Equal(at, pig.transform.position);
		Assert.Equal(0f, animator.speed);
		Assert.False(ducks.isPlaying);
		machine.PlayAnimations();
		EngineLoop.Run(0.2f);
		Assert.True(ducks.isPlaying);
		Assert.NotEqual(at, pig.transform.position);
		// The pig walks back along 4→0 and sits, so PickUpGameBoy starts with the pig at the sit
		// position.
		Assert.True(EngineLoop.RunUntil(() => Is(animator, "PickUpGameBoy"), 6f));
		Near(sit.position, pig.transform.position);
		Assert.True(EngineLoop.RunUntil(() => Is(animator, "WalkHoldDoor"), 8f));
		EngineLoop.Run(0.3f);
		// Interrupting while the pig walks holding the door returns the door to its closed
		// rotation.
		machine.InterruptStateMachine();
		EngineLoop.Run(0.1f);
		Near(Vector3.zero, door.door.transform.eulerAngles);
	}

	[Fact]
	public void TheRacoonIdlesWavesAndChecksTheFruits() {
		Racoon racoon = Make<Racoon>("racoon");
		// The start position (0, 0, 2) is checked again after the interrupt.
		racoon.transform.localPosition = new Vector3(0, 0, 2);
		Transform path = Make<Transform>("path", racoon.transform);
		racoon.racoonPathAnimator = Anim(path.gameObject, "RacoonPathGoingCheckFruits1 1");
		GameObject model = Make<Transform>("model", path).gameObject;
		racoon.racoonModelAnimator = Anim(model, "checkfruit 1");
		racoon.headLookObject = Look(new GameObject("head"));
		racoon.bodyLookObject = Look(model);
		racoon.gameObject.AddComponent<RacoonStateIdle>();
		racoon.gameObject.AddComponent<RacoonStateCheckFruits>();
		AnimalStateMachine machine = Start(racoon, AnimalType.Racoon);
		Animator animator = racoon.racoonModelAnimator;
		Waves(machine);
		// The wave plays on layer 1 and the path animator stops while it lasts, running again at
		// speed 1 once it has ended.
		Assert.True(Is(animator, "wave", 1));
		Assert.Equal(0f, racoon.racoonPathAnimator.speed);
		EngineLoop.Run(2f);
		Assert.Equal(1f, racoon.racoonPathAnimator.speed);
		machine.PauseAnimations();
		EngineLoop.Run(10f);
		Assert.True(Is(animator, "idle"));
		Assert.Equal(0f, animator.speed);
		machine.PlayAnimations();
		// Each path state starts a walk; after the first two the racoon checks fruit, and after
		// the third it goes idle.
		foreach (string state in new[] { "RacoonPathGoingCheckFruits1", "RacoonPathGoingCheckFruits2", "RacoonPathGoingCheckFruits3" }) {
			Assert.True(EngineLoop.RunUntil(() => Is(racoon.racoonPathAnimator, state), 10f));
			Assert.True(Is(animator, "walk"));
			Assert.True(EngineLoop.RunUntil(() => !Is(animator, "walk"), 2f));
			Assert.True(Is(animator, state.EndsWith("3") ? "idle" : "checkfruit"));
		}
		Waves(machine);
		machine.PauseAnimations(); // the wave ends during the pause
		EngineLoop.Run(3f);
		// The path stays stopped through the pause even though the wave ended inside it.
		Assert.Equal(0f, racoon.racoonPathAnimator.speed);
		machine.PlayAnimations();
		foreach (string state in new[] { "RacoonPathGoingCheckFruits2", "RacoonPathGoingCheckFruits3" })
			Assert.True(EngineLoop.RunUntil(() => Is(racoon.racoonPathAnimator, state), 20f));
		machine.SendMessage("OnTriggerEnter", player);
		// A normalizedTime of 1 marks the end of the path clip; the extra Step lets that end take
		// effect, so the pause lands just as the walk finishes.
		Assert.True(EngineLoop.RunUntil(() => racoon.racoonPathAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f, 2f));
		EngineLoop.Step();
		machine.PauseAnimations(); // as the last walk ends: the raccoon waves, paused
		Assert.True(EngineLoop.RunUntil(() => !machine.waitingOpportunityToWaveAtPanda, 1f));
		EngineLoop.Run(3f);
		Assert.Equal(0f, racoon.racoonPathAnimator.speed);
		machine.PlayAnimations();
		// Moving the racoon off its spot shows that InterruptStateMachine puts it back at (0, 0,
		// 2).
		racoon.transform.localPosition = Vector3.one;
		machine.InterruptStateMachine();
		Assert.Equal(new Vector3(0, 0, 2), racoon.transform.localPosition);
		EngineLoop.Run(10f);
		Assert.True(Is(animator, "EmptyState"));
	}

	[Fact]
	public void TheSheepEatsWithItsGlassesOnAndPaintsForThirtySeconds() {
		// The path transform carries the path animator and a LookObject, and the sheep model below
		// it has its own LookObject.
		Transform path = Make<Transform>("sheep");
		Look(path.gameObject);
		Sheep sheep = Make<Sheep>("model", path);
		sheep.pathAnimator = Anim(path.gameObject, "WalkToSandwish 2");
		sheep.modelAnimator = Anim(sheep.gameObject, "PickUpSandwich 1 OnSandwichPickedUp@.5, EatToSitIdle 1 OnSandwichPutBack@.5, WearingGlasses 1 OnWearingGlasses@.2 OnGlassesOnFace@.8, TakeOffGlasses 1 OnTakingOffSunglasses@.2 OnGlassesOff@.8, PickUpBrush 1 OnBrushPickedUp@.5");
		Look(sheep.gameObject);
		Transform hand = Make<Transform>("hand", sheep.transform), head = Make<Transform>("head", sheep.transform);
		Transform table = Make<Transform>("table"), sandwich = Make<Transform>("sandwich", table), brush = Make<Transform>("brush", table);
		table.position = new Vector3(3, 0, 0);
		// The glasses have an animator, a renderer and a RendererHider, and they start on the
		// table.
		Animator glassesAnimator = Anim(new GameObject("glasses"), "x 1");
		Renderer glasses = glassesAnimator.gameObject.AddComponent<MeshRenderer>();
		glasses.transform.SetParent(table);
		glasses.gameObject.AddComponent<RendererHider>();
		sheep.gameObject.AddComponent<SheepStateGoingEating>();
		SheepStateEatingSandwish eating = sheep.gameObject.AddComponent<SheepStateEatingSandwish>();
		eating.sheepHand = hand;
		eating.sheepHead = head;
		eating.sandwich = sandwich;
		eating.sunglasses = glasses.transform;
		sheep.gameObject.AddComponent<SheepStateGoingPainting>();
		SheepStatePainting painting = sheep.gameObject.AddComponent<SheepStatePainting>();
		painting.brush = brush;
		painting.sheepHand = hand;
		AnimalStateMachine machine = Start(sheep, AnimalType.Sheep);
		Waves(machine);
		// Waving replaces the walk with WalkWave and halts the path.
		Assert.True(Is(sheep.modelAnimator, "WalkWave"));
		Assert.Equal(0f, sheep.pathAnimator.speed);
		// A pause and play during the wave leave it pending; two seconds later the path runs again
		// at speed 1.
		machine.PauseAnimations();
		machine.PlayAnimations();
		EngineLoop.Run(2f);
		Assert.Equal(1f, sheep.pathAnimator.speed);
		machine.PauseAnimations();
		machine.PlayAnimations(); // no wave pending now
		Assert.Equal(1f, sheep.pathAnimator.speed);
		// Once the sandwich reaches the hand, it is still at the hand's position 0.6 s later.
		Assert.True(EngineLoop.RunUntil(() => sandwich.parent == hand, 5f));
		EngineLoop.Run(0.6f);
		Near(hand.position, sandwich.position);
		// By the time the glasses reach the head they are shown, and the sandwich is back on the
		// table.
		Assert.True(EngineLoop.RunUntil(() => glasses.transform.parent == head, 10f));
		Assert.True(glasses.enabled);
		Assert.Equal(table, sandwich.parent);
		machine.PauseAnimations();
		EngineLoop.Run(15f);
		Assert.Equal(head, glasses.transform.parent);
		machine.PlayAnimations();
		// Taking the glasses off returns them hidden to the table, with the sandwich at the
		// table's position.
		Assert.True(EngineLoop.RunUntil(() => glasses.transform.parent == table, 15f));
		Assert.False(glasses.enabled);
		Near(table.position, sandwich.position);
		Assert.True(EngineLoop.RunUntil(() => brush.parent == hand, 10f));
		// The brush time runs from the moment it reaches the hand until it is back on the table.
		float start = Time.time;
		Assert.True(EngineLoop.RunUntil(() => brush.parent == table, 60f));
		Assert.InRange(Time.time - start, 35f, 42f);
		// The ring wraps back to eating; interrupting with the sandwich in hand puts it on the
		// table and leaves the model in EmptyState.
		Assert.True(EngineLoop.RunUntil(() => sandwich.parent == hand, 10f));
		machine.InterruptStateMachine();
		Assert.Equal(table, sandwich.parent);
		Near(table.position, sandwich.position);
		Assert.True(Is(sheep.modelAnimator, "EmptyState"));
	}
}
