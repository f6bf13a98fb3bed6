using UnityEngine;

/// <summary>
/// Fades the AudioSource on its object; the sound and music volumes apply to every such source.
/// </summary>
public class AudioVolumeControl : MonoBehaviour {
	public static void SetSoundVolume(float volume) {
	}

	public static void SetMusicVolume(float volume) {
	}

	public void FadeIn(float time) {
	}

	/// <summary>
	/// Fades to silence over time seconds; stop also stops the source at the end.
	/// </summary>
	public void FadeOut(float time, bool stop) {
	}

	/// <summary>
	/// Sets this source's share of its volume, from 0 to 1.
	/// </summary>
	public void SetRelativeVolume(float relativeVolume) {
	}
}
