using UnityEngine;

/// <summary>
/// Plays named sounds, grouped by the object that holds them.
/// </summary>
public class SoundManager {
	/// <summary>
	/// Plays the sound at the given volume; returns its source, or null when it was not found.
	/// </summary>
	public static AudioSource Play(string soundName, string groupName = "", float volume = 1f, bool loop = false, float fadeInTime = 0f, float pitch = 1f) {
		return null;
	}

	/// <summary>
	/// Plays the sound at the volume set on it in the inspector.
	/// </summary>
	public static AudioSource PlayWithInspectorVolume(string soundName, string groupName, bool loop = false, float fadeInTime = 0f, float pitch = 1f) {
		return null;
	}

	public static void Stop(string soundName, string groupName = "", float fadeOutTime = 0f) {
	}
}
