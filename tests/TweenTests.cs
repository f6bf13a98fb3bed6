/*
 * Checks tween-driven game behaviours by building the objects they need and stepping a simulated
 * engine loop through set spans of time. It then compares positions, rotations, scales, logs and
 * callbacks with expected values. Set fills private fields through reflection, and Path builds a
 * path from one Transform per point. The pig tests share the pig, animator and model fields;
 * WalkingPig assigns them, and the walk it starts has already run a quarter second when it
 * returns.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TweenTests : EngineTest {
	/// <summary>
	/// Finds a non-public instance field by exact name. A wrong name makes GetField return null, so
	/// SetValue throws.
	/// </summary>
	static void Set(object o, string field, object value) {
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	static LeanTweenPath Path(params Vector3[] points) {
		LeanTweenPath path = Make<LeanTweenPath>("path");
		// Each point gets its own Transform, kept in the order given.
		path.pts = points.Select(p => { Transform t = Make<Transform>("pt"); t.position = p; return t; }).ToArray();
		return path;
	}

	[Fact]
	public void TheTestWalkerGoesFromTenToNinetyPercentOfItsPathThenLogs() {
		testleantweenpath walker = Make<testleantweenpath>("walker");
		walker.leenTweenPath = Path(Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 10, 0));
		EngineLoop.Step();
		EngineLoop.Step();
		// The path is 20 units long (10 along x, then 10 along y), so 10% is 2 units, (2,0,0);
		// half is (10,0,0); 90% is 18 units, (10,8,0).
		Near(new Vector3(2, 0, 0), walker.transform.position, 0.3f);
		EngineLoop.Run(0.5f);
		Near(new Vector3(10, 0, 0), walker.transform.position, 0.3f);
		Assert.DoesNotContain("Log: Path over", logs);
		EngineLoop.Run(0.55f);
		Near(new Vector3(10, 8, 0), walker.transform.position);
		// The log must appear exactly once, not once per frame after the end.
		Assert.Equal(1, logs.Count(l => l == "Log: Path over"));
	}

	[Fact]
	public void ADroppedFruitShrinksToNothingInHalfASecondThenGoes() {
		DroppedFruit fruit = Make<DroppedFruit>("fruit");
		EngineLoop.Step();
		fruit.DestroyFruit();
		EngineLoop.Run(0.25f);
		// Halfway through the half-second shrink, the scale is 0.5 on each axis.
		Near(Vector3.one * 0.5f, fruit.transform.localScale, 0.05f);
		Assert.True(fruit);
		EngineLoop.Run(0.3f);
		// A destroyed UnityEngine.Object converts to false.
		Assert.False(fruit);
	}

	[Fact]
	public void TheDoorOvershootsOpenAndItsOnCompleteReachesThePenNotTheDoor() {
		DuckDoor pen = Make<DuckDoor>("pen");
		pen.door = new GameObject("door");
		pen.doorOpenRotation = Make<Transform>("open");
		pen.doorOpenRotation.eulerAngles = new Vector3(0, 90, 0);
		int opened = 0;
		pen.OnDoorOpen += () => opened++;
		EngineLoop.Step();
		pen.OpenDoor();
		float widest = 0;
		// Records the widest y angle on every frame until the callback fires, so the overshoot
		// past 90 can be checked. RunUntil gives up after 1 second.
		Assert.True(EngineLoop.RunUntil(() => { widest = Mathf.Max(widest, pen.door.transform.eulerAngles.y); return opened > 0; }, 1f));
		Assert.InRange(Time.time, 0.6f, 0.65f);
		Assert.InRange(widest, 95f, 105f);
		Near(new Vector3(0, 90, 0), pen.door.transform.eulerAngles);
		Assert.DoesNotContain(logs, l => l.StartsWith("Error"));
	}

	[Fact]
	public void TheStampPulsesOutAndBackForEachRepeat() {
		IntroLogo intro = Make<IntroLogo>("logo");
		intro.enabled = false;
		tk2dSprite stamp = Make<tk2dSprite>("stamp");
		stamp.gameObject.AddComponent<MeshRenderer>();
		Set(intro, "stamp", stamp);
		intro.Invoke("ShowStamp", 0f);
		int pulses = 0;
		bool high = false;
		// Counts only rising crossings of 1.15 in x scale. The condition returns false, so all 0.6
		// seconds run.
		EngineLoop.RunUntil(() => { bool now = stamp.transform.localScale.x > 1.15f; pulses += now && !high ? 1 : 0; high = now; return false; }, 0.6f);
		Assert.Equal(2, pulses);
		Near(Vector3.one, stamp.transform.localScale);
		Assert.False(LeanTween.isTweening(stamp.gameObject));
	}

	Pig pig;
	Animator animator;
	GameObject model;

	PigStateWalkBack WalkingPig() {
		pig = Make<Pig>("pig");
		animator = Make<Animator>("body");
		Set(pig, "pigAnimator", animator);
		Set(pig, "gameBoyAnimator", Make<Animator>("gameBoy"));
		model = new GameObject("model");
		model.transform.SetParent(pig.transform, false);
		Set(pig, "model", model);
		PigStateWalkBack walk = pig.gameObject.AddComponent<PigStateWalkBack>();
		Transform sit = Make<Transform>("sit");
		sit.eulerAngles = new Vector3(0, 300, 0);
		Set(walk, "sitPosition", sit);
		// The path is 8 units long, walked over backTime of 1 second: 4 along z, then 4 along x.
		Set(walk, "backPath", Path(Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4)));
		Set(walk, "backTime", 1f);
		EngineLoop.Step();
		walk.StartCoroutine(walk.EnterState());
		// After 0.25 seconds the pig is 2 units along the first leg, facing +z.
		EngineLoop.Run(0.25f);
		return walk;
	}

	[Fact]
	public void ThePigWalksBackFacingItsWayHoldsWhilePausedThenSitsAndTurnsItsHead() {
		PigStateWalkBack walk = WalkingPig();
		Near(Vector3.forward, pig.transform.forward);
		walk.PauseAnimations();
		Vector3 held = pig.transform.position;
		EngineLoop.Run(0.5f);
		Assert.Equal(held, pig.transform.position);
		walk.PlayAnimations();
		// Active time is now 0.75 seconds, about 6 units, which places the pig on the second leg
		// facing +x.
		EngineLoop.Run(0.5f);
		Near(Vector3.right, pig.transform.forward);
		Assert.True(pig.transform.position.x > 0.5f && pig.transform.position.z == 4f);
		EngineLoop.Run(0.53f);
		Assert.InRange(pig.transform.eulerAngles.y, 0f, 30f);
		EngineLoop.Run(0.37f);
		// The walk ends at the last point and takes the sit Transform's 300-degree yaw.
		Near(new Vector3(4, 0, 4), pig.transform.position);
		Near(new Vector3(0, 300, 0), pig.transform.eulerAngles);
		Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("ToSit"));

		Transform side = Make<Transform>("side");
		side.position = new Vector3(4, 0, 9);
		// The target lies straight ahead in +z, so the model turns from 300 degrees toward 360.
		pig.RotateTo(side);
		EngineLoop.Run(0.25f);
		Assert.InRange(model.transform.eulerAngles.y, 310f, 350f);
		EngineLoop.Run(0.3f);
		Near(Vector3.forward, model.transform.forward);
		pig.RotateBack();
		EngineLoop.Run(0.55f);
		Assert.True(model.transform.localRotation == Quaternion.identity);
	}

	[Fact]
	public void AnInterruptedWalkStopsWhereItIsAndNeverSits() {
		PigStateWalkBack walk = WalkingPig();
		walk.InterruptState();
		Vector3 stopped = pig.transform.position;
		EngineLoop.Run(1.5f);
		// Once interrupted, the pig does not move during 1.5 seconds, more than the remaining walk
		// time.
		Assert.Equal(stopped, pig.transform.position);
		Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("ToSit"));
	}

	[Fact]
	public void TheVehicleEntersItsNewStateOnceTheOldOneHasExited() {
		Vehicle vehicle = Make<Vehicle>("car");
		vehicle.enabled = false;
		EngineLoop.Step();
		vehicle.GetComponent<VehicleFSM>().ChangeState(VehicleState.stationed);
		// The exit's task begins on the next frame; the new state enters when it has finished.
		Assert.Null(vehicle.OnObstacleOutOfRange);
		EngineLoop.Step();
		Assert.NotNull(vehicle.OnObstacleOutOfRange);
		vehicle.GetComponent<VehicleFSM>().ChangeState(VehicleState.inactive);
		Assert.Null(vehicle.OnObstacleOutOfRange);
	}
}
