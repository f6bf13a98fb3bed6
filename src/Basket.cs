/*
 * Stacks parcels on the bike in numbered floors of parcel holders and keeps them packed from floor
 * 0 upward. nextFloorToActivate is both the count of filled floors and the floor the next parcel
 * goes to. Each add activates that holder, attaches the parcel with one of three placements and
 * increments the counter. Each removal frees the parcel's holder, shifts the parcels above it down
 * and decrements the counter. The number of floors used is capped by
 * PostmanManager.maxCountAdressee.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Basket : MonoBehaviour
{
    public ParcelHolderOnBike[] parcelsHolderOnBike;
    /// <summary>
    /// Count of filled floors, and also the floor index the next add fills.
    /// </summary>
    private int nextFloorToActivate = 0;

    public void AddParcelLeantween(Parcel parcel)
    {
        // If the basket is full, or no holder has that floor number, the parcel is not placed and
        // the counter stays.
        if( nextFloorToActivate < PostmanManager.maxCountAdressee )
        {
            ParcelHolderOnBike parcelHolder = GetParcelHolderAtFloor( nextFloorToActivate );
            if( parcelHolder != null )
            {
                ActivateParcelFloor( parcelHolder );
                parcelHolder.AttachNewParcelBoxToHolderLeanTween( parcel );
                nextFloorToActivate++;
            }
        }
    }
    /// <summary>
    /// Same path as the LeanTween add, but attaches with the throwing placement.
    /// </summary>
    public void AddParcelThrowing(Parcel parcel)
    {
        if (nextFloorToActivate < PostmanManager.maxCountAdressee)
        {
            ParcelHolderOnBike parcelHolder = GetParcelHolderAtFloor(nextFloorToActivate);
            if (parcelHolder != null)
            {
                ActivateParcelFloor(parcelHolder);
                parcelHolder.AttachNewParcelBoxToHolderThrowing(parcel);
                nextFloorToActivate++;
            }
        }
    }


    /// <summary>
    /// Same path again, with the parcel attached at once and no tween.
    /// </summary>
    public void AddParcelDirectly( Parcel parcel )
    {
        if ( nextFloorToActivate < PostmanManager.maxCountAdressee )
        {
            ParcelHolderOnBike parcelHolder = GetParcelHolderAtFloor( nextFloorToActivate );
            if ( parcelHolder != null )
            {
                ActivateParcelFloor( parcelHolder );
                parcelHolder.AttachParcelBoxToHolderDirectly( parcel );
                nextFloorToActivate++;
            }
        }
    }

    public void RemoveParcel( Parcel parcel )
    {
        ParcelHolderOnBike parcelHolder = GetParcelHolderFromParcel( parcel );
        if( parcelHolder != null )
        {
            parcelHolder.RemoveParcelHold( false );
            // The shift runs before the decrement so its loop still reaches the top filled floor.
            // Example: floors 0 to 2 filled and floor 1's parcel removed: floor 2's parcel moves
            // to floor 1, then the count drops from 3 to 2.
            OffsetParcels();
            nextFloorToActivate--;
        }
    }
    public void RemoveParcelWithAnimation( Parcel parcel )
    {
        StartCoroutine( RemoveParcelWithAnimationCoroutine( parcel ) );
    }

    private IEnumerator RemoveParcelWithAnimationCoroutine( Parcel parcel )
    {
        ParcelHolderOnBike parcelHolder = GetParcelHolderFromParcel( parcel );
        if( parcelHolder != null )
        {
            parcelHolder.RemoveParcelHold( true );
            // Waits for the removal animation before shifting. The counter keeps its old value
            // until the whole coroutine ends, about 0.5 s plus 0.3 s per shifted parcel.
            yield return new WaitForSeconds( 0.5f );
            yield return StartCoroutine( OffsetParcelsWithAnimation() );
            nextFloorToActivate--;
        }
    }


    private void OffsetParcels()
    {
        // A parcel moves down when the floor below it is empty. Moving it empties its own floor,
        // so the gap climbs one floor per step until it reaches the top.
        for( int i = 1 ; i < nextFloorToActivate ; i++ )
        {
            ParcelHolderOnBike currentParcelHolder = GetParcelHolderAtFloor( i );
            ParcelHolderOnBike previousParcelHolder = GetParcelHolderAtFloor( i - 1 );
            if( previousParcelHolder.parcel == null )
            {
                Parcel parcel = currentParcelHolder.RemoveParcelHold( false );
                previousParcelHolder.AttachParcelBoxToHolderDirectly( parcel );
            }
        }
    }

    private IEnumerator OffsetParcelsWithAnimation()
    {
        for( int i = 1 ; i < nextFloorToActivate ; i++ )
        {
            ParcelHolderOnBike currentParcelHolder = GetParcelHolderAtFloor( i );
            ParcelHolderOnBike previousParcelHolder = GetParcelHolderAtFloor( i - 1 );
            if( previousParcelHolder.parcel == null )
            {
                Parcel parcel = currentParcelHolder.RemoveParcelHold( false );
                previousParcelHolder.AttachParcelBoxToHolderScaling( parcel );
                // Pauses only after a shift, so floors that need no move add no delay.
                yield return new WaitForSeconds( 0.3f );
            }
        }
    }

    private void ActivateParcelFloor( ParcelHolderOnBike aParcelHolderOnBike )
    {
        aParcelHolderOnBike.gameObject.SetActive( true );
    }
    private void DeactivateParcelFloor( ParcelHolderOnBike aParcelHolderOnBike )
    {
        aParcelHolderOnBike.gameObject.SetActive( false );
    }
    /// <summary>
    /// Matches each holder's floor field, not its array index, and returns null when no holder has
    /// that floor.
    /// </summary>
    private ParcelHolderOnBike GetParcelHolderAtFloor( int aFloor )
    {
        for( int i = 0 ; i < parcelsHolderOnBike.Length ; i++ )
        {
            if( parcelsHolderOnBike[i].floor == aFloor )
            {
                return parcelsHolderOnBike[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null when the parcel is on no holder, which makes both removal paths do nothing.
    /// </summary>
    private ParcelHolderOnBike GetParcelHolderFromParcel( Parcel parcel )
    {
        for( int i = 0 ; i < parcelsHolderOnBike.Length ; i++ )
        {
            if( parcelsHolderOnBike[i].parcel == parcel )
            {
                return parcelsHolderOnBike[i];
            }
        }
        return null;
    }
}
