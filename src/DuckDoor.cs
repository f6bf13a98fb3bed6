/*
 * Swings a door object open and closed with LeanTween rotations, plays fence sounds and two
 * looping duck sounds, and raises OnDoorOpen or OnDoorClose when the swing's tween completes. The
 * open and closed angles are captured on the first OpenDoor call. ResetDoors uses a different
 * snapshot: the local rotation taken in Start.
 */
using UnityEngine;

public class DuckDoor : MonoBehaviour{

	public GameObject door;
    public Transform doorOpenRotation;

    private Vector3 openAngle;
    private Vector3 closeAnlge;

    private bool initialized;

    private Quaternion doorDefaultRot;

    private void Start()
    {
       doorDefaultRot = door.transform.localRotation;
    }

    /// <summary>
    /// Both angles are world-space euler angles, taken once because the initialized flag blocks
    /// later calls. The closed angle is whatever rotation the door has at the first OpenDoor.
    /// </summary>
    private void Initialize()
    {
        initialized = true;

        closeAnlge = door.transform.eulerAngles;
        openAngle = doorOpenRotation.eulerAngles;
    }

	public void OpenDoor()
	{
        if(!initialized)
        {
            Initialize();
        }

        LeanTweenParams hash = new LeanTweenParams();
        hash.easeType = LeanTweenType.easeOutBack;
        // Names the method OnOpenDoorFinish on onCompleteTarget, this component's own GameObject.
        // That method raises OnDoorOpen.
        hash.onComplete = "OnOpenDoorFinish";
        hash.onCompleteTarget = gameObject;

        LeanTween.rotate(door, openAngle, 0.6f, hash.ToHash());

        SoundManager.PlayWithInspectorVolume("fenceOpen", "PigInMapSounds");

        PlayDuckSounds();
	}

    public delegate void DoorHandler();
    public event DoorHandler OnDoorOpen;

    public void PlayDuckSounds()
    {
        PlayLoop1();
        // The second loop starts 0.8 s after the first. StopDuckSound cancels this pending invoke
        // so the loop cannot start after the door has closed.
        Invoke("PlayLoop2", 0.8f);
    }

    public void StopDuckSound()
    {
        SoundManager.Stop("duck_loop1", "PigInMapSounds", 0.5f);
        SoundManager.Stop("duck_loop2", "PigInMapSounds", 0.5f);
        CancelInvoke("PlayLoop2");
    }

    void PlayLoop1()
    {
        SoundManager.PlayWithInspectorVolume("duck_loop1", "PigInMapSounds", true);
    }

    void PlayLoop2()
    {
        SoundManager.PlayWithInspectorVolume("duck_loop2", "PigInMapSounds", true);
    }

    void OnOpenDoorFinish()
    {
        if(OnDoorOpen != null)
        {
            OnDoorOpen();
        }  
    }

    public event DoorHandler OnDoorClose;

    /// <summary>
    /// closeAnlge is assigned only in Initialize, which only OpenDoor triggers.
    /// </summary>
    public void CloseDoor()
    {
        LeanTweenParams hash = new LeanTweenParams();
        hash.easeType = LeanTweenType.easeInBack;
        // Names OnOpenCloseFinish, which raises OnDoorClose.
        hash.onComplete = "OnOpenCloseFinish";
        hash.onCompleteTarget = gameObject;
        LeanTween.rotate(door, closeAnlge, 0.6f, hash.ToHash());
        SoundManager.PlayWithInspectorVolume("fenceClose", "PigInMapSounds");
        
        StopDuckSound();
	}

    public void ResetDoors()
    {
        // The swings run on door, so their tweens are cancelled there.
        LeanTween.cancel(door);
        // Restores the local rotation from Start, not the world angle captured in Initialize.
        door.transform.localRotation = doorDefaultRot;
    }
	
	void OnOpenCloseFinish()
    {
        if(OnDoorClose != null)
        {
            OnDoorClose();
        }
    }
}
