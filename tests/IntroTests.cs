using System;
using UnityEngine;
using Xunit;

public class IntroTests : EngineTest {
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Public).SetValue(target, value);
	}

	static float Signed(float angle) {
		return angle > 180 ? angle - 360 : angle;
	}

	[Fact]
	public void TheFirstInitializerSetsTheMaskAndASecondRemovesItself() {
		InputDetectorInitializer first = Make<InputDetectorInitializer>("detector");
		first.inputDetectorMask = new LayerMask { value = 1 << 8 };
		InputDetectorInitializer second = Make<InputDetectorInitializer>("next scene's detector");
		second.inputDetectorMask = new LayerMask { value = 1 << 9 };
		EngineLoop.Step();
		Assert.Equal(1 << 8, UnityInputDetectorBehaviour.mask);
		Assert.True(second == null);
		Assert.False(second.gameObject == null);
		Assert.False(first == null);
	}

	[Fact]
	public void TheClockShowsTheTimeAndRefreshesEachMinute() {
		IntroClock clock = Make<IntroClock>("clock");
		Transform hour = Make<Transform>("hour", clock.transform), minute = Make<Transform>("minute", clock.transform);
		Set(clock, "hourHand", hour);
		Set(clock, "minuteHand", minute);
		for (int pass = 0; pass < 2; pass++) {
			DateTime before = DateTime.Now;
			EngineLoop.Run(pass == 0 ? 1f / 60 : 60f);
			DateTime now = DateTime.Now.Minute == before.Minute ? before : DateTime.Now;
			float minutes = now.Hour % 12 * 60 + now.Minute;
			Assert.Equal(Signed((360 - minutes / 720 * 360) % 360), Signed(hour.localEulerAngles.z), 1);
			Assert.Equal(Signed((360 - now.Minute * 6) % 360), Signed(minute.localEulerAngles.z), 1);
			hour.localEulerAngles = minute.localEulerAngles = new Vector3(0, 0, 90);
		}
	}

	[Fact]
	public void CloudsWrapBetweenTheirEdgesBothWays() {
		IntroCloud clockwise = Make<IntroCloud>("cloud"), other = Make<IntroCloud>("other cloud");
		Set(clockwise, "clockwise", true);
		Set(clockwise, "angleSpeed", 10f);
		Set(other, "angleSpeed", 10f);
		EngineLoop.Run(2f);
		Assert.Equal(-20, Signed(clockwise.transform.localEulerAngles.z), 0);
		Assert.Equal(20, Signed(other.transform.localEulerAngles.z), 0);
		EngineLoop.Run(2f);
		Assert.InRange(Signed(clockwise.transform.localEulerAngles.z), 14, 16);
		Assert.InRange(Signed(other.transform.localEulerAngles.z), -16, -14);
	}
}
