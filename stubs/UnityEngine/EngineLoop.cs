// Engine stand-in (stubs/UnityEngine): the host's side. The frame loop, coroutines, invokes, deferred destroys and scenes.
// Tests and the start example drive the engine through EngineLoop; nothing in the game calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	// Engine components that advance with the frame (animators, animations, audio sources, particle systems).
	internal interface IEngineUpdate {
		void EngineUpdate(float deltaTime);
	}

	public class YieldInstruction {
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;
	}

	/// <summary>
	/// Only isDone is kept; Unity's progress, priority and allowSceneActivation are absent.
	/// </summary>
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public static class EngineLoop {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> additiveLoads = new List<KeyValuePair<string, AsyncOperation>>();
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		static string levelToLoad;
		internal static bool inFrame;
		internal static int frameCount;
		internal static float time, deltaTime, levelLoadTime;
		internal static string loadedLevelName = "";

		public static bool isEditor;
		public static bool quitRequested;
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string playerPrefsPath;

		public static void Step(float deltaTime = 1f / 60f) {
			if (levelToLoad != null)
				LoadScheduledLevel();
			inFrame = true;
			try {
				frameCount++;
				EngineLoop.deltaTime = deltaTime;
				time += deltaTime;
				Input.BeginFrame();
				foreach (KeyValuePair<string, AsyncOperation> load in additiveLoads.ToArray()) {
					additiveLoads.Remove(load);
					Build(load.Key);
					load.Value.isDone = true;
				}
				foreach (GameObject go in objects.ToArray())
					if (go.pending) {
						go.pending = false;
						if (go.transform.parent == null || !go.transform.parent.gameObject.pending)
							Refresh(go);
					}
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (!b.started && b.enabled && !b.destroyed) {
						b.started = true;
						Messages.Run(b, "Start");
					}
				// No FixedUpdate runs anywhere in this frame loop, unlike Unity, which calls it on
				// a fixed timestep.
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (b.started && b.enabled && !b.destroyed)
						Messages.Run(b, "Update");
				ResumeCoroutines(false);
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					foreach (KeyValuePair<string, float> invoke in b.invokes.ToArray())
						if (invoke.Value <= time + 1e-4f && b.invokes.Remove(invoke))
							Messages.Call(b, invoke.Key);
				foreach (Component c in Live<Component>())
					if (c is IEngineUpdate && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled))
						((IEngineUpdate)c).EngineUpdate(deltaTime);
				foreach (MonoBehaviour b in Live<MonoBehaviour>())
					if (b.started && b.enabled && !b.destroyed)
						Messages.Run(b, "LateUpdate");
				ResumeCoroutines(true);
				// Deferred destroys complete after end-of-frame coroutines here, while Unity
				// finishes them before rendering, and so before WaitForEndOfFrame resumes.
				foreach (KeyValuePair<Object, float> destroy in destroys.ToArray())
					if (destroy.Value <= time + 1e-4f) {
						destroys.Remove(destroy);
						DestroyNow(destroy.Key);
					}
				Input.EndFrame();
			} finally {
				inFrame = false;
			}
			if (levelToLoad != null)
				LoadScheduledLevel();
		}

		public static void Run(float seconds, float deltaTime = 1f / 60f) {
			for (float end = time + seconds - 1e-4f; time < end; )
				Step(deltaTime);
		}

		public static bool RunUntil(Func<bool> done, float maxSeconds, float deltaTime = 1f / 60f) {
			for (float end = time + maxSeconds - 1e-4f; !done(); Step(deltaTime))
				if (time >= end)
					return false;
			return true;
		}

		public static void Reset() {
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			scenes.Clear();
			additiveLoads.Clear();
			layers.Clear();
			levelToLoad = null;
			frameCount = 0;
			time = deltaTime = levelLoadTime = 0f;
			loadedLevelName = "";
			quitRequested = false;
			Input.Release();
			PlayerPrefs.Clear();
		}

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static GameObject AsPrefab(GameObject go) {
			go.transform.parent = null;
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		public static void SetMouse(Vector3 screenPosition, bool held) {
			Input.SetMouse(screenPosition, held);
		}

		public static void PressKey(KeyCode key) {
			Input.Press(key);
		}

		public static void DefineLayer(int layer, string name) {
			layers[name] = layer;
		}

		internal static void Register(GameObject go) {
			objects.Add(go);
		}

		static IEnumerable<T> Live<T>() where T : Component {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.pending && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is T && c.awoken)
							yield return (T)c;
		}

		// Awake, OnEnable and OnDisable as the object's active state and its behaviours' enabled flags now stand.
		internal static void Refresh(GameObject go) {
			if (go.pending || go.isPrefab || go.destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed)
					continue;
				if (active && !c.awoken) {
					c.awoken = true;
					Messages.Run(c, "Awake");
				}
				Behaviour b = c as Behaviour;
				if (b != null && !c.destroyed) {
					bool live = active && b.enabled && c.awoken && go.activeInHierarchy;
					if (live != b.live) {
						b.live = live;
						Messages.Run(c, live ? "OnEnable" : "OnDisable");
					}
				}
				if (!go.activeInHierarchy && c is MonoBehaviour)
					StopCoroutines(co => co.owner == c);
			}
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which) {
			foreach (Coroutine c in coroutines.Where(which).ToArray()) {
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Advance(Coroutine c) {
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					more = false;
					c.stack.Clear();
					c.stack.Push(top);
				}
				if (c.done)
					break;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0)
						c.done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator) {
					c.stack.Push((IEnumerator)yielded);
					continue;
				}
				c.waitFor = yielded;
				c.yieldFrame = frameCount;
				if (yielded is WaitForSeconds)
					c.resumeTime = time + ((WaitForSeconds)yielded).seconds;
				return;
			}
			coroutines.Remove(c);
		}

		static void ResumeCoroutines(bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					coroutines.Remove(c);
					continue;
				}
				object wait = c.waitFor;
				bool ready;
				if (wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (wait is WaitForSeconds)
					ready = time + 1e-4f >= c.resumeTime && frameCount > c.yieldFrame;
				else if (wait is Coroutine)
					ready = ((Coroutine)wait).done;
				else if (wait is AsyncOperation)
					ready = ((AsyncOperation)wait).isDone;
				else
					ready = frameCount > c.yieldFrame;
				if (ready)
					Advance(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay) {
			destroys.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
					DestroyComponent(c);
				if (go.transform.parent != null)
					go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			} else if (!(obj is Transform) && obj is Component) {
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			} else {
				// A Transform reaches this branch and is only flagged destroyed, whereas Unity
				// refuses to destroy a Transform and logs an error.
				obj.destroyed = true;
			}
		}

		static void DestroyComponent(Component c) {
			Behaviour b = c as Behaviour;
			if (b != null && b.live) {
				b.live = false;
				Messages.Run(c, "OnDisable");
			}
			if (c.awoken)
				Messages.Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour)
				StopCoroutines(co => co.owner == c);
		}

		internal static void LoadLevel(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			levelToLoad = name;
		}

		internal static AsyncOperation LoadLevelAdditiveAsync(string name) {
			if (!scenes.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation operation = new AsyncOperation();
			additiveLoads.Add(new KeyValuePair<string, AsyncOperation>(name, operation));
			return operation;
		}

		static void LoadScheduledLevel() {
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			loadedLevelName = name;
			levelLoadTime = time;
			Build(name);
		}

		static void Build(string name) {
			bool wasInFrame = inFrame;
			inFrame = false;
			try {
				scenes[name]();
			} finally {
				inFrame = wasInFrame;
			}
		}
	}
}
