/*
 * A shakable tree that, through ProcessInteractable, passes itself to the interactable's
 * InteractTree. DropItemToPandaHead registers a fresh dropItemPrefab copy with
 * DroppedFruitsManager when hasFruit is set. It places the copy at a point built by
 * Vector3Helper.ModifyY from the panda head position and dropPoint's height. Particles play either
 * way.
 */
using UnityEngine;

public class TreeInteraction : ShakableObstacleInteraction {
    [SerializeField]
    GameObject dropItemPrefab;

    [SerializeField]
    Transform dropPoint;

    [SerializeField]
    ParticleSystem particles;

    public bool hasFruit;

    public override void ProcessInteractable (IInteractable interactableObj) {
        interactableObj.InteractTree (this);
    }

    public void DropItemToPandaHead () {
        // hasFruit is not changed here, so each call while it is true drops another item.
        if (hasFruit) {
            PlaceItemOverPanda (CreateDropItem ());
        }

        EmitParticles ();
    }

    GameObject CreateDropItem () {
        GameObject dropItem = Object.Instantiate (dropItemPrefab);

        // Instantiate appends "(Clone)" to the name, so the prefab's name is restored.
        dropItem.transform.name = dropItemPrefab.name;

        // Non-kinematic, so physics makes the item fall.
        dropItem.GetComponent<Rigidbody> ().isKinematic = false;

        DroppedFruit droppedFruit = dropItem.GetComponent<DroppedFruit> ();

        DroppedFruitsManager.droppedFruitsManager.AddFruit (droppedFruit);

        return dropItem;
    }

    void PlaceItemOverPanda (GameObject item) {
        var itemTransform = item.transform;

        Vector3 pandaHeadPosition = ZenleTixPostman.zenleTixPostman.pandaHeadPoint.position;

        var dropPosition = Vector3Helper.ModifyY (pandaHeadPosition, dropPoint.position.y);

        itemTransform.position = dropPosition;
    }

    void EmitParticles () {
        if (particles != null)
            particles.Play ();
    }
}
