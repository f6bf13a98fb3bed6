/*
 * Plays the intro scene headlessly and checks that it leads to the post office level. Main
 * registers two scene builders with EngineLoop, loads the intro and steps frames until the post
 * office builder sets postOfficeLoaded or 30 s of game time pass. BuildIntro wires the intro
 * objects and fills watches. Each frame the loop returns finished one-off panda animations to
 * Idle, prints any watched state whose text changed, and touches the start button once its
 * collider is on. The exit code is 0 when the post office scene loaded and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Registers the intro scene as the game's scene builds it, loads it,
/// runs the frame loop, touches the start button once it is on and stops when the post office level is
/// asked for, printing what happens.
/// </summary>
static class Program {
	/// <summary>
	/// Label and probe pairs, filled by BuildIntro through Watch and polled every frame in the
	/// order they were added.
	/// </summary>
	static readonly List<KeyValuePair<string, Func<string>>> watches = new List<KeyValuePair<string, Func<string>>>();
	/// <summary>
	/// The last printed text for each label, so a state is printed only when it changes.
	/// </summary>
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
	/// <summary>
	/// Set only by the post office scene builder; it ends the loop and decides the exit code.
	/// </summary>
	static bool postOfficeLoaded;

	static int Main() {
		EngineLoop.RegisterScene("intro", BuildIntro);
		EngineLoop.RegisterScene("postoffice", () => {
			Print("the post office scene loads");
			postOfficeLoaded = true;
		});
		CustomLoader.OnStartLoadSequence += loader => Print("PostmanLoader asks for the post office level; the loader starts");
		// A fixed seed makes draws from UnityEngine.Random come out the same on every run, so the
		// printed sequence repeats.
		UnityEngine.Random.InitState(6);
		Application.LoadLevel("intro");
		bool touched = false;
		// Whichever comes first ends the run: the post office scene loading, or game time reaching
		// 30 s.
		while (!postOfficeLoaded && Time.time < 30) {
			EngineLoop.Step();
			// The panda's controller: a one-off animation goes back to Idle when it ends.
			foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>())
				if (StateOf(animator, "ThrowPaper", "Wave", "Scratch") != "none" && animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
					animator.Play("Idle");
			// Once the post office scene has loaded during this frame's Step, no more states are
			// printed.
			foreach (KeyValuePair<string, Func<string>> watch in watches) {
				string state, was;
				// A label seen for the first time compares against null, so its first state always
				// prints, even an empty sound list.
				if (!postOfficeLoaded && (state = watch.Value()) != (shown.TryGetValue(watch.Key, out was) ? was : null)) {
					shown[watch.Key] = state;
					Print(watch.Key + ": " + state);
				}
			}
			IntroStartButton button = UnityEngine.Object.FindObjectOfType<IntroStartButton>();
			// touched keeps this to a single press, although the button is found again on every
			// later frame.
			if (!touched && button != null && button.GetComponent<Collider>().enabled) {
				touched = true;
				Print("touching the start button");
				// The mouse is held down over the button's screen position for one extra Step,
				// then released at the origin.
				EngineLoop.SetMouse(Camera.main.WorldToScreenPoint(button.transform.position), true);
				EngineLoop.Step();
				EngineLoop.SetMouse(Vector3.zero, false);
			}
		}
		Print(postOfficeLoaded ? "done" : "the post office scene never loaded");
		return postOfficeLoaded ? 0 : 1;
	}

	static void Print(string text) {
		// Time is right-aligned in six characters with two decimals, so 3.5 s prints as "  3.50 s
		// " before the text.
		Console.WriteLine("{0,6:0.00} s  {1}", Time.time, text);
	}

	static void Set(Component target, string field, object value) {
		// This reaches private fields by name. A misspelled name makes GetField return null, and
		// SetValue then throws.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static void Watch(string what, Func<string> state) {
		watches.Add(new KeyValuePair<string, Func<string>>(what, state));
	}

	/// <summary>
	/// Every new GameObject already has a Transform, so Make&lt;Transform&gt; returns that one
	/// instead of adding a second.
	/// </summary>
	static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// events alternate a function name and a time. ("OnSlowDowm", 2.2f, "OnComeInFinish", 3f) adds
	/// two events; an odd count or wrong types throw.
	/// </summary>
	static AnimationClip Clip(string name, float length, WrapMode wrapMode, params object[] events) {
		AnimationClip clip = new AnimationClip { name = name, length = length, wrapMode = wrapMode };
		for (int i = 0; i < events.Length; i += 2)
			clip.AddEvent(new AnimationEvent { functionName = (string)events[i], time = (float)events[i + 1] });
		return clip;
	}

	static Animator MakeAnimator(GameObject go, params AnimationClip[] clips) {
		Animator animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
		return animator;
	}

	static Renderer MakeRenderer(Component owner) {
		Renderer renderer = owner.gameObject.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Sprite"));
		return renderer;
	}

	/// <summary>
	/// Returns the first listed name that matches layer 0's current state, or "none" if no listed
	/// name matches.
	/// </summary>
	static string StateOf(Animator animator, params string[] states) {
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		return states.FirstOrDefault(s => info.IsName(s)) ?? "none";
	}

	/// <summary>
	/// The intro scene's objects, as the scene holds them.
	/// </summary>
	static void BuildIntro() {
		Print("intro scene loaded");
		Camera camera = Make<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		// 1 << 0 is 1, so touches are detected on layer 0 only.
		Make<InputDetectorInitializer>("InputDetector").inputDetectorMask = new LayerMask { value = 1 << 0 };

		Transform sounds = Make<Transform>("Sounds");
		foreach (string sound in new[] { "BikeRide", "BikeBreak", "LetterFlyOut", "LogoWriting", "LogoStamp" }) {
			AudioSource source = Make<AudioSource>(sound, sounds);
			// 2000 samples at 1000 Hz on one channel make each clip two seconds long.
			source.clip = AudioClip.Create(sound, 2000, 1, 1000, false);
			source.playOnAwake = false;
		}

		IntroStartButton button = Make<IntroStartButton>("StartButton", null, 0, -3);
		button.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		button.gameObject.AddComponent<UnityInputDetectorBehaviour>();

		IntroPanda panda = Make<IntroPanda>("Panda", null, -4, -2);
		Animation ride = panda.gameObject.AddComponent<Animation>();
		ride.AddClip(Clip("ComeIn", 3, WrapMode.Once, "OnSlowDowm", 2.2f, "OnComeInFinish", 3f), "ComeIn");
		ride.AddClip(Clip("GoOut", 2, WrapMode.Once), "GoOut");
		Animator pandaAnimator = MakeAnimator(panda.gameObject, Clip("Ride", 1, WrapMode.Loop), Clip("Idle", 1, WrapMode.Loop, "OnIdleAnimationFinish", 1f),
			Clip("ThrowPaper", 1, WrapMode.Once), Clip("Wave", 1.5f, WrapMode.Once), Clip("Scratch", 1.5f, WrapMode.Once));
		pandaAnimator.Play("Ride");
		Transform bike = Make<IntroAnimationEventReceiver>("Bike", panda.transform).transform;
		Animator bikeAnimator = MakeAnimator(bike.gameObject, Clip("Ride", 1, WrapMode.Loop), Clip("Idle", 2, WrapMode.Loop, "OnIdleAnimationFinish", 2f));
		bikeAnimator.Play("Ride");
		// IntroPanda's references are set through reflection, so the panda reads these animators
		// and the Wave/Scratch names.
		Set(panda, "pandaAnimator", pandaAnimator);
		Set(panda, "bikeAnimator", bikeAnimator);
		Set(panda, "randomAnimationName", new[] { "Wave", "Scratch" });
		panda.gameObject.AddComponent<EventPrinter>();
		panda.OnPandaThrowPaper += () => Print("the panda throws the paper");

		IntroLogo logo = Make<IntroLogo>("Logo");
		tk2dSprite letter = Make<tk2dSprite>("Letter", logo.transform), stamp = Make<tk2dSprite>("Stamp", logo.transform, 2.5f, 1.5f);
		Renderer letterRenderer = MakeRenderer(letter), stampRenderer = MakeRenderer(stamp), writing = MakeRenderer(Make<Transform>("LogoWriting", logo.transform, 0, 2));
		Set(logo, "letter", letter);
		Set(logo, "stamp", stamp);
		Set(logo, "logo", writing);
		Set(logo, "writingTime", 2f);
		Set(logo, "logoHidePosition", Make<Transform>("LogoHidePosition", logo.transform, -3, -1.5f));
		Set(logo, "logoShowPosition", Make<Transform>("LogoShowPosition", logo.transform, 0, 2));
		Set(logo, "logoFlyTime", 1f);
		logo.OnLogoAnimationFinish += () => Print("the logo animation is finished");

		Intro intro = Make<Intro>("Intro");
		intro.gameObject.AddComponent<BackButtonListener>();
		Set(intro, "startButton", button);
		Set(intro, "panda", panda);
		Set(intro, "logo", logo);
		button.OnStartButtonTouch += () => Print("the start button is touched");

		IntroClock clock = Make<IntroClock>("Clock", null, 5, 1);
		Transform hourHand = Make<Transform>("HourHand", clock.transform), minuteHand = Make<Transform>("MinuteHand", clock.transform);
		Set(clock, "hourHand", hourHand);
		Set(clock, "minuteHand", minuteHand);
		// Only the first cloud has clockwise set; the second keeps the field's default.
		Set(Make<IntroCloud>("Cloud", null, -2, 4), "clockwise", true);
		Make<IntroCloud>("Cloud", null, 3, 4);

		Watch("panda's Animation", () => ride.IsPlaying("ComeIn") ? "ComeIn" : ride.IsPlaying("GoOut") ? "GoOut" : "stopped");
		Watch("panda's Animator", () => StateOf(pandaAnimator, "Ride", "Idle", "ThrowPaper", "Wave", "Scratch"));
		Watch("bike's Animator", () => StateOf(bikeAnimator, "Ride", "Idle"));
		Watch("letter", () => !letterRenderer.enabled ? "hidden" : LeanTween.isTweening(letter.gameObject) ? "flying"
			: string.Format("at {0}, turned to {1:0} deg", letter.transform.position, letter.transform.localEulerAngles.z));
		// The logo counts as written only once the material's _Progress goes above 1.
		Watch("logo", () => !writing.enabled ? "hidden" : writing.material.GetFloat("_Progress") <= 1 ? "being written" : "written");
		Watch("stamp", () => stampRenderer.enabled ? "shown" : "hidden");
		Watch("start button", () => button.GetComponent<Collider>().enabled ? "on" : "off");
		Watch("clock", () => string.Format("hour hand at {0:0} deg, minute hand at {1:0} deg", hourHand.localEulerAngles.z, minuteHand.localEulerAngles.z));
		Watch("sounds playing", () => string.Join(", ", sounds.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)));
		Watch("sound volume", () => AudioVolumeControl.SoundVolume.ToString());
	}
}

/// <summary>
/// Prints the panda's animation events as the clips pass them (the engine sends them to every component).
/// </summary>
class EventPrinter : MonoBehaviour {
	/// <summary>
	/// The name must match the event name given in the ComeIn clip, misspelling included, or the
	/// event reaches no method here.
	/// </summary>
	void OnSlowDowm() {
		Print("OnSlowDowm");
	}

	void OnComeInFinish() {
		Print("OnComeInFinish");
	}

	void OnIdleAnimationFinish() {
		Print("OnIdleAnimationFinish");
	}

	static void Print(string evt) {
		// Program.Print is private to Program, so this method prints the same time prefix itself.
		Console.WriteLine("{0,6:0.00} s  animation event {1}", Time.time, evt);
	}
}
