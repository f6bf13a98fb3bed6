/*
 * Builds the intro scene in code and runs it. The panda comes in and throws the letter, and the
 * logo animates until the stamp shows and the start button's collider is on. Escape asks to quit
 * or, with the promo page open, does nothing, while a touch plays the bike ride and loads the post
 * office. StartIntro saves the sound and music settings with CustomCsConnector before loading, so
 * the volumes checked after the load show that the settings are read then. Smaller tests cover the
 * input detector initializer, the clock and the clouds.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class IntroTests : EngineTest {
	IntroStartButton button;
	IntroPanda panda;
	Transform letter;
	Renderer stamp;
	AudioSource bikeRide, music;
	/// <summary>
	/// Set by OnPandaThrowPaper; StartIntro clears it before waiting.
	/// </summary>
	bool thrown;

	// A serialized field, set as the scene sets it.
	static void Set(object target, string field, object value) {
		// Finds a private field only if the object's runtime type itself declares it; a missing
		// field makes GetField return null and SetValue throw.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	static float Signed(float angle) {
		// Maps 0–360 to the range -180 to 180: 352 becomes -8, 190 becomes -170, and 180 stays.
		return angle > 180 ? angle - 360 : angle;
	}

	static AnimationClip Clip(string name, params string[] events) {
		AnimationClip clip = new AnimationClip { name = name, length = 1 };
		for (int i = 0; i < events.Length; i++)
			clip.AddEvent(new AnimationEvent { functionName = events[i], time = 0.5f * (i + 1) });
		return clip;
	}

	Renderer Sprite(string name, Component logo) {
		Renderer renderer = Make<MeshRenderer>(name, logo.transform);
		renderer.sharedMaterial = new Material(Shader.Find("Sprite"));
		return renderer;
	}

	// The intro scene: camera, touch mask, sounds, start button, panda, logo and the Intro with its back button.
	void BuildIntro() {
		Camera camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		// A mask value of 1 selects layer 0 only.
		Make<InputDetectorInitializer>("detector").inputDetectorMask = new LayerMask { value = 1 };
		bikeRide = Make<AudioSource>("BikeRide");
		// 5000 samples at 1000 Hz gives a five-second bike ride clip.
		bikeRide.clip = AudioClip.Create("BikeRide", 5000, 1, 1000, false);
		music = Make<AudioSource>("music");
		Set(music.gameObject.AddComponent<AudioVolumeControl>(), "isMusic", true);
		button = Make<IntroStartButton>("start");
		button.gameObject.AddComponent<BoxCollider>();
		button.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		panda = Make<IntroPanda>("panda");
		Animation clips = panda.gameObject.AddComponent<Animation>();
		clips.AddClip(Clip("ComeIn", "OnSlowDowm", "OnComeInFinish"), "ComeIn");
		clips.AddClip(Clip("GoOut"), "GoOut");
		Set(panda, "pandaAnimator", panda.gameObject.AddComponent<Animator>());
		Set(panda, "bikeAnimator", Make<Animator>("bike", panda.transform));
		panda.OnPandaThrowPaper += () => thrown = true;
		IntroLogo logo = Make<IntroLogo>("logo");
		letter = Sprite("letter", logo).transform;
		stamp = Sprite("stamp", logo);
		Set(logo, "letter", letter.gameObject.AddComponent<tk2dSprite>());
		Set(logo, "stamp", stamp.gameObject.AddComponent<tk2dSprite>());
		Set(logo, "logo", Sprite("writing", logo));
		Set(logo, "writingTime", 1f);
		Set(logo, "logoFlyTime", 1f);
		Set(logo, "logoHidePosition", Make<Transform>("hide", logo.transform));
		Set(logo, "logoShowPosition", Make<Transform>("show", logo.transform));
		Intro intro = Make<Intro>("intro");
		intro.gameObject.AddComponent<BackButtonListener>();
		Set(intro, "startButton", button);
		Set(intro, "panda", panda);
		Set(intro, "logo", logo);
	}

	// Loads the intro with the saved settings and runs it until the start button is on.
	void StartIntro(bool sound, bool music) {
		// The settings are saved before the load; two steps later the sound volume and the music
		// source's volume read 1 or 0 to match them.
		CustomCsConnector connector = new CustomCsConnector();
		connector.SetSoundEnabled(sound);
		connector.SetMusicEnabled(music);
		Application.LoadLevel("intro");
		EngineLoop.Step();
		EngineLoop.Step();
		Assert.Equal(sound ? 1 : 0, AudioVolumeControl.SoundVolume);
		Assert.Equal(music ? 1 : 0, this.music.volume);
		thrown = false;
		Assert.True(EngineLoop.RunUntil(() => thrown, 2));
		// 0.4 s after the throw the letter is still at zero scale and unrotated.
		EngineLoop.Run(0.4f);
		Assert.Equal(Vector3.zero, letter.localScale);
		Assert.Equal(0, letter.localEulerAngles.z, 1);
		Collider collider = button.GetComponent<Collider>();
		// Waiting for either and then requiring both means the stamp and the collider must come on
		// in the same step.
		Assert.True(EngineLoop.RunUntil(() => stamp.enabled || collider.enabled, 10));
		Assert.True(stamp.enabled && collider.enabled);
	}

	void Touch() {
		// Presses at the screen point of the world origin for one step, then releases.
		EngineLoop.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), true);
		EngineLoop.Step();
		EngineLoop.SetMouse(Vector3.zero, false);
	}

	[Fact]
	public void TheIntroRunsToTheStartButtonWhichLoadsThePostOffice() {
		// The intro name builds the full scene and postoffice an empty one, so loading it can be
		// seen by its name.
		EngineLoop.RegisterScene("intro", BuildIntro);
		EngineLoop.RegisterScene("postoffice", () => { });
		try {
			StartIntro(false, true);
			// The letter ends at 352 degrees, that is -8.
			Assert.Equal(352, letter.localEulerAngles.z, 1);
			EngineLoop.PressKey(KeyCode.Escape);
			EngineLoop.Step();
			Assert.True(EngineLoop.quitRequested);
			EngineLoop.quitRequested = false;
			// With the promo page open, a touch and Escape lead neither to a load nor to quit
			// within 1.5 s.
			CsMainScreenOverlay.OpenPromoPage();
			Touch();
			EngineLoop.PressKey(KeyCode.Escape);
			EngineLoop.Run(1.5f);
			Assert.False(CustomLoader.IsLoading() || EngineLoop.quitRequested);

			StartIntro(true, false);
			// The touch starts the bike ride; the load begins between 0.9 and 1.1 s later, and the
			// ride stops.
			Touch();
			EngineLoop.Run(0.9f);
			Assert.False(CustomLoader.IsLoading());
			Assert.True(bikeRide.isPlaying);
			EngineLoop.Run(0.2f);
			Assert.True(CustomLoader.IsLoading());
			Assert.False(bikeRide.isPlaying);
			Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "postoffice", 2));
		} finally {
			// Sound and music are turned back on, both in the saved settings and in the volume
			// control, so later tests start from the same state.
			new CustomCsConnector().SetSoundEnabled(true);
			new CustomCsConnector().SetMusicEnabled(true);
			AudioVolumeControl.SetSoundVolume(1);
			AudioVolumeControl.SetMusicVolume(1);
		}
	}

	[Fact]
	public void TheFirstInitializerSetsTheMaskAndASecondRemovesItself() {
		InputDetectorInitializer first = Make<InputDetectorInitializer>("detector");
		first.inputDetectorMask = new LayerMask { value = 1 << 8 };
		InputDetectorInitializer second = Make<InputDetectorInitializer>("next scene's detector");
		second.inputDetectorMask = new LayerMask { value = 1 << 9 };
		EngineLoop.Step();
		// Only the first initializer's mask, layer 8, is applied; the second destroys its own
		// component and leaves its object in place.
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
		// Pass one runs a frame; pass two knocks both hands to 90 degrees and runs a minute, which
		// shows that the clock sets them again.
		for (int pass = 0; pass < 2; pass++) {
			DateTime before = DateTime.Now;
			EngineLoop.Run(pass == 0 ? 1f / 60 : 60f);
			// If the minute turned over during the run, the new time is read; otherwise the time
			// from before.
			DateTime now = DateTime.Now.Minute == before.Minute ? before : DateTime.Now;
			float minutes = now.Hour % 12 * 60 + now.Minute;
			// The hands turn toward negative z: at 3:30, 210 minutes gives the hour hand -105
			// degrees, that is 255, and the minute hand 30 × 6 = 180 back.
			Assert.Equal(0, Signed((720 - minutes / 720 * 360 - hour.localEulerAngles.z) % 360), 1);
			Assert.Equal(0, Signed((720 - now.Minute * 6 - minute.localEulerAngles.z) % 360), 1);
			hour.localEulerAngles = minute.localEulerAngles = new Vector3(0, 0, 90);
		}
	}

	[Fact]
	public void CloudsWrapBetweenTheirEdgesBothWays() {
		IntroCloud clockwise = Make<IntroCloud>("cloud"), other = Make<IntroCloud>("other cloud");
		Set(clockwise, "clockwise", true);
		// Both clouds turn at 10 degrees a second, the clockwise one toward negative z, so after 2
		// s they stand at -20 and 20.
		Set(clockwise, "angleSpeed", 10f);
		Set(other, "angleSpeed", 10f);
		EngineLoop.Run(2f);
		Assert.Equal(-20, Signed(clockwise.transform.localEulerAngles.z), 0);
		Assert.Equal(20, Signed(other.transform.localEulerAngles.z), 0);
		EngineLoop.Run(2f);
		// Two seconds more finds each cloud between 14 and 16 degrees on the other side, so it has
		// wrapped from one edge to the other.
		Assert.InRange(Signed(clockwise.transform.localEulerAngles.z), 14, 16);
		Assert.InRange(Signed(other.transform.localEulerAngles.z), -16, -14);
	}
}
