/*
 * Plays the door's Open or Close animator state with a matching sound; the open sound starts at
 * once, while the close sound waits 0.3 seconds.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    Animator doorAnimator;

    private void Awake()
    {
        doorAnimator = GetComponent<Animator>();
    }

    public void OpenDoor()
    {
        doorAnimator.Play("Open");

        SoundManager.Play("OpenDoor", string.Empty, 0.6f, false, 0f, 1f);
    }
    public void CloseDoor()
    {
        doorAnimator.Play("Close");
        // Invoke finds the method by its name string, so renaming PlayCloseDoorSound breaks the
        // delayed sound.
        Invoke("PlayCloseDoorSound", 0.3f);
    }

    private void PlayCloseDoorSound()
    {
        SoundManager.Play("CloseDoor", string.Empty, 0.6f, false, 0f, 1f);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
