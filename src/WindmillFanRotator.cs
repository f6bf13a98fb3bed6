/*
 * Spins the fan about its local down axis at speed degrees per second while activated and plays a
 * windmill audio source; deactivation stops both.
 */
using UnityEngine;

public class WindmillFanRotator : ActivableObject
{
    public float speed;

    Transform myTransform;

    bool isActive;

    AudioSource windmillAudioSource;

    void Start()
    {
        myTransform = transform;

        // Takes the first AudioSource under the parent, siblings and this object included; the fan
        // needs a parent.
        windmillAudioSource = transform.parent.GetComponentInChildren<AudioSource>();

        // Called after the lookup so the initial deactivation can already stop the sound.
        base.Start();
    }

    void Update()
    {
        if (isActive)
        {
            myTransform.Rotate(Vector3.down, speed * Time.deltaTime, Space.Self);
        }
    }

    public override void ActivateObject()
    {
        isActive = true;

        PlayRotatingSound();

        base.ActivateObject();
    }

    public override void DeactivateObject()
    {
        isActive = false;
        StopPlayingSound();

        base.DeactivateObject();
    }

    private void PlayRotatingSound()
    {
        if (windmillAudioSource != null)
        {
            windmillAudioSource.Play();
        }
    }

    private void StopPlayingSound()
    {
        if (windmillAudioSource != null)
        {
            windmillAudioSource.Stop();
        }
    }
}
