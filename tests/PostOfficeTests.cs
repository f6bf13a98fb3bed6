/*
 * Runs the post office code in a stepped engine loop. Helpers build a camera, postman buttons, the
 * postcard with its front renderer, and the whole leave scene. Each fact then advances simulated
 * time and checks animation states, parents, positions and loader state at chosen moments. Leave
 * stores the panda, toto, door and manager in fields, so it must run before any assertion reads
 * them. The time limits in the asserts come from what Leave builds: one-second clips with an event
 * at 0.5 s, and paths of 1.3 and 3.9 units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PostOfficeTests : EngineTest {
	Panda panda;
	Toto toto;
	Door door;
	MinigamesManager manager;
	Postcard card;
	/// <summary>
	/// Set by Card to the front of the card built last. The painting and stamp checks read its
	/// material texture.
	/// </summary>
	Renderer front;

	static Camera MainCamera(Vector3 at) {
		Camera cam = Make<Camera>("Main Camera");
		// The tag lets code that looks for the main camera by tag find this one.
		cam.gameObject.tag = "MainCamera";
		cam.transform.position = at;
		return cam;
	}

	static bool Playing(Component c, string state) {
		// Looks at layer 0 only. Returns true when that layer's current state has the given name.
		return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	static LookObject Head(Transform body) {
		LookObject head = Make<LookObject>("head", body);
		// The head turns its own transform and takes the body as its front reference. Toto's head
		// forward vector then shows which way it looks.
		head.rotatingObject = head.transform;
		head.headFrontDirection = body;
		return head;
	}

	static LeanTweenPath Path(params Vector3[] points) {
		LeanTweenPath path = Make<LeanTweenPath>("path");
		// Makes one new transform for each point, in argument order, so the path runs from the
		// first point given to the last.
		path.pts = Array.ConvertAll(points, p => { Transform t = Make<Transform>("point"); t.position = p; return t; });
		return path;
	}

	static ButtonBasePostman Button(InGameUI ui, UIButtonType type) {
		ButtonBasePostman button = Make<ButtonBasePostman>(type.ToString(), ui.transform);
		button.buttonType = type;
		// The input detector and collider let a simulated touch reach the button in the button
		// test.
		button.gameObject.AddComponent<UnityInputDetectorBehaviour>();
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	// The postcard in creation: its model and the model's front, as the prefab holds them.
	void Card() {
		card = Make<Postcard>("Postcard");
		PostcardModel model = Make<PostcardModel>("model", card.transform);
		front = Make<MeshRenderer>("3D_minigame_pc_card_front", model.transform);
		front.sharedMaterial = new Material(Shader.Find("card"));
		// The texture height is 128, which the painting test expects to find again on the painting
		// texture.
		front.sharedMaterial.mainTexture = new Texture2D(256, 128);
	}

	// The post office as the scene holds it, with onScale on the scale; the scene is started.
	LeavePostofficeScene Leave(Transform onScale, out ButtonBasePostman back, out Renderer hidden) {
		MainCamera(new Vector3(-3, 1, 3));
		back = Button(Make<InGameUIPostoffice>("UI"), UIButtonType.BackPOMainScene);
		panda = Make<Panda>("Panda");
		Animator animator = panda.gameObject.AddComponent<Animator>();
		// Both clips last one second and fire TakeDeliverable at 0.5 s. The tests expect the
		// deliverable to change parent at that moment.
		animator.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { "GetGift", "GetPostcard" }.Select(name => {
			AnimationClip clip = new AnimationClip { name = name, length = 1f };
			clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "TakeDeliverable" });
			return clip;
		}).ToArray() };
		panda.gameObject.AddComponent<BoxCollider>();
		panda.head = Head(panda.transform);
		panda.hand = Make<Transform>("hand", panda.transform);
		toto = Make<Toto>("Toto");
		toto.head = Head(toto.transform);
		door = Make<Door>("Door");
		door.gameObject.AddComponent<Animator>();
		manager = Make<MinigamesManager>("MinigamesManager");
		manager.deliverableOnScale = onScale;
		manager.postcardInCreation = card;
		LeavePostofficeScene scene = Make<LeavePostofficeScene>("LeavePostofficeScene");
		scene.panda = panda;
		scene.toto = toto;
		scene.door = door;
		// hidden is assigned inside the array initialiser, so the caller gets the same counter
		// renderer that the scene will hide.
		scene.renderersToHide = new Renderer[] { hidden = Make<MeshRenderer>("counter") };
		// The gift path ends at z 1.3, where the panda is asserted to stop. The leave path starts
		// there and runs back to z -2.6.
		scene.getGiftPath = Path(Vector3.zero, new Vector3(0, 0, 1.3f));
		scene.leavePostofficePath = Path(new Vector3(0, 0, 1.3f), new Vector3(0, 0, -2.6f));
		scene.totoLookPandaTarget = Make<Transform>("panda point");
		scene.totoLookPandaTarget.position = new Vector3(2, 1, 3);
		// Registers a "map" scene with an empty loader, so the final load can finish and
		// loadedLevelName becomes "map".
		EngineLoop.RegisterScene("map", () => { });
		// The step before InitializeScene lets the new components wake. The step after StartScene
		// runs the scene's first frame before the asserts.
		EngineLoop.Step();
		scene.InitializeScene();
		scene.StartScene();
		EngineLoop.Step();
		return scene;
	}

	[Fact]
	public void LeavingWithABoxWavesWalksTakesItAndLoadsTheMap() {
		ButtonBasePostman back;
		Renderer hidden;
		ParcelBox box = Make<ParcelBox>("box");
		Assert.Equal(SceneType.LeavePostofficeScene, Leave(box.transform, out back, out hidden).GetSceneType());
		// Starting the scene hides the listed renderers and turns off the panda's collider.
		Assert.False(hidden.enabled || panda.GetComponent<Collider>().enabled);
		Assert.True(Playing(panda, "Wave") && panda.head.isWatchingTarget);
		// The wave lasts about one second before the walk starts. By then the back button has been
		// scaled to zero.
		EngineLoop.Run(1f);
		Assert.True(Playing(panda, "Walk"));
		Near(Vector3.zero, back.transform.localScale);
		// Walking the 1.3 units of the gift path ends in the GetGift clip within 1.1 s.
		Assert.True(EngineLoop.RunUntil(() => Playing(panda, "GetGift"), 1.1f));
		Near(new Vector3(0, 0, 1.3f), panda.transform.position);
		// The clip's event at 0.5 s puts the box under the panda's hand.
		Assert.True(EngineLoop.RunUntil(() => box.transform.parent == panda.hand, 0.6f));
		Assert.True(Playing(panda, "HoldGiftWalk"));
		// While the box is carried, toto looks towards the panda point at x 2. Later it looks
		// towards negative x.
		Assert.True(toto.head.rotatingObject.forward.x > 0.3f);
		// The door opens between 0.45 s and 0.55 s after the box is taken.
		EngineLoop.Run(0.45f);
		Assert.False(Playing(door, "Open"));
		EngineLoop.Run(0.1f);
		Assert.True(Playing(door, "Open"));
		EngineLoop.Run(1.45f);
		Assert.True(toto.head.rotatingObject.forward.x < -0.3f);
		// Loading starts between 1.45 s and 2 s after the door opens.
		Assert.False(CustomLoader.IsLoading());
		EngineLoop.Run(0.55f);
		Assert.True(CustomLoader.IsLoading());
		// The panda object is gone once the map scene replaces the current scene.
		Assert.True(EngineLoop.RunUntil(() => panda == null, 1.1f));
		Assert.Equal("map", Application.loadedLevelName);
	}

	[Fact]
	public void APostcardGoesBackIntoThePostcardAndAnEmptyScaleOnlyWarns() {
		ButtonBasePostman back;
		Renderer hidden;
		Card();
		Transform model = card.GetComponentInChildren<PostcardModel>().transform;
		// The model hangs under a separate scale transform. Its return is seen as its parent
		// becoming the card again.
		model.parent = Make<Transform>("scale");
		Leave(model, out back, out hidden);
		// 2.2 s covers the wave and the walk before GetPostcard plays.
		Assert.True(EngineLoop.RunUntil(() => Playing(panda, "GetPostcard"), 2.2f));
		Assert.True(EngineLoop.RunUntil(() => model.parent == card.transform, 0.6f));
		// After a postcard the panda uses the plain walk, not HoldGiftWalk.
		Assert.True(Playing(panda, "Walk"));
		Assert.True(EngineLoop.RunUntil(CustomLoader.IsLoading, 2.6f));

		EngineLoop.Reset();
		// Second scene: a bare transform on the scale is neither a box nor a postcard model.
		Leave(Make<Transform>("nothing"), out back, out hidden);
		EngineLoop.Run(6f);
		// Even after six seconds there is only a logged warning, and no load starts.
		Assert.Contains("Warning: No Postcard Neither Box has been found on Scale", logs);
		Assert.False(CustomLoader.IsLoading());
	}

	[Fact]
	public void TheScaleDestroysABoxAndHandsAPostcardBack() {
		Card();
		manager = Make<MinigamesManager>("MinigamesManager");
		ParcelBox box = Make<ParcelBox>("box");
		// The manager's fields are set only after a step, so whatever the manager does when it
		// starts runs first.
		EngineLoop.Step();
		manager.postcardInCreation = card;
		manager.deliverableOnScale = box.transform;
		// The on-scale flag clears at once, but the box is seen as destroyed only after the next
		// step.
		manager.RemovePreviousDeliverableFromScale();
		Assert.False(manager.isDeliverableOnScale);
		EngineLoop.Step();
		Assert.True(box == null);

		Transform model = card.GetComponentInChildren<PostcardModel>().transform;
		model.parent = Make<Transform>("scale");
		// The model is moved and scaled on the scale. Removing it reparents it to the card at the
		// origin, back at position zero and scale one.
		model.position = new Vector3(4, 1, 0);
		model.localScale = new Vector3(2, 2, 2);
		manager.deliverableOnScale = model;
		manager.RemovePreviousDeliverableFromScale();
		Assert.False(manager.isDeliverableOnScale);
		Assert.Same(card.transform, model.parent);
		Near(Vector3.zero, model.position);
		Near(Vector3.one, model.localScale);

		manager.deliverableOnScale = Make<ParcelBox>("other").transform;
		// DeleteDeliverableFromScale leaves the flag set until the next step.
		manager.DeleteDeliverableFromScale();
		Assert.True(manager.isDeliverableOnScale);
		EngineLoop.Step();
		Assert.False(manager.isDeliverableOnScale);
	}

	[Fact]
	public void ThePostcardSlidesInBeforeTheCrayonsAndOutIsPaintedAndStamped() {
		Card();
		// The card starts 1.5 units below its resting place.
		card.transform.localPosition = new Vector3(0, -1.5f, 0);
		DrawPostcardToolset tools = Make<DrawPostcardToolset>("Toolset");
		tools.signet = Make<Transform>("signet", tools.transform);
		tools.crayons = new[] { Make<Transform>("red", tools.transform), Make<Transform>("blue", tools.transform) };
		tools.crayons[1].localPosition = new Vector3(1, 0, 0);
		tools.offTable = new Vector3(0, 0, -2);
		EngineLoop.Step();
		// After the first step each crayon sits at its local position plus offTable. Blue goes
		// from (1,0,0) to (1,0,-2).
		Near(new Vector3(1, 0, -2), tools.crayons[1].localPosition);

		card.SlideOnTable();
		// At 0.7 s into the slide the signet is back, but the red crayon is still off the table
		// and the card is still below -0.5.
		EngineLoop.Run(0.7f);
		Near(Vector3.zero, tools.signet.localPosition);
		Near(new Vector3(0, 0, -2), tools.crayons[0].localPosition);
		Assert.True(card.transform.localPosition.y < -0.5f);
		EngineLoop.Run(0.8f);
		// By 1.5 s the card rests at zero and both crayons are back at their own positions.
		Near(Vector3.zero, card.transform.localPosition);
		Near(Vector3.zero, tools.crayons[0].localPosition);
		Near(new Vector3(1, 0, 0), tools.crayons[1].localPosition);
		card.SlideOutTable();
		EngineLoop.Run(0.85f);
		// Sliding out returns the card to -1.5 within 0.85 s.
		Near(new Vector3(0, -1.5f, 0), card.transform.localPosition);

		Texture printed = front.material.mainTexture;
		// Painting swaps in a new texture of the same 128 height. Destroying the painting brings
		// back the printed texture and, after a step, destroys both the canvas and the painting
		// texture.
		PostcardCanvas canvas = card.AddPaintingComponent();
		Texture painting = front.material.mainTexture;
		Assert.Same(front.gameObject, canvas.gameObject);
		Assert.NotSame(printed, painting);
		Assert.Equal(128, painting.height);
		card.DestroyPaintingComponent();
		EngineLoop.Step();
		Assert.Same(printed, front.material.mainTexture);
		Assert.True(canvas == null && painting == null);

		Stamp stamp = Make<Stamp>("stamp", card.postcardModel.transform);
		Renderer shown = stamp.gameObject.AddComponent<MeshRenderer>();
		shown.sharedMaterial = new Material(Shader.Find("stamp"));
		shown.enabled = false;
		// One 1x1 texture per AnimalType name, in enum order, each named after its value. The
		// shown texture's name then tells which one was picked.
		stamp.animalTextures = Array.ConvertAll(Enum.GetNames(typeof(AnimalType)), name => (Texture)new Texture2D(1, 1) { name = name });
		card.postcardModel.stamp = stamp;
		card.DisplayStamp(AnimalType.Cow);
		Assert.True(shown.enabled);
		Assert.Equal("Cow", shown.material.mainTexture.name);
	}

	[Fact]
	public void APostcardGivenANewModelIsPaintedOnItsFront() {
		Card();
		Postcard first = card;
		// The second Card call replaces card and front. Attaching the second model to the first
		// card makes the painting land on the second model's front.
		Card();
		EngineLoop.Step();
		first.AttachPostcardModel(card.postcardModel);
		Assert.Same(front.gameObject, first.AddPaintingComponent().gameObject);
	}

	[Fact]
	public void ButtonsForwardTouchesAndShowHideAndListenByType() {
		MainCamera(new Vector3(0, 0, -10));
		// Mask 1 is passed to the input detector.
		UnityInputDetectorBehaviour.mask = 1;
		InGameUIPostoffice ui = Make<InGameUIPostoffice>("UI");
		ui.gameObject.AddComponent<BackButtonListener>();
		ui.uiCamera = Make<Camera>("UI camera");
		ButtonBasePostman back = Button(ui, UIButtonType.BackPOMainScene);
		List<ButtonBase> touched = new List<ButtonBase>();
		ui.OnButtonTouched += touched.Add;
		Action touch = () => {
			// A press and then a release at one point, each in its own step, count as one touch.
			EngineLoop.SetMouse(new Vector3(640, 360, 0), true);
			EngineLoop.Step();
			EngineLoop.SetMouse(new Vector3(640, 360, 0), false);
			EngineLoop.Step();
		};
		Action backKey = () => {
			EngineLoop.PressKey(KeyCode.Escape);
			EngineLoop.Step();
		};
		EngineLoop.Step();
		// The first step registers this UI as the static instance.
		Assert.Same(ui, InGameUIPostoffice.inGameUIPostoffice);
		touch();
		Assert.Equal(new ButtonBase[] { back }, touched);
		// While the button is deactivated, neither a touch nor the back key adds anything. After
		// ListenToBackButton and ActivateButton, the back key counts as a touch, which makes two.
		ui.DeactivateButton(UIButtonType.BackPOMainScene);
		touch();
		backKey();
		ui.ListenToBackButton(UIButtonType.BackPOMainScene);
		ui.ActivateButton(UIButtonType.BackPOMainScene);
		backKey();
		Assert.Equal(2, touched.Count);

		ui.HideButton(UIButtonType.BackPOMainScene);
		// Hiding scales the button to zero within 0.65 s, and showing scales it back to one.
		EngineLoop.Run(0.65f);
		Near(Vector3.zero, back.transform.localScale);
		ui.ShowButton(UIButtonType.BackPOMainScene);
		EngineLoop.Run(0.65f);
		Near(Vector3.one, back.transform.localScale);
		// After the hide and show, the back key no longer adds a touch.
		backKey();
		Assert.Equal(2, touched.Count);
		// Registering the same button again makes one touch count twice, taking the count from 2
		// to 4.
		ui.RegisterButton(back);
		touch();
		Assert.Equal(4, touched.Count);

		// Hiding and showing the UI turns the UI camera off and on.
		ui.HideUI();
		Assert.False(ui.uiCamera.enabled);
		ui.ShowUI();
		Assert.True(ui.uiCamera.enabled);
	}
}
