/*
 * Holds at most one parcel on a bike, with four ways to attach its box: a pop-up from
 * parcelOriginTransform, a scale-in at the holder, a throw, or an instant snap. Each attach method
 * refuses with a warning while parcel is set, and RemoveParcelHold is what frees the holder. Tween
 * callbacks that finish an attach check parcel first, so a removal during the tween skips the
 * final parenting.
 */
using UnityEngine;

public class ParcelHolderOnBike : MonoBehaviour {

    [SerializeField]
    int _floor = 0;

    /// <summary>
    /// The empty setter discards assignments; the value comes only from the serialized field.
    /// </summary>
    public int floor { get { return _floor; } private set { } }

    public Transform parcelOriginTransform;

    public Parcel parcel { get; private set; }

    /// <summary>
    /// Needs parcel set first, as both helpers read it; the box pops up at parcelOriginTransform
    /// and OnBoxAppeared then carries it to the holder.
    /// </summary>
    public void AttachNewParcelBoxToHolderLeanTween(Parcel aParcel) {

        if (parcel == null) {
            parcel = aParcel;
            this.PlaceParcelBoxAboveBike();
            this.PlayScalingAnimation();
        } else {
            Debug.LogWarning("The parcel holder already contains a parcel");
        }

    }


	public void AttachParcelBoxToHolderScaling(Parcel aParcel) {
	    if(parcel == null) {
            parcel = aParcel; 
            // The box grows from zero to 1.794 in 0.5 s at the holder's world position, and is
            // only parented in OnBoxScaled when the tween ends.
            parcel.parcelBox.transform.position = transform.position;
            parcel.parcelBox.transform.localScale = Vector3.zero;

            LeanTweenParams par = new LeanTweenParams();
	        // Callbacks are named by string, so this must match the method name.
	        par.onComplete = "OnBoxScaled";
	        par.onCompleteTarget = gameObject;
	        par.easeType = LeanTweenType.easeOutBounce;
	
            LeanTween.scale(parcel.parcelBox.gameObject, 1.794f * Vector3.one, 0.5f, par.ToHash());

        } else {
            Debug.LogWarning("The parcel holder already contains a parcel");
        }
    }

    void OnBoxScaled() {
        if (parcel == null)
            return;
        parcel.parcelBox.transform.parent = transform;
    }

    public void AttachNewParcelBoxToHolderThrowing(Parcel aParcel) {
	    if(parcel == null)
	    {
	        parcel = aParcel;

	        BallThrower ballThrower = parcel.parcelBox.gameObject.AddComponent<BallThrower>();
	        // The lambda captures this thrower, so the finished throw removes exactly the
	        // component added here.
	        ballThrower.OnThrowingFinished += () => HandleOnThrowingFinished(ballThrower);
	        ballThrower.time = 0.4f;
	        ballThrower.rotate = false;

	        ballThrower.StartThrow( transform.position, new Vector3(0, -9.8f, 0));

	        // Parenting right away keeps the box with the holder while its tweens run: rotation to
	        // zero over 1 s, scale to 3.29 over 0.4 s.
	        parcel.parcelBox.transform.parent = transform;

	        LeanTweenParams par = new LeanTweenParams();
	        par.easeType = LeanTweenType.easeOutCubic;
	        LeanTween.rotateLocal(parcel.parcelBox.gameObject, Vector3.zero, 1 , par.ToHash());


            LeanTween.scale( parcel.parcelBox.gameObject, 3.29f * Vector3.one, 0.4f, par.ToHash());
	    }else{
	        Debug.LogWarning( "The parcel holder already contains a parcel");
	    }
	}

	void HandleOnThrowingFinished (BallThrower ballThrower)
	{
	    Destroy(ballThrower);
	}

    public void AttachParcelBoxToHolderDirectly(Parcel aPparcel)
    {
        if (parcel == null)
        {

            parcel = aPparcel;

            // Unparenting first makes the scale of 3 a world scale, which the reparenting then
            // keeps.
            parcel.parcelBox.transform.parent = null;
            parcel.parcelBox.transform.position = this.transform.position;
            parcel.parcelBox.transform.localScale = 3f * Vector3.one;
            parcel.parcelBox.transform.parent = this.transform;
            parcel.parcelBox.transform.localRotation = Quaternion.Euler(Vector3.zero);


        }
        else
        {
            Debug.LogWarning("The parcel holder " + this.floor + " already contains a parcel");
        }

    }

    /// <summary>
    /// Returns the held parcel, or null when empty; the box is not unparented, and with animation
    /// it shrinks to zero over 0.5 s.
    /// </summary>
    public Parcel RemoveParcelHold(bool WithAnimation) {
        Parcel tmpParcel = null;
        if (parcel != null)
        {
            tmpParcel = parcel;
            parcel = null;
            if (WithAnimation)
            {
                LeanTween.scale(tmpParcel.parcelBox.gameObject, Vector3.zero, 0.5f);
            }
        }
        return tmpParcel;
    }

    void PlaceParcelBoxAboveBike() {
        // Unparented, the box does not follow the bike until OnBoxAppeared parents it.
        parcel.parcelBox.transform.parent = null;
        parcel.parcelBox.transform.position = parcelOriginTransform.position;
        parcel.parcelBox.transform.rotation = parcelOriginTransform.rotation;
    }

    void PlayScalingAnimation()
    {
        parcel.parcelBox.transform.localScale = Vector3.zero;

        LeanTweenParams par = new LeanTweenParams();

        par.easeType = LeanTweenType.easeOutBounce;
        par.onComplete = "OnBoxAppeared";
        par.onCompleteTarget = gameObject;

        LeanTween.scale(parcel.parcelBox.gameObject, 1.794f * Vector3.one, 1, par.ToHash());
    }

    void OnBoxAppeared()
    {
        // A parcel removed while it was scaling is no longer this holder's to place.
        if (parcel == null)
            return;

        parcel.parcelBox.transform.parent = transform;

        LeanTweenParams par = new LeanTweenParams();
        par.easeType = LeanTweenType.easeOutBounce;

        // Position and local rotation both bounce over 1 s; the target is the holder's position
        // when the tween starts.
        LeanTween.move(parcel.parcelBox.gameObject, transform.position, 1, par.ToHash());

        LeanTween.rotateLocal(parcel.parcelBox.gameObject, Vector3.zero, 1, par.ToHash());

    }

}
