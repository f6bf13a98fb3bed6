/*
 * Keeps a single bag that survives scene loads and holds the deliverables the player carries. It
 * also tracks which animal types on the map have nothing in the bag yet. AddDeliverable keeps at
 * most one deliverable per addressee, parents it under the bag, and drops the oldest once the
 * count passes PostmanManager.maxCountAdressee. FillBag tops the bag up with generated postcards.
 * Before each random pick, UpdateNotAddresseeAnimal syncs the tracked animals with
 * AnimalMapScenes.animalsOnMapTypeList and removes those already addressed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bag : MonoBehaviour
{
    /// <summary>
    /// The first Awake sets this instance and OnDestroy clears it; any later copy destroys its own
    /// game object.
    /// </summary>
    public static Bag bag { get; private set; }

    /// <summary>
    /// Deliverables being carried, oldest first, so index 0 is the one dropped on overflow. It is
    /// not serialized, so it starts empty.
    /// </summary>
    [System.NonSerialized]
    public List<IDeliverable> deliverableList = new List<IDeliverable>();
    /// <summary>
    /// Source holds every map animal type seen so far; remaining holds those with no deliverable in
    /// the bag.
    /// </summary>
    public CustomRandomList<AnimalType> notAdresseeAnimals { get; private set; }

    private void Awake()
    {
        if( bag == null )
        {
            bag = this;
            // Keeps the bag, and the deliverables parented under it, alive across scene loads.
            DontDestroyOnLoad( bag.gameObject );
            notAdresseeAnimals = new CustomRandomList<AnimalType>( new List<AnimalType>() );
        }
        else
        {
            Destroy( gameObject );
        }
    }

    private void OnDestroy()
    {
        if( bag == this )
        {
            bag = null;
        }

        // The bag owns its deliverables, so their game objects are destroyed along with it.
        for( int i = 0 ; i < deliverableList.Count ; i++ )
        {
            Destroy( deliverableList[i].gameObject );
        }
        deliverableList.Clear();
    }

    public IDeliverable GetDeliverableFor( AnimalType animalType )
    {
        return deliverableList.Find( o => o.addressee == animalType );
    }
    public bool ContainDeliverableFor( AnimalType animalType )
    {
        IDeliverable deliverableToGet = deliverableList.Find( o => o.addressee == animalType );
        // Unity truth test: false when Find returns nothing or the found object was destroyed.
        if( deliverableToGet )
        {
            return true;
        }
        return false;
    }
    public bool ContainDeliverable( IDeliverable deliverable )
    {
        return deliverableList.Contains( deliverable );
    }

    public AnimalType GetRandomNonAdressee()
    {
        // Resyncs with the map animals first, so a newly added animal can be picked.
        UpdateNotAddresseeAnimal();
        AnimalType animalType = notAdresseeAnimals.GetAny();
        // Puts the picked type into the remaining list again before returning it.
        notAdresseeAnimals.GetRemaining().Add( animalType );
        return animalType;
    }

    public void AddDeliverable( IDeliverable aDeliverable )
    {
        // Adding a deliverable that is already in the bag does nothing.
        if( !ContainDeliverable( aDeliverable ) )
        {
            // Only one deliverable per addressee: an older one for the same animal is destroyed
            // and replaced.
            if( ContainDeliverableFor( aDeliverable.addressee ) )
            {
                RemoveDeliverable( aDeliverable.addressee, true );
            }
            notAdresseeAnimals.RemoveFromRemaining( aDeliverable.addressee );
            deliverableList.Add( aDeliverable );
            aDeliverable.transform.parent = transform;
            aDeliverable.transform.localPosition = Vector3.zero;
            // Example: with a cap of 3 and A, B, C carried, adding D makes 4, so A is dropped. A
            // is unparented and its addressee goes back to remaining, but its game object is kept.
            if( deliverableList.Count > PostmanManager.maxCountAdressee )
            {
                RemoveDeliverable( deliverableList[0] );
            }
        }
    }

    public void RemoveDeliverable( AnimalType animalType, bool deleteGameObject = false )
    {
        IDeliverable deliverableToRemove = deliverableList.Find( o => o.addressee == animalType );
        if( deliverableToRemove )
        {
            RemoveDeliverable( deliverableToRemove, deleteGameObject );
        }
    }
    public void RemoveDeliverable( IDeliverable aDeliverable, bool deleteGameObject = false )
    {
        aDeliverable.transform.parent = null;
        notAdresseeAnimals.AddToRemaining( aDeliverable.addressee );
        deliverableList.Remove( aDeliverable );
        // The game object is destroyed only when asked; otherwise the caller is left with a
        // detached object.
        if( deleteGameObject )
        {
            Destroy( aDeliverable.gameObject );
        }
    }

    public void FillBag()
    {
        // Runs once per empty slot: with 1 carried and a cap of 3, it tries two postcards. An
        // iteration adds nothing while no map animals are known.
        for( int i = deliverableList.Count ; i < PostmanManager.maxCountAdressee ; i++ )
        {
            UpdateNotAddresseeAnimal();
            if( notAdresseeAnimals.GetSource().Count > 0 )
            {
                AnimalType animalType = notAdresseeAnimals.GetAny();
                IDeliverable deliverable = MailFactory.mailFactory.GenerateMail( MailType.Postcard, animalType );
                deliverable.transform.parent = transform;
                AddDeliverable( deliverable );
            }
        }
    }
    public void PutDeliverableBackInBag()
    {
        // Parcels leave the basket without animation and get their box re-attached. Then every
        // deliverable is reparented and moved to the bag's position.
        foreach (IDeliverable deliverable in deliverableList)
        {
            if (deliverable is Parcel)
            {
                ((Parcel)deliverable).RemoveFromBasket(false);
                ((Parcel) deliverable).AttachParcelBox(((Parcel)deliverable).parcelBox);
            }
            deliverable.transform.parent = transform;
            deliverable.transform.position = transform.position;
        }
    }

    private void UpdateNotAddresseeAnimal()
    {
        // Covers use on an instance whose Awake did not create the list.
        if( notAdresseeAnimals == null )
        {
            notAdresseeAnimals = new CustomRandomList<AnimalType>( new List<AnimalType>() );
        }

        UpdateMissingAnimalInTheList();

        // After the sync, removes from remaining every animal that a carried deliverable already
        // addresses.
        foreach( IDeliverable deliverable in deliverableList )
        {
            notAdresseeAnimals.RemoveFromRemaining( deliverable.addressee );
        }
    }


    private void UpdateMissingAnimalInTheList()
    {

        // Source only grows: animals already in it are skipped, and animals that leave the map are
        // never removed.
        if( AnimalMapScenes.animalsOnMapTypeList != null )
        {
            foreach( AnimalType animalType in AnimalMapScenes.animalsOnMapTypeList )
            {
                if( !notAdresseeAnimals.GetSource().Contains( animalType ) )
                {
                    notAdresseeAnimals.GetSource().Add( animalType );
                    notAdresseeAnimals.AddToRemaining( animalType );
                }
            }
        }
    }
}
