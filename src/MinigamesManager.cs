/*
 * Keeps the selected minigame, animal, parcel, postcard and the deliverable currently on the scale
 * in one static instance that other scripts reach through minigamesManager. A second copy destroys
 * its own GameObject in Awake. OnDestroy clears the static field only when the registered instance
 * is the one being destroyed.
 */
using UnityEngine;

public class MinigamesManager : MonoBehaviour 
{
    [SerializeField]
	private MinigameType minigameTypeForTesting;

    public MinigameType minigameSelected {get;set;}
    public AnimalType animalSelected {get;set;}
    public Parcel parcelInCreation{ get; set;}
    public FillableBox currentFillableBox {get;set;}
    public Transform deliverableOnScale { get; set; }
    public PostcardType postcardType { get; set; }
    public Postcard postcardInCreation { get; set;}
	static public MinigamesManager minigamesManager;

	void Awake ()
	{
		if(minigamesManager == null){
			minigamesManager = this;
		}else{
			Destroy(this.gameObject);
		}
	}

    void OnDestroy()
    {
        if (minigamesManager == this)
        {
            minigamesManager = null;
        }
    }

    public bool isDeliverableOnScale
    {
        get
        {
            return deliverableOnScale != null;
        }

        private set
        {

        }
    }

    void Start()
    {
        minigameSelected = minigameTypeForTesting;
    }

    public void RemovePreviousDeliverableFromScale()
    {
        // A parcel box on the scale is destroyed. Any other deliverable has its PostcardModel
        // handed back to postcardInCreation. The reference is cleared in both cases.
        if (deliverableOnScale != null)
        {
            if(deliverableOnScale.GetComponent<ParcelBox>() != null)
            {
                Destroy(deliverableOnScale.gameObject);
            }
            else
            {
                PostcardModel postcardModel = deliverableOnScale.GetComponent<PostcardModel>();
                postcardInCreation.AttachPostcardModel(postcardModel);
            }

            deliverableOnScale = null;
        }
    }

    public void DeleteDeliverableFromScale()
    {
        if (deliverableOnScale != null)
        {
            // The reference is not cleared here. isDeliverableOnScale turns false only through
            // Unity's null comparison once the object is actually destroyed.
            Destroy(deliverableOnScale.gameObject);
        }
    }
}
