/*
 * Scripts the panda leaving the post office. After the panda waves toward the main camera, it
 * walks to the scale, picks up the deliverable lying there, then walks out while the door opens
 * and the map level loads. Each step is chained either by an Invoke delay or by subscribing to a
 * panda event, and each handler unsubscribes itself when it runs. The kind of deliverable found on
 * the scale decides which walking animation is used for leaving.
 */
using UnityEngine;

public class LeavePostofficeScene : IPostmanScene
{
    public  Camera sceneCamera;

    public Renderer[] renderersToHide;

    public Panda panda;
    public Toto toto;

    public LeanTweenPath getGiftPath;
    public LeanTweenPath leavePostofficePath;

    public Door door;

    public Transform totoLookPandaTarget;

    private Panda.WalkingAnimations leavingPOWalkingAnimation;

    private PostcardModel postcardModel;

    public override void InitializeScene()
    {
        InGameUIPostoffice.inGameUIPostoffice.HideButton(UIButtonType.BackPOMainScene, true);
        HideRenderers();
        panda.DeactivateClickable();
    }

    public override void StartScene()
    {
        panda.StopPlayIdle();
        panda.StopLookAtTarget(3f);
        panda.StartLookAtTarget(Camera.main.transform);
        panda.Wave(true);

        Invoke("ReachDeliverable", 1f);
    }

    private void ReachDeliverable()
    {
        // OnDeliverableReached removes this subscription itself, so reaching the end of the path
        // triggers the pickup once.
        panda.OnPathEnded += OnDeliverableReached;

        toto.LookAtTarget(totoLookPandaTarget, 12f, 6f);
        panda.StopLookAtTarget(8f);
        panda.StopPlayIdle();

        panda.FollowPath(getGiftPath, 1.3f, Panda.WalkingAnimations.Walk);
    }

    private void OnDeliverableReached()
    {
        panda.OnPathEnded -= OnDeliverableReached;
        panda.OnDeliverableTaken += HandleOnDeliverableTaken;

        ParcelBox openedBox = MinigamesManager.minigamesManager.deliverableOnScale.GetComponent<ParcelBox>();
        postcardModel = MinigamesManager.minigamesManager.deliverableOnScale.GetComponent<PostcardModel>();
       

        // A parcel box is checked first, so it wins if both components are present. If neither is
        // found, only a warning is logged and no pickup is started.
        if (openedBox != null)
        {
            leavingPOWalkingAnimation = Panda.WalkingAnimations.HoldGiftWalk;

            panda.GetGift(openedBox);
        }
        else if (postcardModel != null)
        {
            leavingPOWalkingAnimation = Panda.WalkingAnimations.Walk;

            panda.GetPostcard(postcardModel);
        }
        else
        {
            Debug.LogWarning("No Postcard Neither Box has been found on Scale");
        }

        
    }

    private void HandleOnDeliverableTaken()
    {
        // postcardModel is filled at the pickup step whenever the scale object has a
        // PostcardModel, even when the box branch was taken. In that case the postcard is attached
        // here too.
        if (postcardModel != null)
        {
            MinigamesManager.minigamesManager.postcardInCreation.AttachPostcardModel(postcardModel);
        }

        panda.OnDeliverableTaken -= HandleOnDeliverableTaken;

        panda.FollowPath(leavePostofficePath, 1.3f, leavingPOWalkingAnimation);

        // These delays count from the start of the walk out. The door opens at 0.5 s, Toto turns
        // to the camera at 1.5 s and the map level loads at 2.5 s, whether or not the path has
        // finished by then.
        Invoke("OpenDoor", 0.5f);

        Invoke("TotoLookBack", 1.5f);

        Invoke("LeavePostoffice", 2.5f);
    }

    private void OpenDoor()
    {
        door.OpenDoor();
    }

    private void TotoLookBack()
    {
        toto.LookAtTarget(Camera.main.transform, 12f, 6f);
    }

    private void HideRenderers()
    {
        foreach(var rendererToHide in renderersToHide)
        {
            rendererToHide.enabled = false;
        }
    }

    private void LeavePostoffice()
    {
        PostmanLoader.LoadLevel(PostmanLoader.LevelType.MapLevel);
    }

    public override SceneType GetSceneType()
    {
        return (SceneType.LeavePostofficeScene);
    }

    public override Camera GetCamera()
    {
        return (sceneCamera);
    }
}
