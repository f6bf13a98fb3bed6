// Engine stand-in (stubs/UnityEngine): particles — a ParticleSystem that counts its particles and play state; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleSystem : Component, IEngineUpdate {
		readonly List<float> lives = new List<float>();
		bool playing;
		float emitted;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public bool enableEmission { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		public float time { get; set; }

		public bool isPlaying => playing;

		void Awake() {
			if (playOnAwake && !playing) Play(false);
		}

		ParticleSystem[] Systems(bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public void Play(bool withChildren = true) {
			foreach (var ps in Systems(withChildren))
				if (!ps.playing) { ps.playing = true; ps.time = 0f; ps.emitted = 0f; }
		}

		public void Stop(bool withChildren = true) {
			foreach (var ps in Systems(withChildren)) { ps.playing = false; ps.time = 0f; }
		}

		/// <summary>
		/// Each emitted particle is kept only as a remaining lifetime, counted down by time scaled
		/// by playbackSpeed. Unity also gives every particle a position, velocity, size and color.
		/// </summary>
		public void Emit(int count) {
			for (int i = 0; i < count; i++) lives.Add(startLifetime);
		}

		void IEngineUpdate.EngineUpdate(float deltaTime) {
			float dt = deltaTime * playbackSpeed;
			for (int i = lives.Count - 1; i >= 0; i--)
				if ((lives[i] -= dt) <= 0f) lives.RemoveAt(i);
			if (!playing) return;
			float active = loop ? dt : Math.Max(0f, Math.Min(dt, duration - time));
			time += dt;
			if (enableEmission && emissionRate > 0f) {
				emitted += active * emissionRate;
				int n = (int)(emitted + 1e-4f);
				emitted -= n;
				Emit(n);
			}
			if (loop) { if (duration > 0f) time %= duration; }
			else if (time >= duration) { playing = false; time = duration; }
		}
	}
}
