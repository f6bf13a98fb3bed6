using UnityEngine;

/// <summary>
/// Anima events cinematic transfer.
/// </summary>
public class AnimaEventsCinematicTransfer : MonoBehaviour 
{
	/// <summary>
	/// The target cinematic.
	/// </summary>
	public Cinematic targetCinematic;

	/// <summary>
	/// Called when an animal takes the gift.
	/// </summary>
	public void OnAnimalTakeGiftFinished()
	{
		if(this.targetCinematic == null)
		{
			// The shared cinematic is used when no target is assigned. After that it is cached in
			// the field for later events.
			this.targetCinematic = Cinematic.cinematic;
		}

		this.targetCinematic.OnAnimalTakeGiftFinished();
	}

	/// <summary>
	/// Called when an animal takes the gift.
	/// </summary>
	public void TakeGiftFromBox()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.TakeGiftFromBox();
	}

	/// <summary>
	/// Called when the animal remove the box lid.
	/// </summary>
	public void RemoveBoxLid()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.RemoveBoxLid();
	}

	/// <summary>
	/// Called on animal reaction finished.
	/// </summary>
	public void OnAnimalReactionFinished()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.OnAnimalReactionFinished();
	}

	/// <summary>
	/// Called the on animal postcard taken.
	/// </summary>
	public void OnAnimalPostcardTaken()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.OnAnimalPostcardTaken();
	}

	/// <summary>
	/// Animals the started pose.
	/// </summary>
	public void OnAnimalStartedPose()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.OnAnimalStartedPose();
	}

	/// <summary>
	/// Takes care of card.
	/// </summary>
	public void TakeCareOfCard()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.TakeCareOfCard();
	}

	/// <summary>
	/// Animals the in pose animation.
	/// </summary>
	public void AnimalInPoseAnimation()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.AnimalInPoseAnimation();
	}	

	/// <summary>
	/// Called when the animal is back from the pose.
	/// </summary>
	public void AnimalBackFromPose()
	{
		if(this.targetCinematic == null)
		{
			this.targetCinematic = Cinematic.cinematic;
		}
		
		this.targetCinematic.AnimalBackFromPose();
	}
}
