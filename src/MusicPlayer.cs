/*
 * Plays background music that changes with the zone the player enters. A MusicTrigger hit in
 * OnTriggerEnter sets currentType, and PlayMuisc fades out the playing clip over half of
 * switchTime. LoadAudioClip then finds a clip named after the type in audioClipList or loads it
 * from Resources, and PlayMuisc runs again to fade it in. Forest zones add repeating bird sounds.
 * The music also fades out when CustomLoader starts a load, and the post-office button resets it.
 */
using System.Collections;
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
    [SerializeField]
    MusicType startType;

    [SerializeField]
    string musicSourcePath;

    [SerializeField]
    AudioClip[] audioClipList;

    [SerializeField]
    AudioSource birdSound;

    [SerializeField]
    float switchTime = 4f;

    MusicType currentType;
    AudioVolumeControl player;

    void Start() {
        Initialize();
    }

    void Initialize() {
        currentType = startType;
        player = GetComponentInChildren<AudioVolumeControl>();
        CustomLoader.OnStartLoadSequence += FadeOutMusic;

        if(InGameUIMap.inGameUIMap != null) {
            InGameUIMap.inGameUIMap.OnButtonTouched += OnUIButtonTouched;
        }

        PlayMuisc();
    }

    void OnUIButtonTouched(ButtonBase button) {
        if(button.buttonType == UIButtonType.ToPostOffice) {
            ResetMusicAtPostOffice();
        }
    }

    void ResetMusicAtPostOffice() {
        if (currentType != MusicType.Postoffice) {
            // A pending clip swap is cancelled so it cannot load the old type after this change.
            CancelInvoke("LoadAudioClip");

            currentType = MusicType.Village;
            PlayMuisc();
            StopBirdSounds();
        }
    }

    void OnDestroy() {
        // Without this, the static event would keep calling FadeOutMusic on this destroyed player.
        CustomLoader.OnStartLoadSequence -= FadeOutMusic;
    }

    void PlayMuisc() {
        // Stopping the string-started Load coroutine keeps an earlier load from overriding the
        // type just chosen.
        StopCoroutine("Load");

        if(player.GetComponent<AudioSource>().clip != null) {
            // Clips match by name against the enum's name. With switchTime 4, a change fades out
            // for 2 seconds, swaps the clip, then fades in for 2 seconds.
            if(player.GetComponent<AudioSource>().clip.name == currentType.ToString()) {
                player.SetRelativeVolume(0);
                player.GetComponent<AudioSource>().Play();
                player.FadeIn(switchTime / 2);
            } else {
                player.FadeOut(switchTime / 2, false);
                Invoke("LoadAudioClip", switchTime / 2);
            }
        } else {
            LoadAudioClip();
        }
    }

    void LoadAudioClip() {
        AudioClip clip = GetCurrentClip();
        if(clip == null) {
            StartCoroutine("Load");
        } else {
            player.GetComponent<AudioSource>().clip = clip;
            PlayMuisc();
        }
    }

    AudioClip GetCurrentClip() {
        AudioClip clip = null;

        foreach (AudioClip c in audioClipList) {
            if(c.name == currentType.ToString()) {
                clip = c;
                break;
            }
        }

        return clip;
    }

    IEnumerator Load() {
        AudioClip newClip = Resources.Load(musicSourcePath + currentType.ToString()) as AudioClip;
        yield return null;

        if(newClip != null) {
            player.GetComponent<AudioSource>().clip = newClip;
            PlayMuisc();
        } else {
            Debug.LogError("Music Player: no AudipClip " + currentType + " found at Resources/" + musicSourcePath + "!"); 
        }
    }

    void OnTriggerEnter(Collider c) {
        MusicTrigger musicTrigger = c.GetComponent<MusicTrigger>();

        if(musicTrigger != null && musicTrigger.Type != currentType) {
            currentType = musicTrigger.Type;

            CancelInvoke("LoadAudioClip");

            PlayMuisc();

            if(musicTrigger.Type == MusicType.Forest) {
                StartBirdSounds();
            } else {
                StopBirdSounds();
            }
        }
    }

    void StartBirdSounds() {
        AudioSource birdSound = SoundManager.PlayWithInspectorVolume("birds", "PandaOnBikeSounds");
        // Reschedules itself after the clip ends plus a random pause from
        // Mathf2.BetterRandomInt(3,7), until StopBirdSounds cancels it.
        Invoke("StartBirdSounds", birdSound.clip.length + Mathf2.BetterRandomInt(3,7));
    }

    void StopBirdSounds() {
        SoundManager.Stop("birds", "PandaOnBikeSounds", 1);
        CancelInvoke("StartBirdSounds");
    }

    void FadeOutMusic(CustomLoader loader) {
        player.FadeOut(1, false);
    }
}
