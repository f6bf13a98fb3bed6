/*
 * Plays monkey skating sounds by clip name in the MonkeyInMapSounds group. Jumping onto the rail
 * first stops the ground-ride sound.
 */
using UnityEngine;

public class MonkeyInMapSoundSoundManager : MonoBehaviour
{
    public void PlayOnJumpRailSound()
    {
        StopPlayingGroundSound();
        SoundManager.PlayWithInspectorVolume("jumpontotrail", "MonkeyInMapSounds");
    }

    public void PlayLandingSound()
    {
        SoundManager.PlayWithInspectorVolume("skatelanding", "MonkeyInMapSounds");
    }

    public void PlayRailSlidingSound()
    {
        SoundManager.PlayWithInspectorVolume("skateontrail", "MonkeyInMapSounds");
    }

    public void PlayRampSound()
    {
    }

    public void PlayGroundRideSound()
    {
        SoundManager.PlayWithInspectorVolume("skateonground", "MonkeyInMapSounds");
    }

    public void StopPlayingGroundSound()
    {
        // Passes only the clip name; the play calls above also pass the group.
        SoundManager.Stop("skateonground");
    }
}
