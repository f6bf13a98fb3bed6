/*
 * Checks small units one at a time in the stepped loop: a timed ballistic throw that can pause and
 * resume, and Penner-style easing curves called as (t, b, c, d). It also checks a manager that
 * tests a few objects' distance each frame, and walk points drawn without repeats within a round.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BallThrowerTests : EngineTest {
	BallThrower Throw(Vector3 from, Vector3 target, List<float> finished) {
		BallThrower thrower = Make<BallThrower>("ball");
		thrower.transform.position = from;
		// The throw lasts one second, and the finish time is asserted to within 0.05 s of that.
		thrower.time = 1f;
		thrower.OnThrowingFinished += () => finished.Add(Time.time);
		EngineLoop.Step();
		thrower.StartThrow(target, new Vector3(0, -9.8f, 0));
		return thrower;
	}

	[Fact]
	public void TheThrowLandsOnTheTargetAfterItsTime() {
		List<float> finished = new List<float>();
		BallThrower thrower = Throw(new Vector3(0, 2, 0), new Vector3(3, 0, 4), finished);
		float start = Time.time;
		float highest = 2f;
		// From y 2 to y 0 in 1 s under 9.8, the arc starts upwards at 2.9 and peaks near 2 +
		// 2.9²/19.6 ≈ 2.43, above the 2.3 checked.
		Assert.True(EngineLoop.RunUntil(() => { highest = Mathf.Max(highest, thrower.transform.position.y); return finished.Count > 0; }, 3f));
		Assert.InRange(finished[0] - start, 0.95f, 1.05f);
		Assert.True(highest > 2.3f);
		Near(new Vector3(3, 0, 4), thrower.transform.position, 0.2f);
		Assert.False(thrower.IsRunning());
	}

	[Fact]
	public void APausedThrowHoldsAndResumes() {
		List<float> finished = new List<float>();
		BallThrower thrower = Throw(Vector3.zero, new Vector3(4, 0, 0), finished);
		EngineLoop.Run(0.5f);
		thrower.Pause();
		Vector3 held = thrower.transform.position;
		EngineLoop.Run(1f);
		Assert.Equal(held, thrower.transform.position);
		Assert.Empty(finished);
		thrower.Resume();
		Assert.True(EngineLoop.RunUntil(() => finished.Count > 0, 1f));
		Near(new Vector3(4, 0, 0), thrower.transform.position, 0.2f);
		// Resuming after the throw has finished does not restart it.
		thrower.Resume();
		Assert.False(thrower.IsRunning());
	}
}

public class EasingTests {
	[Fact]
	public void CurvesStartAtBAndEndAtBPlusC() {
		foreach (System.Func<double, double, double, double, double> ease in new System.Func<double, double, double, double, double>[] {
				EaseQuart.EaseIn, EaseQuart.EaseOut, EaseQuart.EaseInOut, EaseQuint.EaseIn, EaseQuint.EaseOut, EaseQuint.EaseInOut,
				EaseStrong.EaseIn, EaseStrong.EaseOut, EaseStrong.EaseInOut }) {
			// At t 0 each curve gives b, here 2. At t equal to d it gives b + c, here 10.
			Assert.Equal(2.0, ease(0, 2, 8, 4), 9);
			Assert.Equal(10.0, ease(4, 2, 8, 4), 9);
		}
	}

	[Fact]
	public void MidpointsFollowPennersPowers() {
		// Halfway, the quart in-curve gives c × (1/2)^4 = 16/16. The out-curve gives the rest,
		// 15/16 of c.
		Assert.Equal(2 + 16.0 / 16, EaseQuart.EaseIn(2, 2, 16, 4), 9);
		Assert.Equal(2 + 16.0 * 15 / 16, EaseQuart.EaseOut(2, 2, 16, 4), 9);
		Assert.Equal(2 + 16.0 / 2, EaseQuart.EaseInOut(2, 2, 16, 4), 9);
		Assert.Equal(2 + 32.0 / 32, EaseQuint.EaseIn(2, 2, 32, 4), 9);
		Assert.Equal(2 + 32.0 * 31 / 32, EaseQuint.EaseOut(2, 2, 32, 4), 9);
		Assert.Equal(2 + 32.0 / 32, EaseStrong.EaseIn(2, 2, 32, 4), 9);
		// At t 3 of 4, the second half of quart in-out uses u = 3/2 - 2 = -0.5: 2 - 4 × (0.0625 -
		// 2) = 9.75. Quint gives 2 + 4 × (2 - 0.03125) = 9.875.
		Assert.Equal(9.75, EaseQuart.EaseInOut(3, 2, 8, 4), 9);
		Assert.Equal(9.875, EaseQuint.EaseInOut(3, 2, 8, 4), 9);
	}
}

public class ActivableObjectTests : EngineTest {
	ActivableObjectManager manager;

	ActivableObject Scenery(float x) {
		ActivableObject scenery = Make<ActivableObject>("scenery " + x);
		scenery.transform.position = new Vector3(x, 0, 0);
		scenery.activatingDistance = 10f;
		return scenery;
	}

	ActivableObject[] Scene() {
		manager = Make<ActivableObjectManager>("manager");
		manager.referenceObject = new GameObject("panda").transform;
		// Each frame checks only two objects.
		manager.activatedByFrame = 2;
		// At distance 10, the objects at 5 and -9 are in range of the origin, and those at 20 and
		// -50 are not.
		return new[] { Scenery(5), Scenery(-9), Scenery(20), Scenery(-50) };
	}

	[Fact]
	public void ObjectsInRangeAreActivatedAndOthersNot() {
		ActivableObject[] scenery = Scene();
		EngineLoop.Run(0.2f);
		Assert.Equal(new[] { true, true, false, false }, scenery.Select(s => s.activated));
		// With the panda at x 20, only the third object, at distance 0, is in range. The first is
		// now 15 away.
		manager.referenceObject.position = new Vector3(20, 0, 0);
		EngineLoop.Run(0.2f);
		Assert.Equal(new[] { false, false, true, false }, scenery.Select(s => s.activated));
	}

	[Fact]
	public void AFewObjectsAreCheckedEachFrame() {
		ActivableObject[] scenery = Scene();
		// The third object, moved into range, is found activated only on the third step.
		scenery[2].transform.position = new Vector3(1, 0, 0);
		EngineLoop.Step();
		EngineLoop.Step();
		Assert.Equal(new[] { true, true, false, false }, scenery.Select(s => s.activated));
		EngineLoop.Step();
		Assert.True(scenery[2].activated);
	}

	[Fact]
	public void EveryObjectIsSwitchedAtOnceAndTheManagerStopsAndRestarts() {
		ActivableObject[] scenery = Scene();
		EngineLoop.Run(0.2f);
		// Deactivating all keeps everything off across passes. Activating all turns every object
		// on at once, and the next passes bring back the range rule.
		ActivableObjectManager.DeactivateEveryObjects();
		EngineLoop.Run(0.2f);
		Assert.All(scenery, s => Assert.False(s.activated));
		ActivableObjectManager.ActivateEveryObjects();
		Assert.All(scenery, s => Assert.True(s.activated));
		EngineLoop.Run(0.2f);
		Assert.Equal(new[] { true, true, false, false }, scenery.Select(s => s.activated));
	}

	[Fact]
	public void ASecondManagerRemovesItselfAndADestroyedObjectIsUnregistered() {
		ActivableObject[] scenery = Scene();
		// The second manager destroys itself, and the static instance stays the first.
		ActivableObjectManager second = Make<ActivableObjectManager>("second");
		EngineLoop.Run(0.2f);
		Assert.True(second == null);
		Assert.Same(manager, ActivableObjectManager.activableObjectManager);
		ActivableObjectManager.DeactivateEveryObjects();
		// A destroyed object stays off when all objects are activated again.
		Object.Destroy(scenery[0].gameObject);
		EngineLoop.Step();
		ActivableObjectManager.ActivateEveryObjects();
		Assert.False(scenery[0].activated);
		Assert.True(scenery[2].activated);
		// One destroyed before a pass takes it in is never checked.
		ActivableObjectManager.DeactivateEveryObjects();
		ActivableObject late = Scenery(0);
		EngineLoop.Step();
		Object.Destroy(late.gameObject);
		EngineLoop.Step();
		ActivableObjectManager.ActivateEveryObjects();
		EngineLoop.Run(0.2f);
		Assert.False(late.activated);
	}

	[Fact]
	public void AnObjectDestroyedWhileAPassWaitsLeavesThePassesGoing() {
		ActivableObject[] scenery = Scene();
		EngineLoop.Step();
		EngineLoop.Step();
		// Destroying an object while a pass waits still lets later passes reach the last object.
		Object.Destroy(scenery[1].gameObject);
		EngineLoop.Step();
		scenery[3].transform.position = Vector3.zero;
		EngineLoop.Run(0.2f);
		Assert.True(scenery[3].activated);
	}
}

public class BirdWalkPointsTests : EngineTest {
	[Fact]
	public void EachPointIsDrawnOncePerRound() {
		BirdWalkPointsManager points = Make<BirdWalkPointsManager>("walk points");
		Transform[] all = Enumerable.Range(0, 4).Select(i => Make<BirdWalkPoint>("point " + i, points.transform).transform).ToArray();
		EngineLoop.Step();
		for (int round = 0; round < 3; round++) {
			// Each round of four draws returns every point exactly once.
			Transform[] drawn = Enumerable.Range(0, all.Length).Select(i => points.GetRandomWalkPoint()).ToArray();
			Assert.Equal(all.OrderBy(t => t.name), drawn.OrderBy(t => t.name));
		}
	}
}
