/*
 * Runs the elephant, hippo and monkey through their states once the loader near the panda starts
 * them. Fake animator clips have events spread over each clip. The tests check props moving
 * between hands and the root, sounds, waving, pausing and interruption. Animal must come first in
 * a test: it sets root and machine, which Add, Node, Look, Waved and Freezes use. Each sound
 * source has a 100 s clip, so a sound stops only when the animal's code stops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The elephant, the hippo and the monkey on the map.
/// </summary>
public class AnimalsElephantHippoMonkeyTests : EngineTest {
	Transform root;
	AnimalStateMachine machine;
	Collider panda;

	T Add<T>(string name = null) where T : Component {
		// Without a name the component goes on the animal's own object; with a name, on a new
		// child of it.
		return name == null ? root.gameObject.AddComponent<T>() : Make<T>(name, root);
	}

	Transform Node(string name) {
		// A bare child object, used for props, points and nodes that carry their own animators.
		return Add<Transform>(name);
	}

	/// <summary>An animator and its sequence; clips are "name length events...", events spread over the clip.</summary>
	Animator Anim(Transform at, params string[] clips) {
		Animator a = at.gameObject.AddComponent<Animator>();
		// Every animator gets an AnimationSequence beside it.
		at.gameObject.AddComponent<AnimationSequence>();
		a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips.Select(c => {
			string[] p = c.Split(' ');
			AnimationClip clip = new AnimationClip { name = p[0], length = int.Parse(p[1]) };
			for (int i = 2; i < p.Length; i++)
				clip.AddEvent(new AnimationEvent { functionName = p[i], time = clip.length * (i - 1) / (p.Length - 1) });
			return clip;
		}).ToArray() };
		return a;
	}

	LookObject Look() {
		LookObject look = Add<LookObject>("head");
		look.rotatingObject = look.transform;
		// A child head that turns itself and measures angles from the animal's forward.
		look.headFrontDirection = root;
		return look;
	}

	/// <summary>The animal in its scene, started (Random seeded) by the map's loader near the panda; its sounds.</summary>
	T Animal<T>(AnimalType type, int seed, params string[] sounds) where T : PostmanAnimal {
		// Seeding before anything is built fixes the random first state that the start picks.
		UnityEngine.Random.InitState(seed);
		panda = Make<BoxCollider>("panda");
		panda.tag = "Player";
		// The panda stands 5 ahead of the origin on z, is tagged Player and serves as its own head
		// point.
		panda.transform.position = Vector3.forward * 5;
		panda.gameObject.AddComponent<ZenleTixPostman>().pandaHeadPoint = panda.transform;
		Make<ActivableObjectManager>("manager").referenceObject = panda.transform;
		AnimalMapSceneLoader loader = Make<AnimalMapSceneLoader>("loader", Make<AnimalMapScenes>("map").transform);
		loader.animalType = type;
		loader.keepInScene = true;
		AnimalMapScene scene = Make<AnimalMapScene>("scene");
		scene.animalType = type;
		// The animal is a child of the scene, named after its type, and becomes root for the
		// helpers.
		T animal = Make<T>(type + "", scene.transform);
		root = animal.transform;
		animal.animalType = type;
		machine = animal.GetComponent<AnimalStateMachine>();
		scene.postmanAnimalList = new List<PostmanAnimal> { animal };
		scene.animalStateMachineList = new List<AnimalStateMachine> { machine };
		Transform group = new GameObject(type + "InMapSounds").transform;
		foreach (string n in sounds) {
			AudioSource s = Make<AudioSource>(n, group);
			s.playOnAwake = false;
			// 4410000 samples at 44100 Hz make a 100 s clip.
			s.clip = AudioClip.Create(n, 4410000, 1, 44100, false);
		}
		return animal;
	}

	/// <summary>Runs until done, with no error logged.</summary>
	void Until(Func<bool> done, float seconds = 20f) {
		// Both conditions are checked once the run ends: it must have stopped on done within the
		// time, and no entry of logs may start with 'E'.
		Assert.True(EngineLoop.RunUntil(done, seconds) && !logs.Any(l => l[0] == 'E'));
	}

	static bool Playing(string sound) {
		// Finds the source by object name, so each sound name must be unique in the scene.
		return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying;
	}

	static bool Is(Animator a, string state, int layer = 0) {
		return a.GetCurrentAnimatorStateInfo(layer).IsName(state);
	}

	/// <summary>The panda comes by: the animal waves and reports it.</summary>
	void Waved(Animator model, string wave) {
		machine.SendMessage("OnTriggerEnter", panda);
		// Waits until the machine stops waiting for a chance to wave, then checks the wave state
		// on layer 1.
		Until(() => !machine.waitingOpportunityToWaveAtPanda);
		Assert.True(Is(model, wave, 1));
	}

	/// <summary>Pausing holds the animators for longer than a loop lasts; playing resumes them.</summary>
	void Freezes(params Animator[] animators) {
		machine.PauseAnimations();
		// The first animator's place in its state is read before and after 16 paused seconds and
		// must not change.
		float at = animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime;
		EngineLoop.Run(16f);
		Assert.Equal(at, animators[0].GetCurrentAnimatorStateInfo(0).normalizedTime);
		Assert.All(animators, a => Assert.Equal(0f, a.speed));
		machine.PlayAnimations();
		Assert.All(animators, a => Assert.Equal(1f, a.speed));
	}

	[Fact]
	public void TheElephantSkipsRestsAndLifts() {
		Elephant elephant = Animal<Elephant>(AnimalType.Elephant, 8, "elephantVoiceLifting", "elephantVoiceSkipping");
		Animator model = Anim(root, "pickUpDumbbell 1 AttachBellToHand", "putDownDumbbell 1 DetachBell", "pickUpDrink 1 AttachBottle",
			"pickUpTowel 1 AttachTowel", "pickUpRope 1 AttachRope", "putDownRope 1 DetachRope", "skipping 1 OnSkipping");
		// The path clips last 3 s with no events; the towel and rope animators get no clips.
		Animator path = Anim(Node("path"), "LiftToRest 3", "LiftToWipeFace 3"), towel = Anim(Node("towel")), rope = Anim(Node("rope"));
		Transform sweat = Node("sweat");
		elephant.sweatController = sweat.gameObject.AddComponent<SweatController>();
		ParticleSystem stand = Make<ParticleSystem>("StandParticle", sweat);
		Make<ParticleSystem>("LayDownParticle", sweat);
		// The stand particles start without emission, so turning it on shows as a change.
		stand.enableEmission = false;
		ElephantLifting lifting = Add<ElephantLifting>();
		ElephantRest rest = Add<ElephantRest>();
		ElephantRopeSkipping skipping = Add<ElephantRopeSkipping>();
		LookObject head = Look();
		foreach (ElephantAnimalState s in root.GetComponents<ElephantAnimalState>()) {
			s.modelAnimator = model;
			s.pathAnimator = path;
			s.lookObjectHead = head;
		}
		// Lifting and skipping both go on to rest.
		lifting.nextState = skipping.nextState = rest;
		lifting.bell1 = Node("b1");
		lifting.bell2 = Node("b2");
		lifting.hand1 = Node("h1");
		lifting.hand2 = Node("h2");
		lifting.shadow = Add<Shadow>("shadow");
		rest.bottle = Node("bottle");
		rest.bottlePoint = Node("point");
		rest.towel = towel.transform;
		rest.towelPoint = Node("point");
		rest.towelAnimator = towel;
		skipping.rope = rope.transform;
		skipping.ropePoint = Node("point");
		skipping.ropeAnimator = rope;
		// An offset rope position shows whether an interrupt leaves the rope untouched.
		rope.transform.localPosition = Vector3.one;

		Until(() => Is(model, "pickUpRope"));
		machine.InterruptStateMachine(); // before AttachRope
		Assert.Same(root, rope.transform.parent);
		// The rope keeps both its parent and its (1,1,1) offset.
		Near(Vector3.one, rope.transform.localPosition);
		// The same seed restarts in the same first state.
		UnityEngine.Random.InitState(8);
		machine.StartAtRandomState();
		Until(() => skipping.rope.parent == skipping.ropePoint);
		Until(() => Playing("elephantVoiceSkipping"));
		// Skipping turns the stand particles on.
		Assert.True(stand.enableEmission);
		Waved(model, "waveHand");
		// Waving puts the rope back on the root and stops both the stand particles and the
		// skipping voice.
		Assert.True(skipping.rope.parent == root && !stand.enableEmission && !Playing("elephantVoiceSkipping"));
		Until(() => rest.bottle.parent == rest.bottlePoint);
		Freezes(model, path, towel);
		Until(() => lifting.bell1.parent == lifting.hand1);
		// While the first dumbbell is in hand, the shadow is scaled to nothing.
		Near(Vector3.zero, lifting.shadow.transform.localScale);
		Until(() => Playing("elephantVoiceLifting"));
		Until(() => lifting.bell2.parent == root);
		Until(() => Is(path, "LiftToWipeFace") && path.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.8f);
		Assert.True(Is(model, "walk") && model.GetComponent<AnimationSequence>().isRunning); // walks the whole path
		Until(() => rest.towel.parent == rest.towelPoint);
		machine.InterruptStateMachine();
		// After the interrupt the model falls back to Empty and the towel returns to the root.
		Until(() => Is(model, "Empty") && rest.towel.parent == root);
	}

	[Fact]
	public void TheHippoShovelsBuildsAndHammers() {
		Hippo hippo = Animal<Hippo>(AnimalType.Hippo, 13, "hippoVoiceHello", "cement_rotating");
		Animator model = hippo.hippoModelAnimator = Anim(root, "takeShovel 1 TakeShovel", "putShovel 1 PutShovelBack", "placeBrick_loop_01 1 TakeBrick PlaceBrick",
			"placeBrick_loop_02 1 TakeBrick PlaceBrick", "placeBrick_loop_03 1 TakeBrick PlaceBrick", "takehammer 1 TakeHammer", "hammer_put 1 PutBackHammer");
		Animator path = hippo.hippoPathAnimator = Anim(Node("path"));
		hippo.headLookObject = Look();
		Add<HippoStateGotoLadders>();
		HippoStateHammering hammering = Add<HippoStateHammering>();
		Add<HippoStateGoingShoveling>();
		HippoStateShoveling shoveling = Add<HippoStateShoveling>();
		Add<HippoStateGotoBricks>();
		HippoStateLayBricks laying = Add<HippoStateLayBricks>();
		AnimalState[] chain = root.GetComponents<AnimalState>();
		// Links the six states into a ring in the order GetComponents gives them, the last back to
		// the first.
		for (int i = 0; i < 6; i++)
			chain[i].nextState = chain[(i + 1) % 6];
		// One hand serves both shoveling and brick laying.
		Transform hand = shoveling.hippoHand = laying.hippoHand = Node("hand"), blender = Node("blender");
		Transform hammer = Node("hammer"), hammerPoint = hammering.hippoHammerPoint = Node("point"), shovel = Node("shovel");
		hammering.hammer = hammer.gameObject.AddComponent<HippoHammer>();
		shoveling.hippoShovel = shovel.gameObject.AddComponent<HippoShovel>();
		shoveling.hippoShovel.sandParticle = Add<ParticleSystem>("sand");
		shoveling.cementBlenderBody = blender.gameObject;
		HippoHouseBrick[] bricks = laying.bricks = new[] { Add<HippoHouseBrick>("brick"), Add<HippoHouseBrick>("brick"), Add<HippoHouseBrick>("brick") };
		foreach (HippoHouseBrick b in bricks)
			b.placementPoint = Node("spot");

		Until(() => Is(model, "takeShovel"));
		// An interrupt while takeShovel plays, before its event, leaves the shovel on the root.
		machine.InterruptStateMachine();
		Assert.Same(root, shovel.parent);
		// Restarted without reseeding.
		machine.StartAtRandomState();
		Until(() => shovel.parent == hand);
		Until(() => Playing("cement_rotating"));
		Waved(model, "idlewave");
		// The hello voice plays with the wave.
		Assert.True(Playing("hippoVoiceHello"));
		machine.PauseAnimations(); // the wave ends after the resume
		EngineLoop.Run(3f);
		// The path stays stopped while paused, with the wave still going on.
		Assert.Equal(0f, path.speed);
		machine.PlayAnimations();
		EngineLoop.Run(2.5f); // the wave ends
		Freezes(model, path);
		Until(() => shovel.parent == root);
		// Shoveling has turned the blender body.
		Assert.NotEqual(Quaternion.identity, blender.rotation);
		Until(() => !Playing("cement_rotating"));
		// All three bricks end up at their placement points.
		Until(() => bricks.All(b => b.transform.parent == b.placementPoint));
		Until(() => Is(model, "walk"));
		machine.SendMessage("OnTriggerEnter", panda); // on the way to the ladder
		Until(() => hammer.parent == hammerPoint);
		Until(() => hammer.parent == root);
		Until(() => Is(model, "idlewave", 1)); // going shoveling
		Until(() => Playing("cement_rotating"));
		machine.InterruptStateMachine();
		// Interrupting while shoveling puts the shovel back on the root and stops the blender
		// sound.
		Assert.True(shovel.parent == root && !Playing("cement_rotating"));
	}

	[Fact]
	public void TheMonkeySkatesAndStands() {
		Monkey monkey = Animal<Monkey>(AnimalType.Monkey, 5, "skateonground", "jumpontotrail");
		// The model, a temporary parent and a point that carries them on the path are plain
		// children of the root.
		Transform model = Node("MonkeyModel"), temp = Node("TempParent"), point = Node("point");
		Animator anim = monkey.modelAnimator = Anim(model, "startRide 1 PlayGroundRideSound", "jumpOnRail 1 PlayOnJumpRailSound");
		model.gameObject.AddComponent<MonkeyInMapSoundSoundManager>();
		monkey.lookObjectHead = Look();
		// The path animator is on the root: skaterail lasts 12 s, with OnJumpOnRail at 4 s and
		// OnJumpDownRail at 8 s.
		Animator path = Anim(root, "skaterail 12 OnJumpOnRail OnJumpDownRail");
		MonkeyStandstill standstill = Add<MonkeyStandstill>();
		MonkeySkateEdge edge = Add<MonkeySkateEdge>();
		MonkeySkateSlope slope = Add<MonkeySkateSlope>();
		foreach (MonkeyAnimalState s in root.GetComponents<MonkeyAnimalState>())
			s.pathAnimator = path;
		edge.nextState = slope.nextState = standstill;
		standstill.tempParent = temp;
		// pathPoint is private on MonkeySkateEdge, so reflection sets it; on MonkeySkateSlope it
		// is public.
		typeof(MonkeySkateEdge).GetField("pathPoint", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(edge, point);
		slope.pathPoint = point;
		ParticleSystem spark = Add<ParticleSystem>("spark");
		edge.sparks = new[] { spark };
		// A second machine with two states in a ring, each with a 1 s clip firing its own finish
		// event; it is started by hand at the end.
		Animator activity = Anim(Make<AnimalStateMachine>("activity").transform, "wayone 1 OnWayOneFinish", "waytwo 1 OnWayTwoFinish");
		activity.gameObject.AddComponent<MonkeyStateOne>().nextState = activity.gameObject.AddComponent<MonkeyStateTwo>();
		activity.GetComponent<MonkeyStateTwo>().nextState = activity.GetComponent<MonkeyStateOne>();

		// Skating hangs the model from the temporary parent, which in turn hangs from the path
		// point.
		Until(() => model.parent == temp && temp.parent == point);
		Assert.True(Playing("skateonground"));
		// Moving the point away from the origin lets the later check at (0,0,0) show that the
		// model has left it.
		point.position = new Vector3(3, 0, 0);
		Waved(anim, "waveHand");
		Until(() => spark.enableEmission);
		Until(() => Playing("jumpontotrail"));
		// Jumping onto the rail stops the ground sound.
		Assert.False(Playing("skateonground"));
		Freezes(path, anim);
		Until(() => !spark.enableEmission);
		Until(() => model.parent == root);
		EngineLoop.Run(0.3f);
		// 0.3 s after returning to the root, the model is at the origin, not at the moved point's
		// (3,0,0).
		Near(Vector3.zero, model.position);
		Until(() => model.parent == temp);
		machine.InterruptStateMachine();
		// An interrupt returns both the model and the temporary parent to the root.
		Assert.True(model.parent == root && temp.parent == root);
		activity.GetComponent<AnimalStateMachine>().StartAtRandomState();
		// Waits for a log entry containing Finish, then for the second machine to reach standstill
		// and to leave it within 3.1 s.
		Until(() => logs.Any(l => l.Contains(" Finish")));
		Until(() => Is(activity, "standstill"));
		Until(() => !Is(activity, "standstill"), 3.1f);
	}
}
