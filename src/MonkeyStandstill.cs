/*
 * The idle monkey state between rides. It tweens the model and tempParent back to the poses
 * recorded in Awake over 0.2 s, then plays endRide and a 3-second idle loop with waving allowed.
 * Afterwards it picks the edge or slope skating state on the same GameObject as nextState and
 * reports the state finished.
 */
using System.Collections;
using UnityEngine;

public class MonkeyStandstill : MonkeyAnimalState
{
	public Transform tempParent;

	private Vector3 tempParentInitialPosition;
	private Quaternion tempParentInitialRotation;
	
	private MonkeySkateEdge SkateEdge;
	
	private MonkeySkateSlope SkateSlope;
	
	private Vector3 initialPosition;
	private Quaternion initialRotation;

	protected override void Awake()
	{
		base.Awake();
		SkateEdge = GetComponent<MonkeySkateEdge>();
		SkateSlope = GetComponent<MonkeySkateSlope>();

		// World poses captured at startup, which StandStill restores after each ride.
		initialPosition = modelAnimator.transform.position;
        initialRotation = modelAnimator.transform.rotation;
		tempParentInitialPosition = tempParent.position;
        tempParentInitialRotation = tempParent.rotation;
		
		EnterState = StandStill; 
	}

    public override void InterruptState()
    {
        // The base cleanup runs first here, before the sequences are stopped.
        base.InterruptState();

        pathAnimationSequence.Stop();
        pathAnimator.Play("Empty");

        modelAnimationSequence.Stop();
        modelAnimator.Play("Empty");

        StopAllCoroutines();

        waitingForWaving = false;
    }
	
	private IEnumerator StandStill()
	{
        canWave = true;

        LeanTween.move(modelAnimator.gameObject, initialPosition, 0.2f);
		// Rotation is tweened by euler angles, with an empty Hashtable of options.
		LeanTween.rotate(modelAnimator.gameObject, initialRotation.eulerAngles, 0.2f, new Hashtable());

        LeanTween.move(tempParent.gameObject, tempParentInitialPosition, 0.2f);
		LeanTween.rotate(tempParent.gameObject, tempParentInitialRotation.eulerAngles, 0.2f, new Hashtable());

        modelAnimationSequence.AddOnceAnimation("endRide", "OnEndRideFinished", 0.2f);
		modelAnimationSequence.AddLoopingAnimation("idle", 0.2f, 3.0f);
		modelAnimationSequence.PlaySequence();
		
		while(modelAnimationSequence.isRunning)
			yield return null;
		
		nextState = ChooseWay();
        StopLookingPanda();
        waitingForWaving = false;

        SendStateFinishEvent();
	}
	
	private AnimalState ChooseWay()
	{
        AnimalState way = null;

		// A result of 1 selects the rail-edge ride; any other value selects the slope ride.
		int choice = Mathf2.BetterRandomInt(0, 1);
		//Get next activity state randomly
		if(choice == 1) 
		{
            way = this.SkateEdge;
        }
        else
        {
            way = this.SkateSlope;
        }
		
		return way;
	}
}
