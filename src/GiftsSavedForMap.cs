/*
 * Keeps a single instance, alive across scene loads, that holds one gift per animal type and the
 * world position where it was placed. Gifts are parented under this object, so they survive scene
 * loads with it. MoveAwayGifts shifts them all far off, and PutBackGifts restores their saved
 * positions. Fish bowl gifts replay their open animation whenever they are added or put back.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftsSavedForMap : MonoBehaviour
{
    public static GiftsSavedForMap giftsSavedForMap { get; private set; }

    private class GiftSavedAndPosition
    {
        public GiftSavedAndPosition( ParcelGift aGift , Vector3 aPosition )
        {
            gift = aGift;
            position = aPosition;
        }
        public ParcelGift gift { get; set; }
        public Vector3 position { get; set; }
    }

    /// <summary>
    /// One entry per animal type, created in Awake of the surviving instance.
    /// </summary>
    Dictionary<AnimalType, GiftSavedAndPosition> AnimalGiftDictionary;

    private void Awake()
    {
        if( giftsSavedForMap == null )
        {
            giftsSavedForMap = this;
            AnimalGiftDictionary = new Dictionary<AnimalType, GiftSavedAndPosition>();
            DontDestroyOnLoad( gameObject );
        }
        else
        {
            Destroy( gameObject );
        }

    }

    private void OnDestroy()
    {
        if ( giftsSavedForMap == this )
        {
            giftsSavedForMap = null;
        }
    }

    public void AddGiftToAnimal( ParcelGift gift, PostmanAnimal postmanAnimal)
    {
        if(!AnimalGiftDictionary.ContainsKey( postmanAnimal.animalType ) )
        {
            // The position is captured now, so the gift must already be placed before this call.
            AnimalGiftDictionary.Add( postmanAnimal.animalType, new GiftSavedAndPosition( gift, gift.transform.position) );
        }
        else
        {
            // A second gift for the same animal destroys the first and takes its slot.
            Destroy( AnimalGiftDictionary[postmanAnimal.animalType].gift.gameObject );
            AnimalGiftDictionary[postmanAnimal.animalType].gift = gift;
            AnimalGiftDictionary[postmanAnimal.animalType].position = gift.transform.position;
        }
        gift.transform.parent = transform;

        CheckIfFishAndAnimate( gift );
    }

    public void MoveAwayGifts()
    {
        foreach( AnimalType key in AnimalGiftDictionary.Keys )
        {
            ParcelGift gift = AnimalGiftDictionary[key].gift;
            // This is a relative move: each call adds another 1000 on every axis. PutBackGifts
            // uses the saved absolute position, so one put-back undoes any number of moves.
            gift.transform.position += new Vector3( 1000, 1000, 1000 );
        }
    }

    public void PutBackGifts()
    {
        foreach( AnimalType key in AnimalGiftDictionary.Keys )
        {
            AnimalGiftDictionary[key].gift.transform.position = AnimalGiftDictionary[key].position;
            CheckIfFishAndAnimate( AnimalGiftDictionary[key].gift );
        }
    }

    private void CheckIfFishAndAnimate( ParcelGift gift )
    {
        if( gift.giftType == GiftType.FishBowl )
        {
            // Expects fish bowl gifts to carry a GiftAnimator component.
            PlayGiftAnimation( gift.gameObject.GetComponent<GiftAnimator>() );
        }
    }

    private void PlayGiftAnimation( GiftAnimator aGiftAnimator )
    {
        aGiftAnimator.EnableAnimator();
        aGiftAnimator.PlayOpenAnim();
    }
}
