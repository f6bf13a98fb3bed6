/*
 * Deliverable made of a box and a gift, both parented under it. It moves between the bike basket,
 * the panda's and the animal's hands in the delivery cinematic, and the map. Basket placement goes
 * through the basket on the ZenleTixPostman instance. The hand methods move the box and raise
 * their event when it arrives. DiscoverDeliverable moves the gift into the animal's hand, destroys
 * the box, plays the reaction and raises the discovered event a second later. Because the box is
 * destroyed there, the hand methods must run before it.
 */
using UnityEngine;

public class Parcel : IDeliverable
{
    private AnimalInCinematic animalInCinematic;
    private PandaInCinematic pandaInCinematic;
    public ParcelBox parcelBox { get; set; }
    public ParcelGift parcelGift { get; set; }

    /// <summary>
    /// Set when the parcel is put in the basket; Awake starts it as false.
    /// </summary>
    public bool wasOnBike
    {
        get; set;
    }

    private void Awake()
    {
        wasOnBike = false;
    }

    private void Update()
    {
    }

    public override void RemoveLightProbe()
    {
        if(parcelBox != null)
        {
            // GetComponentsInChildren skips inactive children by default, so only active ones swap
            // their material.
            ChangeMaterialForMap[] tabForRemoveProbes = parcelBox.GetComponentsInChildren<ChangeMaterialForMap>();
            foreach(ChangeMaterialForMap changeMaterialForMap in tabForRemoveProbes)
            {
                changeMaterialForMap.ChangeMaterial();
            }
        }

        if(parcelGift != null)
        {
            ChangeMaterialForMap[] tabForRemoveProbes = parcelGift.GetComponentsInChildren<ChangeMaterialForMap>();
            foreach(ChangeMaterialForMap changeMaterialForMap in tabForRemoveProbes)
            {
                changeMaterialForMap.ChangeMaterial();
            }
        }
    }

    public override void DisplayStamp( AnimalType animalType )
    {
        if( parcelBox != null )
        {
            parcelBox.DisplayStamp( animalType );
        }
    }

    public void AttachGift( ParcelGift gift )
    {
        // Parented and snapped to the parcel's origin; the gift keeps its own rotation.
        gift.transform.parent = transform;
        gift.transform.position = transform.position;

        parcelGift = gift;
    }

    public void AttachParcelBox( ParcelBox box )
    {
        box.transform.parent = transform;
        box.transform.position = transform.position;

        parcelBox = box;
    }

    /// <summary>
    /// Only the pieces that still exist are re-parented.
    /// </summary>
    public void ResetGiftAndBoxAsChildren()
    {
        if( parcelGift )
        {
            parcelGift.transform.parent = transform;
        }
        if( parcelBox )
        {
            parcelBox.transform.parent = transform;
        }
    }

    public void PositionGiftOnMapForAnimal( PostmanAnimal postmanAnimal )
    {
        if( parcelGift != null )
        {
            // Placed before saving, because GiftsSavedForMap records the gift's position at the
            // moment it is added.
            parcelGift.PlaceOnMap( postmanAnimal.giftPosition );
            GiftsSavedForMap.giftsSavedForMap.AddGiftToAnimal( parcelGift, postmanAnimal );
        }
    }

    public void PutInBasket( bool directly)
    {
        if (directly)
        {
            ZenleTixPostman.zenleTixPostman.basket.AddParcelDirectly(this);
        }
        else
        {
            ZenleTixPostman.zenleTixPostman.basket.AddParcelLeantween(this);
        }
        wasOnBike = true;
    }

    public void RemoveFromBasket(bool WithAnimation)
    {
        if(WithAnimation)
        {
            ZenleTixPostman.zenleTixPostman.basket.RemoveParcelWithAnimation( this );
        }
        else
        {
            ZenleTixPostman.zenleTixPostman.basket.RemoveParcel( this );
        }
        
    }

    public override void SetInCinematicPandaHand( PandaInCinematic pandaInCinematic , bool WithAnimation = false )
    {
        if ( WithAnimation )
        {
            LeanTweenParams moveParameter = new LeanTweenParams();
            // LeanTween calls the named method on this game object when the tween ends, so
            // renaming OnGiftInPandaHand stops the event.
            moveParameter.onComplete = "OnGiftInPandaHand";
            moveParameter.onCompleteTarget = gameObject;
            // Only the box moves on this path; it is not parented to the hand.
            LeanTween.move( parcelBox.gameObject, pandaInCinematic.pandaHand.position, 1f ,moveParameter.ToHash());
        }
        else
        {
            parcelBox.transform.parent = null;
            // Local values are set after reparenting, so the box sits at the hand's origin with no
            // extra rotation and unit scale relative to the hand.
            parcelBox.transform.parent = pandaInCinematic.pandaHand;
            parcelBox.transform.localRotation = Quaternion.identity;
            parcelBox.transform.localPosition = Vector3.zero;
            parcelBox.transform.localScale = Vector3.one;
            parcelBox.ChangeLidPosToClosed();
            OnGiftInPandaHand();
        }
    }

    private void OnGiftInPandaHand()
    {
        SendOnDeliverableInPandaHand();
    }

    public override void SetInCinematicAnimalHand( AnimalInCinematic animalInCinematic, bool WithAnimation = true )
    {
        if ( WithAnimation )
        {
            LeanTweenParams moveParameter = new LeanTweenParams();
            moveParameter.onComplete = "OnGiftInAnimalHand";
            moveParameter.onCompleteTarget = gameObject;
            LeanTween.move( parcelBox.gameObject, animalInCinematic.handTransform.position, 1f, moveParameter.ToHash() );
        }
        else
        {
            parcelBox.transform.parent = null;
            // The scale is set while unparented, so it is a world scale of 3. Assigning the parent
            // keeps world position, rotation and scale, so the box keeps that size in the hand.
            parcelBox.transform.localScale = Vector3.one * 3;
            parcelBox.transform.position = animalInCinematic.handTransform.position;
            parcelBox.transform.parent = animalInCinematic.handTransform;
            OnGiftInAnimalHand();
        }
    }

    private void OnGiftInAnimalHand()
    {
        SendOnDeliverableInAnimalHand();
    }

    public override void DiscoverDeliverable( AnimalInCinematic animalInCinematic, PandaInCinematic pandaInCinematic )
    {
        // Stored for the reaction step that follows.
        this.animalInCinematic = animalInCinematic;
        this.pandaInCinematic = pandaInCinematic;
        PlayGiftAppearition();
    }

    private void PlayGiftAppearition()
    {
        parcelGift.transform.parent = animalInCinematic.handTransform;
        parcelGift.transform.position = animalInCinematic.handTransform.position;
        parcelGift.transform.rotation = animalInCinematic.handTransform.rotation;
        
        // After this, parcelBox refers to a destroyed object, so the hand methods and DisplayStamp
        // can no longer use it.
        Destroy( parcelBox.gameObject );

        animalInCinematic.PlayReaction( parcelGift.reactionType );
        // Called by name after one second, so renaming OnReactionPlayed stops the discovered
        // event.
        Invoke( "OnReactionPlayed", 1f );
    }
    private void OnReactionPlayed()
    {
        SendOnDeliverableDiscovered();
    }
}
