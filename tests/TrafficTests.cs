/*
 * Builds a vehicle on a three-segment path with a reflected driver prefab, sound groups, a player
 * and dust particles, then drives it with messages and simulated time. Build fills the car and
 * player fields that every fact reads. The facts check path driving, stops while the player is in
 * front, honk and voice loops, bumps, cinematic pauses, the front trigger size, reverse driving
 * when out of view, and dust switching.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A vehicle on the map with its driver, the cinematic pause and the dust.
/// </summary>
public class TrafficTests : EngineTest {
	Vehicle car;
	Collider player;

	float Z => car.transform.position.z;
	/// <summary>
	/// The driver is the first child of the driver seat, taken to be the instance of the driver
	/// prefab.
	/// </summary>
	Animator Driver => car.animalInCarParent.GetChild(0).GetComponent<Animator>();

	static bool In(Animator animator, string state) {
		return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	static bool Playing(string group, params string[] names) {
		foreach (string name in names)
			if (GameObject.Find(group).transform.Find(name).GetComponent<AudioSource>().isPlaying) return true;
		return false;
	}

	static void Sounds(string group, params string[] names) {
		Transform parent = new GameObject(group).transform;
		foreach (string name in names) {
			AudioSource source = Make<AudioSource>(name, parent);
			source.playOnAwake = false;
			// 441000 samples at 44100 Hz make each clip ten seconds long, so it is still playing
			// when checked.
			source.clip = AudioClip.Create(name, 441000, 1, 44100, false);
		}
	}

	static AnimationClip Clip(string name, string evt) {
		AnimationClip clip = new AnimationClip { name = name, length = 1f };
		// The event fires at the end of the one-second clip.
		clip.AddEvent(new AnimationEvent { time = 1f, functionName = evt });
		return clip;
	}

	static Collision Contact(Collider on, Collider other) {
		// The first contact's own collider is on, and the other is the collider that was hit.
		return new Collision { collider = other, contacts = new[] { new ContactPoint(Vector3.zero, Vector3.up, on, other) } };
	}

	/// <summary>
	/// The map's parts: camera, player, activation, sound groups, the driver prefab, a path of 10 along z at x.
	/// </summary>
	void Build(TypeOfDrivingAnimal type, float x = 0f, float duration = 3f, bool startAutomatically = false) {
		Camera camera = Make<Camera>("camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		player = Make<BoxCollider>("panda");
		player.tag = "Player";
		player.transform.position = new Vector3(x, 0, 0);
		Make<ActivableObjectManager>("activation").referenceObject = player.transform;
		Sounds("CarSound", "driving", "horning", "bump", "giraffeVoiceYohoo1", "giraffeVoiceYohoo2");
		Sounds("TractorSound", "driving", "horning", "moleVoiceGrr1", "moleVoiceGrr2", "moleVoiceGrr3");

		GameObject driver = new GameObject("driver");
		driver.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController {
			animationClips = new[] { Clip("honkHorn", "OnHonkingFinished"), Clip("shakeFist", "OnShakeFistFinished") } };
		VehicleAnimalManager animal = driver.AddComponent<VehicleAnimalManager>();
		// The private listener field is set by reflection, so the animation events reach the
		// animal manager.
		typeof(VehicleAnimalManager).GetField("animationListener", BindingFlags.NonPublic | BindingFlags.Instance)
			.SetValue(animal, driver.AddComponent<AnimalAnimationEventListener>());
		animal.honkingWaitTime = 2f;
		EngineLoop.AsPrefab(driver);

		LeanTweenPath path = Make<LeanTweenPath>("path");
		path.pts = new Transform[4];
		for (int i = 0; i < 4; i++) {
			path.pts[i] = new GameObject("point").transform;
			// Four points at z 0, 3.33, 6.67 and 10 make a path 10 long.
			path.pts[i].position = new Vector3(x, 0, i * 10f / 3f);
		}

		car = Make<Vehicle>("car", Make<VehicleCinematicManager>("traffic").transform);
		car.transform.position = new Vector3(x, 0, 0);
		car.m_LeanTweenPath = path;
		car.animalDriverType = type;
		car.myAnimator = car.gameObject.AddComponent<Animator>();
		car.animalInCarPos = Make<Transform>("seat", car.transform);
		car.animalInCarParent = Make<Transform>("driver seat", car.transform);
		car.giraffePrefab = car.molePrefab = driver;
		typeof(Vehicle).GetField("m_Duration", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(car, duration);
		typeof(Vehicle).GetField("m_StartAutomatically", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(car, startAutomatically);
		car.gameObject.AddComponent<BoxCollider>();
		VehicleParticleManager dust = car.gameObject.AddComponent<VehicleParticleManager>();
		dust.grassParticles = new[] { Make<ParticleSystem>("grass", car.transform) };
		dust.mudParticles = new[] { Make<ParticleSystem>("mud", car.transform) };
		// A 0.2 s run lets the made components start before a fact begins.
		EngineLoop.Run(0.2f);
	}

	[Fact]
	public void AVehicleDrivesItsPathWaitsForThePlayerAndDrivesOn() {
		Build(TypeOfDrivingAnimal.Giraffe);
		// With a 3 s duration the car passes z 5, then comes back below z 1.
		Assert.True(EngineLoop.RunUntil(() => Z > 5f, 3f));
		Assert.True(Playing("CarSound", "driving") && In(Driver, "drivingIdle") && car.myAnimator.enabled);
		Assert.True(EngineLoop.RunUntil(() => Z < 1f, 3f));
		EngineLoop.Run(0.5f);

		car.SendMessage("OnTriggerEnter", player);
		EngineLoop.Step();
		float held = Z;
		// Entering the trigger stops the car at once, with a honk and the horn sound. It holds for
		// 2.5 s, and a giraffe voice plays.
		Assert.True(In(car.myAnimator, "waitIdle") && In(Driver, "honkHorn") && Playing("CarSound", "horning"));
		EngineLoop.Run(2.5f);
		Assert.Equal(held, Z);
		Assert.True(Playing("CarSound", "giraffeVoiceYohoo1", "giraffeVoiceYohoo2"));

		car.SendMessage("OnTriggerExit", player);
		// Leaving the trigger lets the car drive on within a second.
		Assert.True(EngineLoop.RunUntil(() => Z > held + 0.5f, 1f));
		Assert.True(In(car.myAnimator, "drivingIdle") && In(Driver, "drivingIdle"));
	}

	[Fact]
	public void ACarThePlayerLeftDrivesOnWhenThePlayerComesBack() {
		Build(TypeOfDrivingAnimal.Giraffe);
		// With the player 100 away the car holds its position. Moving the player back to the
		// origin restarts it within a second.
		player.transform.position = new Vector3(0, 0, 100);
		EngineLoop.Run(0.5f);
		float held = Z;
		EngineLoop.Run(0.5f);
		Assert.Equal(held, Z);
		player.transform.position = Vector3.zero;
		Assert.True(EngineLoop.RunUntil(() => Z != held, 1f));
	}

	[Fact]
	public void AVehicleThatStartsByItselfStartsWithoutAnErrorAndTheMapSwitchesIt() {
		Build(TypeOfDrivingAnimal.Mole, startAutomatically: true);
		// No log line may start with "Exception".
		Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
		Assert.True(EngineLoop.RunUntil(() => Z > 1f, 3f));
	}

	[Fact]
	public void TheFrontTriggerIsLongerOnlyWhileTheVehicleIsStopped() {
		Build(TypeOfDrivingAnimal.Giraffe);
		BoxCollider front = car.GetComponent<BoxCollider>();
		Vector3 built = front.size;
		// Three rounds show the trigger grows by one unit forward only while stopped, without
		// adding up.
		for (int i = 0; i < 3; i++) {
			car.SendMessage("OnTriggerEnter", player);
			EngineLoop.Run(0.2f);
			Near(built + Vector3.forward, front.size);
			car.SendMessage("OnTriggerExit", player);
			EngineLoop.Run(0.2f);
			Near(built, front.size);
		}
		// A cinematic that pauses the stopped vehicle, and the player leaving meanwhile.
		car.SendMessage("OnTriggerEnter", player);
		VehicleCinematicManager.instance.DisableVehicles();
		car.SendMessage("OnTriggerExit", player);
		VehicleCinematicManager.instance.EnableVehicles();
		EngineLoop.Run(0.2f);
		Near(built, front.size);
	}

	[Fact]
	public void OutOfViewAPathIsSometimesDrivenBackwardsInViewNever() {
		foreach (float x in new[] { 1000f, 0f }) {
			EngineLoop.Reset();
			Random.InitState(3);
			Build(TypeOfDrivingAnimal.Mole, x, 0.5f);
			// Steps of 0 to 1 unit count as motion, so jumps of a unit or more are ignored. With
			// the same seed, backward driving shows up only at x 1000, away from the camera at x
			// 0.
			int forward = 0, backward = 0;
			float last = Z;
			EngineLoop.RunUntil(() => {
				float dz = Z - last;
				last = Z;
				if (dz > 0f && dz < 1f) forward++;
				if (dz < 0f && dz > -1f) backward++;
				return false;
			}, 10f);
			Assert.True(forward > 100);
			Assert.Equal(x > 0f, backward > 50);
		}
	}

	[Fact]
	public void ABumpPlaysThenDrivesOnUnlessThePlayerIsInFront() {
		Build(TypeOfDrivingAnimal.Giraffe);
		Collider bumper = Make<BoxCollider>("bumper", car.transform);
		bumper.tag = "CarBumpCollider";
		EngineLoop.Run(1f);
		// A bump plays bumped on both animators along with the bump sound. After 1.5 s the car is
		// waiting, then it drives on.
		car.SendMessage("OnCollisionEnter", Contact(bumper, player));
		EngineLoop.Step();
		float held = Z;
		Assert.True(In(car.myAnimator, "bumped") && In(Driver, "bumped") && Playing("CarSound", "bump"));
		EngineLoop.Run(1.5f);
		Assert.True(In(car.myAnimator, "waitIdle"));
		Assert.Equal(held, Z);
		Assert.True(EngineLoop.RunUntil(() => Z > held + 0.5f, 1f));

		car.SendMessage("OnTriggerEnter", player);
		// With the player in the trigger, a bump leaves the car waiting for the full three
		// seconds.
		car.SendMessage("OnCollisionEnter", Contact(bumper, player));
		EngineLoop.Step();
		held = Z;
		EngineLoop.Run(3f);
		Assert.Equal(held, Z);
		Assert.True(In(car.myAnimator, "waitIdle"));
	}

	[Fact]
	public void TheGiraffeHonksWaitsAndCallsInOneLoopWhateverTheWaitCalls() {
		Build(TypeOfDrivingAnimal.Giraffe);
		car.SendMessage("OnTriggerEnter", player);
		// The one-second honk ends in waitIdle by 1.2 s.
		EngineLoop.Run(1.2f);
		Assert.True(In(Driver, "waitIdle"));
		// The player's body touching the car calls the wait again: the honk loop starts over.
		car.SendMessage("OnCollisionEnter", Contact(car.GetComponent<BoxCollider>(), player));
		EngineLoop.Step();
		Assert.True(In(Driver, "honkHorn"));
		// After the restart, the driver is waiting at 1.7 s with no voice. The voice plays by 2.2
		// s, and the honk comes back by 3.2 s.
		EngineLoop.Run(1.7f);
		Assert.True(In(Driver, "waitIdle"));
		Assert.False(Playing("CarSound", "giraffeVoiceYohoo1", "giraffeVoiceYohoo2"));
		EngineLoop.Run(0.5f);
		Assert.True(Playing("CarSound", "giraffeVoiceYohoo1", "giraffeVoiceYohoo2"));
		Assert.True(In(Driver, "waitIdle"));
		EngineLoop.Run(1f);
		Assert.True(In(Driver, "honkHorn"));
	}

	[Fact]
	public void TheMoleHonksGrumblesAndShakesItsFistOnItsEvents() {
		Build(TypeOfDrivingAnimal.Mole);
		car.SendMessage("OnTriggerEnter", player);
		EngineLoop.Step();
		// The mole grumbles only once its one-second honk clip ends. Its fist clip ends in
		// waitIdle, and it honks again after the 2 s wait.
		Assert.True(In(Driver, "honkHorn") && Playing("TractorSound", "horning"));
		Assert.False(Playing("TractorSound", "moleVoiceGrr1", "moleVoiceGrr2", "moleVoiceGrr3"));
		EngineLoop.Run(1.1f);
		Assert.True(In(Driver, "shakeFist") && Playing("TractorSound", "moleVoiceGrr1", "moleVoiceGrr2", "moleVoiceGrr3"));
		EngineLoop.Run(1f);
		Assert.True(In(Driver, "waitIdle"));
		EngineLoop.Run(2f);
		Assert.True(In(Driver, "honkHorn"));
	}

	[Fact]
	public void ACinematicPausesVehiclesAndResumesThemWaitingIfThePlayerIsInFront() {
		Build(TypeOfDrivingAnimal.Giraffe);
		EngineLoop.Run(1f);
		// Disabling freezes the car, sets both animator speeds to zero and stops the driving
		// sound. Enabling undoes all three.
		VehicleCinematicManager.instance.DisableVehicles();
		float held = Z;
		EngineLoop.Run(1f);
		Assert.Equal(held, Z);
		Assert.True(car.myAnimator.speed == 0f && Driver.speed == 0f && !Playing("CarSound", "driving"));
		VehicleCinematicManager.instance.EnableVehicles();
		Assert.True(EngineLoop.RunUntil(() => Z > held + 0.5f, 1f));
		Assert.True(Playing("CarSound", "driving") && car.myAnimator.speed == 1f);

		// Resuming with the player in front leaves the car waiting, while the driver animates at
		// speed 1.
		car.SendMessage("OnTriggerEnter", player);
		VehicleCinematicManager.instance.DisableVehicles();
		VehicleCinematicManager.instance.EnableVehicles();
		EngineLoop.Step();
		held = Z;
		EngineLoop.Run(1f);
		Assert.Equal(held, Z);
		Assert.True(In(car.myAnimator, "waitIdle") && Driver.speed == 1f);

		// Leaving during the cinematic lets it drive when the cinematic ends.
		VehicleCinematicManager.instance.DisableVehicles();
		car.SendMessage("OnTriggerExit", player);
		EngineLoop.Run(0.5f);
		Assert.Equal(held, Z);
		VehicleCinematicManager.instance.EnableVehicles();
		Assert.True(EngineLoop.RunUntil(() => Z > held + 0.5f, 1f));
	}

	[Fact]
	public void DustFollowsTheGroundMarkers() {
		Build(TypeOfDrivingAnimal.Giraffe);
		VehicleParticleManager dust = car.GetComponent<VehicleParticleManager>();
		VehicleParticleColType mud = Make<VehicleParticleColType>("mud marker"), grass = Make<VehicleParticleColType>("grass marker");
		mud.groundType = VehicleParticleColType.GroundType.Mud;
		foreach (VehicleParticleColType marker in new[] { mud, grass }) {
			marker.gameObject.AddComponent<MeshRenderer>();
			marker.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		}
		EngineLoop.Step();
		// On the first step the marker renderers are hidden. Grass dust is on by default.
		Assert.False(mud.GetComponent<Renderer>().enabled);
		Assert.True(dust.grassParticles[0].enableEmission && !dust.mudParticles[0].enableEmission);

		// A mud marker switches the dust to mud. A collider without a marker changes nothing, and
		// a grass marker switches back.
		car.SendMessage("OnTriggerEnter", mud.GetComponent<Collider>());
		Assert.True(!dust.grassParticles[0].enableEmission && dust.mudParticles[0].enableEmission);
		car.SendMessage("OnTriggerEnter", Make<BoxCollider>("rock"));
		Assert.True(dust.mudParticles[0].enableEmission);
		car.SendMessage("OnTriggerEnter", grass.GetComponent<Collider>());
		Assert.True(dust.grassParticles[0].enableEmission && !dust.mudParticles[0].enableEmission);
	}
}
