// Engine stand-in (stubs/UnityEngine): audio — clips and sources that keep their play state and time; no sound is made.
using System;

namespace UnityEngine {
	public sealed class AudioClip : Object {
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length => frequency > 0 ? samples / (float)frequency : 0f;

		/// <summary>
		/// The stream argument is ignored here; in Unity it chooses streamed playback of the clip.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour, IEngineUpdate {
		bool playing, paused;
		float delay, position, vol = 1f;

		public AudioClip clip { get; set; }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying => playing && !paused;

		public float time {
			get { return position; }
			set { position = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
		}

		void OnEnable() {
			if (playOnAwake && clip != null && !playing) Play();
		}

		void OnDisable() { Stop(); }

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay) {
			if (clip == null || !isActiveAndEnabled) return;
			playing = true;
			paused = false;
			position = 0f;
			this.delay = Math.Max(0f, delay);
		}

		public void Pause() { if (isPlaying) paused = true; }

		public void Stop() {
			playing = paused = false;
			position = delay = 0f;
		}

		void IEngineUpdate.EngineUpdate(float deltaTime) {
			if (paused) return;
			// A negative pitch moves time forward here at its absolute rate, while Unity plays the
			// clip backwards.
			float step = deltaTime * Math.Abs(pitch);
			if (!playing) return;
			if (clip == null) { Stop(); return; }
			if (delay > 0f) {
				delay -= deltaTime;
				if (delay > 0f) return;
				step = -delay * Math.Abs(pitch);
				delay = 0f;
			}
			position += step;
			float len = clip.length;
			if (position >= len) {
				if (loop && len > 0f) position %= len;
				else { playing = false; position = 0f; }
			}
		}
	}
}
