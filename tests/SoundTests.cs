/*
 * Checks the sound code in a stepped engine loop. Helpers build grouped audio sources, music
 * controls and a map music player, and set private fields by reflection. The facts check fades,
 * clip switches on triggers, buttons and level loads, and how global volumes scale per-source
 * volumes. The global volumes are static, so the last fact restores them to 1 in a finally block.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest {
	static void Set(object target, string field, object value) {
		// Looks the field up on the object's own runtime type, so private fields declared on a
		// base class are not found.
		target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	static AudioClip Clip(string name, float seconds) {
		// Samples at 1000 Hz, so seconds × 1000 samples gives a clip of that length: 2 s is 2000
		// samples.
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	// A sound of a group as a scene sets it: a child source holding the clip at its own volume.
	static AudioSource Sound(string group, string clip, float volume) {
		// Reuses an existing group object found by name, or makes one, so the sounds of one group
		// share a parent.
		AudioSource source = Make<AudioSource>(clip, (GameObject.Find(group) ?? new GameObject(group)).transform);
		source.playOnAwake = false;
		source.clip = Clip(clip, 2f);
		source.volume = volume;
		return source;
	}

	static AudioVolumeControl Music(string name, Transform parent = null) {
		AudioVolumeControl control = Make<AudioVolumeControl>(name, parent);
		Set(control, "isMusic", true);
		control.gameObject.AddComponent<AudioSource>().playOnAwake = false;
		return control;
	}

	static MusicPlayer Map(out AudioSource music, out AudioSource birds) {
		birds = Sound("PandaOnBikeSounds", "birds", 0.4f);
		MusicPlayer player = Make<MusicPlayer>("MusicPlayer");
		music = Music("source", player.transform).GetComponent<AudioSource>();
		Set(player, "startType", MusicType.Village);
		Set(player, "musicSourcePath", "music/");
		// There is no Postoffice clip in the list, and the second fact relies on that to get the
		// missing-clip error.
		Set(player, "audioClipList", new[] { Clip("Village", 60f), Clip("Forest", 60f) });
		return player;
	}

	static Collider Trigger(MusicType type) {
		MusicTrigger trigger = Make<MusicTrigger>(type + " trigger");
		Set(trigger, "type", type);
		return trigger.gameObject.AddComponent<BoxCollider>();
	}

	[Fact]
	public void TheMapMusicFollowsTriggersTheResetAndLoads() {
		AudioSource music, birds;
		MusicPlayer player = Map(out music, out birds);
		InGameUIMap.inGameUIMap = Make<InGameUIMap>("InGameUIMap");
		ButtonBase toPostOffice = Make<ButtonBase>("ToPostOffice");
		toPostOffice.buttonType = UIButtonType.ToPostOffice;
		Collider forest = Trigger(MusicType.Forest);
		EngineLoop.Step();
		Assert.Equal("Village", music.clip.name);
		// The village clip starts near zero and fades in to 1 over about two seconds.
		Assert.True(music.isPlaying && music.volume < 0.05f);
		EngineLoop.Run(2f);
		Assert.Equal(1f, music.volume, 2);

		player.SendMessage("OnTriggerEnter", forest);
		// The forest trigger starts the birds at their own volume of 0.4. The music fades out over
		// 2 s (0.5 at 1 s), then switches to Forest and fades in.
		Assert.True(birds.isPlaying);
		Assert.Equal(0.4f, birds.volume, 3);
		EngineLoop.Run(1f);
		Assert.Equal("Village", music.clip.name);
		Assert.Equal(0.5f, music.volume, 1);
		EngineLoop.Run(1.05f);
		Assert.Equal("Forest", music.clip.name);
		Assert.True(music.isPlaying && music.volume < 0.05f);
		EngineLoop.Run(1.5f);
		// The birds stop and then start again within six seconds.
		Assert.False(birds.isPlaying);
		Assert.True(EngineLoop.RunUntil(() => birds.isPlaying, 6f));
		Assert.Equal(1f, music.volume, 2);

		// The ToPostOffice button fades the music out for about 2 s, switches back to Village,
		// then fades in over 2 s.
		InGameUIMap.inGameUIMap.ButtonTrigger(toPostOffice);
		EngineLoop.Run(2.05f);
		Assert.Equal("Village", music.clip.name);
		EngineLoop.Run(2f);
		Assert.Equal(1f, music.volume, 2);

		EngineLoop.RegisterScene("postoffice", () => { });
		// Loading a level fades the music down to 0.5 by 0.5 s, and the player is gone once the
		// post office scene loads.
		PostmanLoader.LoadLevel(PostmanLoader.LevelType.PostOfficeLevel);
		EngineLoop.Run(0.5f);
		Assert.Equal(0.5f, music.volume, 1);
		Assert.True(EngineLoop.RunUntil(() => player == null, 0.6f));
		Assert.Equal("postoffice", Application.loadedLevelName);
	}

	[Fact]
	public void LeavingTheForestStopsTheBirdsAndAMissingClipIsLogged() {
		AudioSource music, birds;
		MusicPlayer player = Map(out music, out birds);
		EngineLoop.Step();
		player.SendMessage("OnTriggerEnter", Trigger(MusicType.Forest));
		EngineLoop.Run(0.5f);
		// Leaving the forest fades the birds from 0.4 to 0.2 in 0.5 s, then stops them for good.
		// The missing Postoffice clip is logged, and Village keeps playing.
		player.SendMessage("OnTriggerEnter", Trigger(MusicType.Postoffice));
		EngineLoop.Run(0.5f);
		Assert.True(birds.isPlaying);
		Assert.Equal(0.2f, birds.volume, 1);
		EngineLoop.Run(0.55f);
		Assert.False(birds.isPlaying);
		Assert.False(EngineLoop.RunUntil(() => birds.isPlaying, 10f));
		Assert.Equal("Village", music.clip.name);
		Assert.Contains("Error: Music Player: no AudipClip Postoffice found at Resources/music/!", logs);
	}

	[Fact]
	public void GroupsKeepTheirVolumesStopsFadeAndTheGlobalVolumesScale() {
		AudioSource car = Sound("CarSound", "horning", 0.8f);
		AudioSource tractor = Sound("TractorSound", "horning", 0.4f);
		AudioSource ride = Sound("IntroSounds", "BikeRide", 1f);
		AudioVolumeControl music = Music("music");
		AudioSource musicSource = music.GetComponent<AudioSource>();
		musicSource.clip = Clip("Village", 60f);
		EngineLoop.Step();
		try {
			// The source is found by clip name within the named group and keeps its own volume of
			// 0.4. An unknown group returns null.
			Assert.Same(tractor, SoundManager.PlayWithInspectorVolume("horning", "TractorSound", true));
			Assert.True(tractor.isPlaying && tractor.loop && !car.isPlaying);
			Assert.Equal(0.4f, tractor.volume, 3);
			Assert.Null(SoundManager.Play("horning", "NoSuchGroup"));

			// The global sound volume scales each play: 0.6 × 0.5 = 0.3.
			AudioVolumeControl.SetSoundVolume(0.5f);
			AudioVolumeControl.SetMusicVolume(0.25f);
			Assert.Same(ride, SoundManager.Play("BikeRide", "", 0.6f, false, 1f));
			Assert.Equal(0.3f, ride.volume, 3);
			// The inspector volume call overrides the earlier 0.2: 0.8 × 0.5 = 0.4.
			SoundManager.Play("horning", "CarSound", 0.2f);
			SoundManager.PlayWithInspectorVolume("horning", "CarSound");
			Assert.Equal(0.4f, car.volume, 3);
			EngineLoop.Run(0.5f);
			// With the last argument at 1, playback has not advanced after 0.5 s.
			Assert.Equal(0f, ride.time);
			Assert.Equal(0.25f, musicSource.volume, 3);
			// The music volume is the global 0.25 times the relative 0.8, which gives 0.2.
			music.SetRelativeVolume(0.8f);
			Assert.Equal(0.2f, musicSource.volume, 3);

			SoundManager.Stop("BikeRide");
			Assert.False(ride.isPlaying);
			// A 1 s stop fades the tractor from 0.4 to 0.2 halfway and then stops it. The music
			// fade-in meanwhile reaches 0.125 at 0.5 s and 0.25 at 1 s.
			SoundManager.Stop("horning", "TractorSound", 1f);
			musicSource.Play();
			music.FadeIn(1f);
			Assert.Equal(0f, musicSource.volume, 3);
			EngineLoop.Run(0.5f);
			Assert.Equal(0.2f, tractor.volume, 1);
			Assert.Equal(0.125f, musicSource.volume, 3);
			EngineLoop.Run(0.55f);
			Assert.False(tractor.isPlaying);
			Assert.Equal(0.25f, musicSource.volume, 3);
			// With true as the second argument, the fade-out ends with the source stopped.
			music.FadeOut(0.5f, true);
			EngineLoop.Run(0.55f);
			Assert.False(musicSource.isPlaying);
		} finally {
			AudioVolumeControl.SetSoundVolume(1f);
			AudioVolumeControl.SetMusicVolume(1f);
		}
	}
}
