/*
 * Moves an object along a ballistic arc by stepping its velocity under a set gravity each
 * LateUpdate. The flight continues until the object falls to the target's height, then raises
 * OnThrowingFinished. The target-only StartThrow picks a launch velocity so the horizontal trip
 * takes `time` seconds. The other overload launches along a given direction. Pause and Resume stop
 * and restart the flight and keep its velocity.
 */
using UnityEngine;

public class BallThrower : MonoBehaviour {
	
	public delegate void ThrowingAbilityHandler();
	public event ThrowingAbilityHandler OnThrowingFinished;
	
	private bool start;
	private bool paused;
	private Vector3 velocity;
	/// <summary>
	/// Intended flight time in seconds, used only by the target-only StartThrow overload.
	/// </summary>
	public float time = 1f;
	public bool rotate = true;
	private Vector3 curGravity = new Vector3(0, -9.8f, 0);
	private Vector3 lastPosition;
	
	/// <summary>
	/// Horizontal speed for the current throw: horizontal distance divided by time.
	/// </summary>
	private float speedOnXZ = 1f;
	[SerializeField]
	private float minY = -10f;
	
	public bool IsRunning(){
		return start;
	}
	
	public Vector3 GetCurrentVelocity(){
		return velocity;	
	}
	
	public void StartThrow (Vector3 target, Vector3 gravity) {
		start = true;
		// The speed has to be set before CalculateVelocity, which divides the distance by it.
		SetSpeedBasedOnTime(target);
		curGravity = gravity;
		velocity = CalculateVelocity(target, gravity);
		minY = target.y;
		// Move starts every frame from this stored position.
		lastPosition = transform.position;
	}
	
	public void StartThrow (Vector3 startDir, Vector3 target, Vector3 gravity) {
		start = true;
		curGravity = gravity;
		velocity = 
		CalculateVeclocityByStartDirection(startDir, target, gravity);
		minY = target.y;
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (start)
			Move();
	}

	void SetSpeedBasedOnTime(Vector3 target){
		Vector3 difference = transform.position - target;
		// Zeroes Y, so this is the horizontal (XZ) distance, as in CalculateVelocity.
		float diffOnXZMagnitude = Vector3Helper.ModifyY(difference, 0f).magnitude;
		speedOnXZ = diffOnXZMagnitude / time;
	}
	
	/// <summary>
	/// Example: from (0,1,0) to (4,0,0) with time = 1 and gravity y = -9.8 gives d = 4, speedOnXZ =
	/// 4, flight time 1 and diffY = -1. Then speedY = -1 - 0.5·(-9.8)·1 = 3.9, so the velocity is
	/// (4, 3.9, 0), and after 1 s y = 1 + 3.9 - 4.9 = 0.
	/// </summary>
	Vector3 CalculateVelocity(Vector3 target, Vector3 gravity){
		Vector3 targetOnSameDimensionWithThis = target;
		targetOnSameDimensionWithThis.y = transform.position.y;
		float diffOnXZMagnitude = Vector3.Distance(transform.position, targetOnSameDimensionWithThis);
		
		float time = diffOnXZMagnitude / speedOnXZ;
		float diffY = target.y - transform.position.y;
		
		// Solves diffY = speedY·t + ½·g·t² for speedY.
		float speedY = diffY / time - 0.5f*gravity.y * time;
		
		return Vector3.up * speedY + (targetOnSameDimensionWithThis - transform.position).normalized * speedOnXZ;
	}
	
	Vector3 CalculateVeclocityByStartDirection(Vector3 startDir, Vector3 target, Vector3 gravity){
		Vector3 targetOnSameDimensionWithThis = target;
		targetOnSameDimensionWithThis.y = transform.position.y;
		float diffOnXZMagnitude = Vector3.Distance(transform.position, targetOnSameDimensionWithThis);
		
		float diffY = target.y - transform.position.y;
		
		// Angle in radians between the launch direction and the horizontal line to the target.
		float angle = (Vector3.Angle(startDir, (targetOnSameDimensionWithThis - transform.position).normalized))/180f*(Mathf.PI);
		// From x = v·cosθ·t and y = v·sinθ·t + ½·g·t², this is the horizontal speed v·cosθ; the
		// root is real only when diffY - d·tanθ has the same sign as gravity.y.
		float speed = diffOnXZMagnitude / Mathf.Sqrt(((diffY - diffOnXZMagnitude * Mathf.Tan(angle))/gravity.y*2));
		
		// Dividing by cosθ turns the horizontal speed into the launch speed along startDir.
		return speed / Mathf.Cos(angle) *  startDir.normalized;
	}
	
	private void Move(){
		// Restoring the stored world position first overrides any movement from elsewhere during
		// the frame, such as a moving parent, so the arc stays its own.
		transform.position = lastPosition;
		// Velocity is updated before position, so each step moves by the end-of-step velocity.
		velocity += curGravity * Time.deltaTime;
		Vector3 movement = velocity * Time.deltaTime;
		transform.position += movement;
		
		if (rotate)
			transform.forward = velocity.normalized;
		
		lastPosition = transform.position;

		// Requiring downward velocity keeps a throw that starts below the target height from
		// ending on its first frame.
		if (transform.position.y <= minY && velocity.y < 0){
			start = false;
			if (OnThrowingFinished != null){
				OnThrowingFinished();
			}
		}
	}
	
	public void Pause(){
		if (start){
			start = false;
			paused = true;
		}
		
	}
	
	/// <summary>
	/// Resumes only a flight stopped by Pause, so a throw that already landed stays finished.
	/// </summary>
	public void Resume(){
		if (paused){
			start = true;
			paused = false;
		}
	}
}
