/*
 * Switches Camera.main among three modes and records the current one in cameraMode, which starts
 * as FollowPanda. Follow mode gives the camera to SmartCamera and parents it under the
 * PandaFollower. Free mode gives it to FreeNavigator instead. Each switch turns the other
 * controller off, and Fixed turns both off.
 */
using UnityEngine;

public class CameraModeSwitcher : MonoBehaviour {
    public enum CameraMode { FollowPanda, Fixed, Free }

    public CameraMode cameraMode { get; private set; }

    Transform cameraParent;

    void Start() {
        cameraMode = CameraMode.FollowPanda;
    }

    public void SwitchToFreeNavigationMode() {
        cameraMode = CameraMode.Free;

        Camera.main.GetComponent<SmartCamera>().Deactivate();

        Camera.main.transform.parent = null;

        FreeNavigator.freeNavigator.followingCamera = Camera.main;
        FreeNavigator.freeNavigator.Activate();
    }

    public void FreezeCamera() {
        cameraMode = CameraMode.Fixed;

        FreeNavigator.freeNavigator.Deactivate();

        // The world position is read before SmartCamera.Deactivate and unparenting and written
        // back afterwards, so the camera stays where it was frozen.
        Vector3 position = Camera.main.transform.position;

        Camera.main.GetComponent<SmartCamera>().Deactivate();

        Camera.main.transform.parent = null;

        Camera.main.transform.position = position;

    }

    public void SwitchToFollowPandaMode() {
        cameraMode = CameraMode.FollowPanda;

        Camera.main.GetComponent<SmartCamera>().Activate();

        Camera.main.transform.parent = UnityObjectHelper.FindObjectByType<PandaFollower>().transform;

        FreeNavigator.freeNavigator.Deactivate();
    }
}
