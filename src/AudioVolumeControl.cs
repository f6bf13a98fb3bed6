using UnityEngine;

/// <summary>
/// Fades the AudioSource on its object; the sound and music volumes apply to every such source.
/// </summary>
public class AudioVolumeControl : MonoBehaviour {
	static float soundVolume = 1f;
	static float musicVolume = 1f;

	/// <summary>
	/// Music sources follow the music volume, the others the sound volume.
	/// </summary>
	[SerializeField]
	bool isMusic;

	float relativeVolume = 1f;
	float fadeFrom, fadeTo, fadeTime, fadeElapsed;
	bool fading, stopAtEnd;

	/// <summary>
	/// The sound volume that SoundManager plays at.
	/// </summary>
	public static float SoundVolume { get { return soundVolume; } }

	public static void SetSoundVolume(float volume) {
		soundVolume = Mathf.Clamp01(volume);
	}

	public static void SetMusicVolume(float volume) {
		musicVolume = Mathf.Clamp01(volume);
	}

	void Update() {
		if (fading) {
			fadeElapsed += Time.deltaTime;
			relativeVolume = Mathf.Lerp(fadeFrom, fadeTo, fadeTime > 0f ? fadeElapsed / fadeTime : 1f);
			if (fadeElapsed >= fadeTime) {
				fading = false;
				if (stopAtEnd)
					GetComponent<AudioSource>().Stop();
			}
		}
		Apply();
	}

	void Apply() {
		GetComponent<AudioSource>().volume = relativeVolume * (isMusic ? musicVolume : soundVolume);
	}

	public void FadeIn(float time) {
		SetRelativeVolume(0f);
		Fade(1f, time, false);
	}

	/// <summary>
	/// Fades to silence over time seconds; stop also stops the source at the end.
	/// </summary>
	public void FadeOut(float time, bool stop) {
		Fade(0f, time, stop);
	}

	void Fade(float to, float time, bool stop) {
		fadeFrom = relativeVolume;
		fadeTo = to;
		fadeTime = time;
		fadeElapsed = 0f;
		stopAtEnd = stop;
		fading = true;
	}

	/// <summary>
	/// Sets this source's share of its volume, from 0 to 1.
	/// </summary>
	public void SetRelativeVolume(float relativeVolume) {
		fading = false;
		this.relativeVolume = Mathf.Clamp01(relativeVolume);
		Apply();
	}
}
