using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays named sounds, grouped by the object that holds them.
/// </summary>
public class SoundManager {
	/// <summary>
	/// Each source's volume as the scene set it, kept before Play first changes it.
	/// </summary>
	static readonly Dictionary<AudioSource, float> inspectorVolumes = new Dictionary<AudioSource, float>();

	/// <summary>
	/// Plays the sound at the given volume; returns its source, or null when it was not found.
	/// </summary>
	public static AudioSource Play(string soundName, string groupName = "", float volume = 1f, bool loop = false, float delay = 0f, float pitch = 1f) {
		AudioSource source = Find(soundName, groupName);
		if (source != null)
			Start(source, volume, loop, delay, pitch);
		return source;
	}

	/// <summary>
	/// Plays the sound at the volume set on it in the inspector.
	/// </summary>
	public static AudioSource PlayWithInspectorVolume(string soundName, string groupName, bool loop = false, float delay = 0f, float pitch = 1f) {
		AudioSource source = Find(soundName, groupName);
		if (source != null)
			Start(source, inspectorVolumes[source], loop, delay, pitch);
		return source;
	}

	public static void Stop(string soundName, string groupName = "", float fadeOutTime = 0f) {
		foreach (AudioSource source in Sources(groupName)) {
			if (source.clip == null || source.clip.name != soundName)
				continue;
			Fader fader = source.GetComponent<Fader>() ?? source.gameObject.AddComponent<Fader>();
			fader.StopAllCoroutines();
			fader.StartCoroutine(fader.FadeOut(source, fadeOutTime));
		}
	}

	static void Start(AudioSource source, float volume, bool loop, float delay, float pitch) {
		Fader fader = source.GetComponent<Fader>();
		if (fader != null)
			fader.StopAllCoroutines();
		source.volume = volume * AudioVolumeControl.SoundVolume;
		source.loop = loop;
		source.pitch = pitch;
		source.PlayDelayed(delay);
	}

	/// <summary>
	/// The first source of the group ("" for any group) whose clip has the sound's name.
	/// </summary>
	static AudioSource Find(string soundName, string groupName) {
		foreach (AudioSource source in Sources(groupName))
			if (source.clip != null && source.clip.name == soundName) {
				if (!inspectorVolumes.ContainsKey(source))
					inspectorVolumes[source] = source.volume;
				return source;
			}
		return null;
	}

	static AudioSource[] Sources(string groupName) {
		if (string.IsNullOrEmpty(groupName))
			return Object.FindObjectsOfType<AudioSource>();
		GameObject group = GameObject.Find(groupName);
		return group != null ? group.GetComponentsInChildren<AudioSource>() : new AudioSource[0];
	}

	/// <summary>
	/// Lowers a source to silence over the fade time, then stops it.
	/// </summary>
	class Fader : MonoBehaviour {
		public IEnumerator FadeOut(AudioSource source, float time) {
			float from = source.volume;
			for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime) {
				source.volume = from * (1f - elapsed / time);
				yield return null;
			}
			source.Stop();
		}
	}
}
