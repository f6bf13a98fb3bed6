// Engine stand-in (stubs/UnityEngine): animation — Animator, Animation, clips and their events; advances with the frame, draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent {
		public float time;
		public string functionName;
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
	}

	public class AnimationClip : Object {
		List<AnimationEvent> evts = new List<AnimationEvent>();
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;
		public void AddEvent(AnimationEvent evt) {
			int i = evts.Count;
			while (i > 0 && evts[i - 1].time > evt.time) i--;
			evts.Insert(i, evt);
		}
		internal List<AnimationEvent> EventList => evts;
	}

	public class RuntimeAnimatorController : Object {
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	// Shared by Animator and Animation: which events a clip passes between two times, and how they are sent.
	internal static class ClipEvents {
		public static void Collect(AnimationClip clip, float t0, float t1, bool fromStart, WrapMode mode, List<AnimationEvent> into) {
			if (clip == null || clip.EventList.Count == 0 || t1 < t0) return;
			float len = clip.length;
			var found = new List<KeyValuePair<float, AnimationEvent>>();
			Func<float, bool> inside = at => (fromStart ? at >= t0 : at > t0) && at <= t1;
			if (len <= 0f || (mode != WrapMode.Loop && mode != WrapMode.PingPong)) {
				foreach (var e in clip.EventList) {
					float at = Mathf.Clamp(e.time, 0f, Math.Max(len, 0f));
					if (inside(at)) found.Add(new KeyValuePair<float, AnimationEvent>(at, e));
				}
			} else {
				float period = mode == WrapMode.PingPong ? 2f * len : len;
				int k0 = (int)Math.Floor(t0 / period), k1 = (int)Math.Floor(t1 / period);
				if (k1 - k0 > 1000) k0 = k1 - 1000;
				for (int k = k0; k <= k1; k++) {
					foreach (var e in clip.EventList) {
						float et = Mathf.Clamp(e.time, 0f, len);
						float at = k * period + et;
						if (inside(at)) found.Add(new KeyValuePair<float, AnimationEvent>(at, e));
						if (mode == WrapMode.PingPong) {
							float back = k * period + 2f * len - et;
							if (back != at && inside(back)) found.Add(new KeyValuePair<float, AnimationEvent>(back, e));
						}
					}
				}
				found = found.OrderBy(p => p.Key).ToList();
			}
			foreach (var p in found) into.Add(p.Value);
		}

		public static void Send(GameObject go, List<AnimationEvent> evts) {
			foreach (var e in evts) {
				if (go == null) return;
				if (string.IsNullOrEmpty(e.functionName)) continue;
				object arg = null;
				if (!string.IsNullOrEmpty(e.stringParameter)) arg = e.stringParameter;
				else if (e.floatParameter != 0f) arg = e.floatParameter;
				else if (e.intParameter != 0) arg = e.intParameter;
				// At most one argument is sent: the string if set, else a nonzero float, else a
				// nonzero int, and no receiver is required; Unity picks the argument by the
				// receiving method's parameter type and logs an error when nothing receives the
				// event.
				go.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public struct AnimatorStateInfo {
		internal string name, layerName;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public int fullPathHash => name == null ? 0 : Animator.StringToHash(layerName + "." + name);
		public bool IsName(string n) {
			return name != null && n != null && (n == name || n == layerName + "." + name);
		}
	}

	public class Animator : Behaviour, IEngineUpdate {
		[Serializable]
		class Layer {
			public string state;
			public float time;
			public bool fresh;
		}

		readonly List<Layer> layers = new List<Layer> { new Layer() };
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		public static int StringToHash(string name) {
			unchecked {
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				int r = (int)h;
				return r;
			}
		}

		/// <summary>
		/// Names are fixed, "Base Layer" for 0 and "Layer n" otherwise, whatever the controller
		/// holds; Unity returns the name given to the layer in the controller.
		/// </summary>
		public string GetLayerName(int layer) { return layer == 0 ? "Base Layer" : "Layer " + layer; }

		Layer GetLayer(int layer) {
			if (layer < 0) layer = 0;
			while (layers.Count <= layer) layers.Add(new Layer());
			return layers[layer];
		}

		AnimationClip ClipOf(string state) {
			var ctl = runtimeAnimatorController;
			if (ctl == null || ctl.animationClips == null || state == null) return null;
			foreach (var c in ctl.animationClips) if (c != null && c.name == state) return c;
			return null;
		}

		float LengthOf(string state) {
			var c = ClipOf(state);
			return c != null ? c.length : 1f;
		}

		string StateName(string path, int layer) {
			if (path == null || ClipOf(path) != null) return path;
			string prefix = GetLayerName(layer < 0 ? 0 : layer) + ".";
			if (path.StartsWith(prefix)) return path.Substring(prefix.Length);
			int dot = path.LastIndexOf('.');
			return dot >= 0 ? path.Substring(dot + 1) : path;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			if (!enabled || !gameObject.activeInHierarchy) return;
			var l = GetLayer(layer);
			string s = StateName(stateName, layer);
			if (float.IsNegativeInfinity(normalizedTime)) {
				if (l.state == s) return;
				normalizedTime = 0f;
			}
			l.state = s;
			l.time = normalizedTime * LengthOf(s);
			l.fresh = true;
		}

		/// <summary>
		/// The transition duration is ignored and the state switches at once, as by Play, where
		/// Unity blends the two states over that time.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) {
			Play(stateName, layer, normalizedTime);
		}

		/// <summary>
		/// Does nothing in this stub; in Unity it leaves the animator's playback mode.
		/// </summary>
		public void StopPlayback() { }
		public void Update(float deltaTime) { ((IEngineUpdate)this).EngineUpdate(deltaTime); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			var l = GetLayer(layerIndex);
			var clip = ClipOf(l.state);
			float len = clip != null ? clip.length : 1f;
			return new AnimatorStateInfo {
				name = l.state, layerName = GetLayerName(layerIndex < 0 ? 0 : layerIndex),
				length = len, normalizedTime = len > 0f ? l.time / len : 0f,
				loop = clip != null && clip.isLooping
			};
		}

		// No parameter of these kinds is ever set, so they read 0 as an unset one does.
		public float GetFloat(string name) { return 0f; }
		public int GetInteger(string name) { return 0; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		void IEngineUpdate.EngineUpdate(float deltaTime) {
			var fire = new List<AnimationEvent>();
			float dt = deltaTime * speed;
			foreach (var l in layers) {
				if (l.state == null) continue;
				float t0 = l.time;
				bool fromStart = l.fresh;
				l.fresh = false;
				l.time += dt;
				var clip = ClipOf(l.state);
				if (clip != null && dt >= 0f)
					ClipEvents.Collect(clip, t0, l.time, fromStart, clip.isLooping ? WrapMode.Loop : WrapMode.Once, fire);
			}
			if (fire.Count > 0) ClipEvents.Send(gameObject, fire);
		}
	}

	[Serializable]
	public class AnimationState {
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
		internal bool fresh;
	}

	public class Animation : Behaviour, IEngineUpdate {
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		AnimationState Find(string name) {
			foreach (var s in states) if (s.name == name) return s;
			return null;
		}

		public void AddClip(AnimationClip clip, string newName) {
			var s = Find(newName);
			if (s == null) { s = new AnimationState { name = newName }; states.Add(s); }
			s.clip = clip;
			s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
			s.time = 0f;
		}

		public AnimationClip GetClip(string name) { var s = Find(name); return s != null ? s.clip : null; }

		public bool isPlaying { get { foreach (var s in states) if (s.enabled) return true; return false; } }

		public bool IsPlaying(string name) { var s = Find(name); return s != null && s.enabled; }

		public bool Play() {
			if (clip == null) return false;
			if (Find(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		void OnEnable() {
			if (playAutomatically && clip != null && !isPlaying) Play();
		}

		void OnDisable() { Stop(); }

		public bool Play(string animation) {
			var s = Find(animation);
			if (s == null || !gameObject.activeInHierarchy) return false;
			foreach (var o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0f; }
			if (!s.enabled) { s.enabled = true; s.fresh = true; }
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the clip plays at once, as by Play, where Unity fades the
		/// weights over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }

		void IEngineUpdate.EngineUpdate(float deltaTime) {
			var fire = new List<AnimationEvent>();
			foreach (var s in states.ToArray()) {
				if (!s.enabled) continue;
				float t0 = s.time, dt = deltaTime * s.speed;
				bool fromStart = s.fresh;
				s.fresh = false;
				s.time += dt;
				WrapMode m = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
				if (dt >= 0f) ClipEvents.Collect(s.clip, t0, s.time, fromStart, m, fire);
				if (m == WrapMode.Once && s.time >= s.length) { s.enabled = false; s.time = 0f; }
			}
			if (fire.Count > 0) ClipEvents.Send(gameObject, fire);
		}
	}
}
