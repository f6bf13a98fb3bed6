/*
 * Keeps a single instance that builds mail items for the bag and other callers. On Awake it takes
 * the gift, box and postcard generator components from its own game object. GenerateMail
 * dispatches on MailType, then sets the addressee and moves the result to the factory's position.
 * Parcels are built at runtime as a new game object with a Parcel component. For a parcel with a
 * gift, a random gift and a random box are attached when the generators produce them.
 */
using UnityEngine;

public class MailFactory : MonoBehaviour {
    [SerializeField]
    private Letter letterPrefab;

    private GiftGenerator giftGenerator;
    private ParcelBoxGenerator boxGenerator;
    private PostcardGenerator postcardGenerator;

    public static MailFactory mailFactory { get; private set; }


	private void Awake ()
    {
		// Unlike the bag, this instance is not kept across scene loads; a duplicate destroys its
		// whole game object.
		if( mailFactory == null)
        {
            mailFactory = this;

            // Each of these is null if that component is absent, and the matching public Generate
            // method then returns null.
            giftGenerator = GetComponent<GiftGenerator>();
            boxGenerator = GetComponent<ParcelBoxGenerator>();
            postcardGenerator = GetComponent<PostcardGenerator>();
        }
        else
        {
            Destroy( gameObject );
        }
	}

    private void OnDestroy()
    {
        if( mailFactory == this )
        {
            mailFactory = null;
        }
    }

    public IDeliverable GenerateMail( MailType mailType, AnimalType anAddressee )
    {
        IDeliverable deliverable = null;
        switch ( mailType )
        {
            case MailType.Postcard:
                deliverable = GenerateRandomPostcard();
                break;

            case MailType.Parcel:
                deliverable = GenerateParcel();
                break;

            case MailType.ParcelWithGift:
                deliverable = GenerateParcelWithGift();
                break;

            // An unknown type logs a warning and returns null, with no addressee set.
            default:
                Debug.LogWarning( "MailFactory : the mailType specified cannot be generated" );
                break;
        }

        if( deliverable != null )
        {
            deliverable.addressee = anAddressee;
            deliverable.transform.position = transform.position;
        }
        return deliverable;
    }

    public ParcelGift GenerateGift( GiftType giftType )
    {
        if( giftGenerator != null )
        {
            return giftGenerator.GenerateGift( giftType );
        }
        return null;
    }

    public ParcelBox GenerateBox( BoxType boxType )
    {
        if( boxGenerator != null )
        {
            return boxGenerator.GenerateParcelBox( boxType );
        }
        return null;
    }

    public Postcard GeneratePostcard( PostcardType postcardType )
    {
        if( postcardGenerator != null )
        {
            return postcardGenerator.GeneratePostcard( postcardType );
        }
        return null;
    }


    private IDeliverable GenerateRandomPostcard()
    {
        if( postcardGenerator != null )
        {
            return postcardGenerator.GenerateRandomPostcard();
        }
        return null;
    }

    private IDeliverable GenerateParcel()
    {
        // The parcel starts empty, with no box or gift, at the factory's position and rotation.
        GameObject parcelGo = new GameObject();
        parcelGo.name = "Parcel";
        Parcel parcel = parcelGo.AddComponent<Parcel>();

        parcel.transform.position = transform.position;
        parcel.transform.rotation = transform.rotation;

        return parcel;
    }

    private IDeliverable GenerateParcelWithGift()
    {
        Parcel parcel = (Parcel)GenerateParcel();

        ParcelGift gift = GetRandomParcelGift();
        // Unity truth test: the attach step is skipped when the generator returns nothing.
        if( gift )
        {
            parcel.AttachGift( gift );
        }

        ParcelBox box = GetRandomParcelBox();
        if( box )
        {
            parcel.AttachParcelBox( box );
        }

        return parcel;
    }

    private ParcelGift GetRandomParcelGift()
    {
        return giftGenerator.GenerateRandomGift();
    }
    private ParcelBox GetRandomParcelBox()
    {
        return boxGenerator.GenerateRandomBox();
    }
}
