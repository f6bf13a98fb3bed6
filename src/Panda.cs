using System.Collections;
using UnityEngine;

/// <summary>
/// The panda in the post office: it walks paths, looks, waves and takes the mail off the scale.
/// Its Animator sits on its own object, so the pick-up clips' TakeDeliverable event reaches it.
/// </summary>
public class Panda : MonoBehaviour {
	public enum WalkingAnimations {
		Walk,
		HoldGiftWalk
	}

	public delegate void PandaHandler();

	/// <summary>
	/// Raised when FollowPath reaches the end of its path.
	/// </summary>
	public event PandaHandler OnPathEnded;

	/// <summary>
	/// Raised when GetGift or GetPostcard has the mail in hand.
	/// </summary>
	public event PandaHandler OnDeliverableTaken;

	public LookObject head;
	public Transform hand;

	/// <summary>
	/// States the panda plays now and then while it idles.
	/// </summary>
	[SerializeField]
	string[] idleAnimations = new string[0];

	Animator pandaAnimator;
	Transform deliverable;

	void Awake() {
		pandaAnimator = GetComponent<Animator>();
	}

	void Start() {
		pandaAnimator.Play("Idle");
		StartCoroutine("PlayIdle");
	}

	IEnumerator PlayIdle() {
		while (idleAnimations.Length > 0) {
			yield return new WaitForSeconds(Random.Range(4f, 8f));
			pandaAnimator.CrossFade(idleAnimations[Random.Range(0, idleAnimations.Length)], 0.2f);
		}
	}

	/// <summary>
	/// Stops the idle animations cutting into what the panda plays next.
	/// </summary>
	public void StopPlayIdle() {
		StopCoroutine("PlayIdle");
	}

	/// <summary>
	/// The head stops looking time seconds from now; a later call replaces an earlier one.
	/// </summary>
	public void StopLookAtTarget(float time) {
		CancelInvoke("StopLooking");
		Invoke("StopLooking", time);
	}

	void StopLooking() {
		head.StopLookingAtTarget();
	}

	public void StartLookAtTarget(Transform target) {
		head.StartLookAtTarget(target);
	}

	public void Wave(bool wave) {
		pandaAnimator.CrossFade(wave ? "Wave" : "Idle", 0.2f);
	}

	/// <summary>
	/// Walks the path at speed units a second with the given walk, facing the way it goes.
	/// </summary>
	public void FollowPath(LeanTweenPath path, float speed, WalkingAnimations walkingAnimation) {
		Vector3[] points = path.vec3;
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
			length += Vector3.Distance(points[i - 1], points[i]);

		pandaAnimator.CrossFade(walkingAnimation.ToString(), 0.2f);
		LeanTweenParams pars = new LeanTweenParams();
		pars.orientToPath = true;
		pars.onComplete = "OnPathComplete";
		pars.onCompleteTarget = gameObject;
		LeanTween.move(gameObject, points, length / speed, pars.ToHash());
	}

	void OnPathComplete() {
		pandaAnimator.CrossFade("Idle", 0.2f);
		if (OnPathEnded != null) {
			OnPathEnded();
		}
	}

	/// <summary>
	/// Turns off the panda's touch.
	/// </summary>
	public void DeactivateClickable() {
		GetComponent<Collider>().enabled = false;
	}

	public void GetGift(ParcelBox box) {
		PickUp(box.transform, "GetGift");
	}

	public void GetPostcard(PostcardModel postcardModel) {
		PickUp(postcardModel.transform, "GetPostcard");
	}

	void PickUp(Transform mail, string animation) {
		deliverable = mail;
		pandaAnimator.CrossFade(animation, 0.2f);
	}

	/// <summary>
	/// Animation event of the pick-up: the mail goes into the hand.
	/// </summary>
	void TakeDeliverable() {
		deliverable.parent = hand;
		deliverable.localPosition = Vector3.zero;
		deliverable.localRotation = Quaternion.identity;
		if (OnDeliverableTaken != null) {
			OnDeliverableTaken();
		}
	}
}
