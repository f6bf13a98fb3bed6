/*
 * Tests map behavior: the camera following the panda, frozen or dragged freely, ground touches
 * found by ray casts, trees and bushes shaken by collisions, and scenery that animates only while
 * active. MapTest gives subclasses reflection access to private fields and a helper for positioned
 * children. Collisions and triggers are delivered with SendMessage, so handlers run without
 * physics; timed results are read after EngineLoop.Run or RunUntil with explicit durations.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class MapTest : EngineTest {
	/// <summary>
	/// Assigns the value as given, with no enum parsing.
	/// </summary>
	protected static void Set(object target, string field, object value) {
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>
	/// The position is set after parenting, so it is in world space.
	/// </summary>
	protected static T Child<T>(string name, Component parent, Vector3 position) where T : Component {
		T c = Make<T>(name, parent.transform);
		c.transform.position = position;
		return c;
	}
}

public class MapCameraTests : MapTest {
	Camera cam;
	PandaFollower follower;
	ZenleTixPostman panda;
	CameraModeSwitcher switcher;
	GroundDirectionControl control;

	/// <summary>
	/// Layer 8 is named GroundType and selected by both the input mask and the control's bitmask;
	/// the rock at x=-20 is on it without a Ground component, and the follower's camera point is 10
	/// up, looking straight down.
	/// </summary>
	void Map() {
		EngineLoop.DefineLayer(8, "GroundType");
		Make<BoxCollider>("ground").size = new Vector3(100, 0.1f, 100);
		GameObject.Find("ground").AddComponent<Ground>();
		Make<InputDetectorInitializer>("input").inputDetectorMask = 1 << 8;
		panda = Make<ZenleTixPostman>("panda");
		follower = Make<PandaFollower>("follower");
		follower.cameraPosition = Child<Transform>("camera point", follower, new Vector3(0, 10, 0));
		follower.cameraPosition.rotation = Quaternion.Euler(90, 0, 0);
		cam = Make<Camera>("camera");
		cam.gameObject.tag = "MainCamera";
		cam.gameObject.AddComponent<SmartCamera>();
		Set(cam.gameObject.AddComponent<CameraInMap>(), "objectFollowingPanda", follower);
		Make<FreeNavigator>("navigator");
		control = Make<GroundDirectionControl>("control");
		control.bitmask = 1 << 8;
		BoxCollider rock = Make<BoxCollider>("rock");
		rock.gameObject.layer = 8;
		rock.transform.position = new Vector3(-20, 0, 0);
		switcher = Make<CameraModeSwitcher>("switcher");
		EngineLoop.Step();
	}

	/// <summary>
	/// Presses at screen centre (640,360), moves by the offset while held, then releases, one step
	/// each.
	/// </summary>
	void Drag(Vector3 by) {
		Vector3 from = new Vector3(640, 360, 0);
		EngineLoop.SetMouse(from, true);
		EngineLoop.Step();
		EngineLoop.SetMouse(from + by, true);
		EngineLoop.Step();
		EngineLoop.SetMouse(from + by, false);
		EngineLoop.Step();
	}

	[Fact]
	public void TheCameraFollowsFreezesAndIsDraggedOverTheGround() {
		Map();
		switcher.SwitchToFollowPandaMode();
		panda.transform.position = new Vector3(5, 0, 5);
		EngineLoop.Step();
		// In follow mode the camera is parented to the follower, at the camera point 10 above the
		// panda.
		Assert.Equal(follower.transform, cam.transform.parent);
		Near(new Vector3(5, 10, 5), cam.transform.position);

		// Freezing unparents the camera and keeps it in place while the panda moves.
		switcher.FreezeCamera();
		panda.transform.position = new Vector3(30, 0, 0);
		EngineLoop.Step();
		Assert.Null(cam.transform.parent);
		Near(new Vector3(5, 10, 5), cam.transform.position);

		switcher.SwitchToFreeNavigationMode();
		Assert.Equal(CameraModeSwitcher.CameraMode.Free, switcher.cameraMode);
		// A drag of (60,30) pixels moves the camera by (2,0,1) over the ground and is not reported
		// as a ground touch; a later release elsewhere moves nothing.
		Drag(new Vector3(60, 30, 0));
		Near(new Vector3(7, 10, 6), cam.transform.position);
		Assert.False(control.isGroundTouched);
		EngineLoop.SetMouse(new Vector3(0, 0, 0), false);
		EngineLoop.Step();
		Near(new Vector3(7, 10, 6), cam.transform.position);
	}

	[Fact]
	public void CameraInMapAttachesAndDetaches() {
		Map();
		CameraInMap inMap = cam.GetComponent<CameraInMap>();
		// Attaching sets field of view 20, moves the camera to the follower's point and enables
		// SmartCamera; detaching unparents and disables it, so the camera stays put.
		inMap.AttachToPanda();
		Assert.Equal(20f, cam.fieldOfView);
		Near(new Vector3(0, 10, 0), cam.transform.position);
		Assert.True(cam.GetComponent<SmartCamera>().enabled);
		inMap.DetachFromPanda();
		panda.transform.position = new Vector3(4, 0, 0);
		EngineLoop.Step();
		Assert.Null(cam.transform.parent);
		Assert.False(cam.GetComponent<SmartCamera>().enabled);
		Near(new Vector3(0, 10, 0), cam.transform.position);
	}

	[Fact]
	public void GroundTouchFollowsTheRayHitOnGroundAndIsIgnoredWhileDeactivated() {
		Map();
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		// From 10 up looking down, a centre press hits the top of the 0.1-thick ground at y=0.05.
		EngineLoop.SetMouse(new Vector3(640, 360, 0), true);
		EngineLoop.Step();
		Assert.True(control.isGroundTouched);
		Near(new Vector3(0, 0.05f, 0), control.positionTouched);
		// Over the rock the touch keeps its last ground position; over ground at x=3 it updates.
		cam.transform.position = new Vector3(-20, 10, 0);
		EngineLoop.Step();
		Near(new Vector3(0, 0.05f, 0), control.positionTouched);
		cam.transform.position = new Vector3(3, 10, 0);
		EngineLoop.Step();
		Near(new Vector3(3, 0.05f, 0), control.positionTouched);

		// Deactivating leaves the current touch flag set; a fresh press afterwards is not
		// detected.
		control.ToggleActivate(false);
		Assert.True(control.isGroundTouched);
		EngineLoop.SetMouse(new Vector3(640, 360, 0), false);
		EngineLoop.Step();
		EngineLoop.SetMouse(new Vector3(640, 360, 0), true);
		EngineLoop.Step();
		Assert.False(control.isGroundTouched);
	}
}

public class TreeShakingTests : MapTest {
	TreeInteraction tree;
	ParticleSystem leaves;
	BoxCollider pandaBody;

	/// <summary>
	/// A Player-tagged collider with a head at (2,1.5,3), a fruit manager, a kinematic apple
	/// prefab, and a tree with a drop point 5 up and leaves that do not play on their own.
	/// </summary>
	void Tree(bool hasFruit) {
		pandaBody = Make<BoxCollider>("panda");
		pandaBody.gameObject.tag = "Player";
		pandaBody.gameObject.AddComponent<ZenleTixPostman>().pandaHeadPoint = Child<Transform>("head", pandaBody, new Vector3(2, 1.5f, 3));
		Make<DroppedFruitsManager>("fruits");
		GameObject apple = new GameObject("apple");
		apple.AddComponent<Rigidbody>().isKinematic = true;
		apple.AddComponent<DroppedFruit>();
		tree = Make<TreeInteraction>("tree");
		tree.hasFruit = hasFruit;
		Set(tree, "dropItemPrefab", EngineLoop.AsPrefab(apple));
		Set(tree, "dropPoint", Child<Transform>("drop", tree, new Vector3(0, 5, 0)));
		leaves = Make<ParticleSystem>("leaves", tree.transform);
		leaves.playOnAwake = false;
		Set(tree, "particles", leaves);
		EngineLoop.Step();
	}

	void Bump(Component by) {
		tree.SendMessage("OnCollisionEnter", new Collision { collider = by.GetComponent<Collider>() });
		EngineLoop.Step();
	}

	[Fact]
	public void TheBumpedTreeDropsAFruitOverThePandasHead() {
		Tree(true);
		Bump(pandaBody);
		Assert.True(leaves.isPlaying);
		// The fruit keeps the prefab's name, turns non-kinematic and starts at the head's x and z
		// and the drop point's height: (2,5,3).
		DroppedFruit fruit = Assert.Single(Object.FindObjectsOfType<DroppedFruit>());
		Assert.Equal("apple", fruit.name);
		Assert.False(fruit.GetComponent<Rigidbody>().isKinematic);
		Near(new Vector3(2, 5, 3), fruit.transform.position);
	}

	[Fact]
	public void WithoutFruitOnlyLeavesFallAndOnlyAnInteractableShakes() {
		Tree(false);
		// A collider without the Player tag shakes nothing.
		Bump(Make<BoxCollider>("stone"));
		Assert.False(leaves.isPlaying);
		Bump(pandaBody);
		Assert.True(leaves.isPlaying);
		Assert.Empty(Object.FindObjectsOfType<DroppedFruit>());
	}

	[Fact]
	public void TheFiftyFirstFruitShrinksAwayTheOldest() {
		Tree(true);
		Bump(pandaBody);
		DroppedFruit oldest = Object.FindObjectOfType<DroppedFruit>();
		// Fifty-one bumps make 51 fruits; the oldest shrinks on the next step and is gone within
		// 0.6 seconds, leaving 50.
		for (int i = 0; i < 50; i++)
			Bump(pandaBody);
		EngineLoop.Step();
		Assert.True(oldest.transform.localScale.x < 1f);
		EngineLoop.Run(0.6f);
		Assert.True(oldest == null);
		Assert.Equal(50, Object.FindObjectsOfType<DroppedFruit>().Length);
	}

	[Fact]
	public void AShakenBerryBushPlaysItsParticles() {
		Tree(false);
		BerryBushInteraction bush = Make<BerryBushInteraction>("bush");
		bush.gameObject.AddComponent<BerryBushActivator>();
		ParticleSystem berries = Make<ParticleSystem>("berries", bush.transform);
		berries.playOnAwake = false;
		EngineLoop.Step();
		// The bush is disabled after the first step, yet a collision from the player still plays
		// its berries.
		Assert.False(bush.enabled);
		bush.SendMessage("OnCollisionEnter", new Collision { collider = pandaBody });
		Assert.True(berries.isPlaying);
	}
}

public class SceneryTests : MapTest {
	/// <summary>
	/// Adds looping one-second clips under the given names, without autoplay, with the first as
	/// default clip.
	/// </summary>
	static Animation Clips(Component on, params string[] names) {
		Animation animation = on.gameObject.AddComponent<Animation>();
		animation.playAutomatically = false;
		foreach (string name in names)
			animation.AddClip(new AnimationClip { name = name, length = 1, wrapMode = WrapMode.Loop }, name);
		animation.clip = animation.GetClip(names[0]);
		return animation;
	}

	[Fact]
	public void AFlagIdlesThenWavesUntilDeactivated() {
		Flag flag = Make<Flag>("flag");
		Animation animation = Clips(flag, "idle", "flag_waving");
		EngineLoop.Step();
		// The flag idles for at least 3.9 seconds and waves by 7.1; after deactivation nothing
		// plays within 10 seconds.
		flag.ActivateObject();
		Assert.True(animation.IsPlaying("idle"));
		EngineLoop.Run(3.9f);
		Assert.True(animation.IsPlaying("idle"));
		Assert.True(EngineLoop.RunUntil(() => animation.IsPlaying("flag_waving"), 3.2f));
		flag.DeactivateObject();
		EngineLoop.Run(10);
		Assert.False(animation.isPlaying);
	}

	[Fact]
	public void AWindmillTurnsAndSoundsOnlyWhileActive() {
		Transform windmill = Make<Transform>("windmill");
		AudioSource sound = Make<AudioSource>("sound", windmill);
		sound.clip = AudioClip.Create("creak", 44100, 1, 44100, false);
		sound.loop = true;
		sound.playOnAwake = false;
		WindmillFanRotator fan = Make<WindmillFanRotator>("fan", windmill);
		// One second at speed 45 turns the fan by -45 degrees, read back as a yaw of 315; before
		// activation and after deactivation it neither turns nor sounds.
		fan.speed = 45;
		EngineLoop.Run(1);
		Assert.Equal(Quaternion.identity, fan.transform.rotation);
		fan.ActivateObject();
		EngineLoop.Run(1);
		Near(new Vector3(0, 315, 0), fan.transform.eulerAngles, 0.5f);
		Assert.True(sound.isPlaying);
		fan.DeactivateObject();
		EngineLoop.Run(1);
		Near(new Vector3(0, 315, 0), fan.transform.eulerAngles, 0.5f);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void AReedSwaysWhenTheWindPasses() {
		Wind wind = Make<Wind>("wind");
		wind.speed = 5;
		wind.start = Child<Transform>("start", wind, Vector3.zero);
		// Wind runs from x=0 to x=10 at speed 5, so it reaches the reed at x=6 after 1.2 seconds;
		// the reed starts between 0.9 and 1.2 seconds, with Wind.xPosition then between 5 and 7.
		wind.stop = Child<Transform>("stop", wind, new Vector3(10, 0, 0));
		reedWindanimation reed = Make<reedWindanimation>("reed");
		reed.transform.position = new Vector3(6, 0, 0);
		Animation animation = Clips(reed, "Take 001");
		EngineLoop.Step();
		reed.ActivateObject();
		EngineLoop.Run(0.9f);
		Assert.False(animation.isPlaying);
		Assert.True(EngineLoop.RunUntil(() => animation.IsPlaying("Take 001"), 0.3f));
		Assert.InRange(Wind.xPosition, 5, 7);
	}

	[Fact]
	public void TheTowerBellRingsAfterEnoughApproachesWithin40DegreesAndNotWhileRinging() {
		TowerBellManager bell = Make<TowerBellManager>("bell");
		// Two approaches are needed: one alone doesn't swing the bell, two do; the swing stays
		// within about 40 degrees and settles within 1.3 seconds, and the two activations during
		// the ring don't count, so one later activation doesn't swing it.
		bell.numberOfBellRingsEachTime = 1;
		bell.lenghtOfTheBellSound = 1;
		bell.pandaTresspassRequiredToRing = 2;
		EngineLoop.Step();
		System.Func<bool> swinging = () => bell.transform.localEulerAngles.x > 1 && bell.transform.localEulerAngles.x < 359;
		bell.ActivateObject();
		EngineLoop.Run(0.3f);
		Assert.False(swinging());
		bell.ActivateObject();
		EngineLoop.Run(0.3f);
		Assert.True(swinging());
		bell.ActivateObject();
		bell.ActivateObject();
		Assert.False(EngineLoop.RunUntil(() => Quaternion.Angle(bell.transform.localRotation, Quaternion.identity) > 40.5f, 1.3f));
		Assert.False(swinging());
		bell.ActivateObject();
		EngineLoop.Run(0.3f);
		Assert.False(swinging());
	}

	[Fact]
	public void FallingLeavesSwitchOnThePlayersTrigger() {
		ParticleSystem leaves = Make<ParticleSystem>("leaves");
		SkyFallingLeavesTrigger on = Make<SkyFallingLeavesTrigger>("on"), off = Make<SkyFallingLeavesTrigger>("off");
		// Both triggers share one particle system; only the Player-tagged collider switches
		// emission, on through the default trigger type and off through TurnOff.
		on.particleSystem = off.particleSystem = leaves;
		off.triggerType = SkyFallingLeavesTrigger.TriggerType.TurnOff;
		BoxCollider player = Make<BoxCollider>("panda"), other = Make<BoxCollider>("cow");
		player.gameObject.tag = "Player";
		EngineLoop.Step();
		Assert.False(leaves.enableEmission);
		on.SendMessage("OnTriggerEnter", other);
		Assert.False(leaves.enableEmission);
		on.SendMessage("OnTriggerEnter", player);
		Assert.True(leaves.enableEmission);
		off.SendMessage("OnTriggerEnter", player);
		Assert.False(leaves.enableEmission);
	}

	[Fact]
	public void ShaderControllersWrapTheirValuesAndRestoreThem() {
		// Four materials start at 0.7, the second also with a second delta of 0.2 and the fourth
		// set to 0.3; after EngineLoop.Run(150, 0.5f) every delta reads 0.5, and once the
		// controllers are destroyed all four read 0.7 and the second delta 0.2.
		Material[] mats = Enumerable.Range(0, 4).Select(i => new Material((Shader)null)).ToArray();
		foreach (Material mat in mats)
			mat.SetFloat("_DistortionDelta", 0.7f);
		mats[1].SetFloat("_DistortionDelta2", 0.2f);
		mats[3].SetFloat("_DistortionDelta", 0.3f);
		MeshRenderer puddle = Make<MeshRenderer>("puddle"), riddle = Make<MeshRenderer>("riddle"), river = Make<MeshRenderer>("river");
		puddle.sharedMaterial = mats[0];
		riddle.sharedMaterial = mats[1];
		river.sharedMaterials = new[] { mats[2], mats[3] };
		puddle.gameObject.AddComponent<PuddleShaderController>();
		riddle.gameObject.AddComponent<RiddleShaderController>();
		river.gameObject.AddComponent<RiverShaderController>().distortionSpeed = 0.25f;
		EngineLoop.Run(150, 0.5f);
		foreach (Material mat in mats)
			Assert.Equal(0.5f, mat.GetFloat("_DistortionDelta"), 3);
		Assert.Equal(0.5f, mats[1].GetFloat("_DistortionDelta2"), 3);
		Object.Destroy(puddle.gameObject);
		Object.Destroy(riddle.gameObject);
		Object.Destroy(river.gameObject);
		EngineLoop.Step();
		foreach (Material mat in mats)
			Assert.Equal(0.7f, mat.GetFloat("_DistortionDelta"), 3);
		Assert.Equal(0.2f, mats[1].GetFloat("_DistortionDelta2"), 3);
	}

	[Fact]
	public void MapStartPointsHandTheirPointsToMapManager() {
		MapStartPoints points = Make<MapStartPoints>("points");
		points.backPostofficePoint = Make<Transform>("back");
		points.fromPostofficePoint = Make<Transform>("from");
		points.resetPoint = Make<Transform>("reset");
		// One step lets MapStartPoints hand its three points to MapManager's static fields.
		EngineLoop.Step();
		Assert.Same(points.backPostofficePoint, MapManager.backPostofficePoint);
		Assert.Same(points.fromPostofficePoint, MapManager.fromPostofficePoint);
		Assert.Same(points.resetPoint, MapManager.resetPoint);
	}
}
