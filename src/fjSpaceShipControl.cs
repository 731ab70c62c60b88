/*
 * Flies a rigidbody ship from ShipInput values. On each fixed step while inFlight, UpdateFlight2
 * turns the input into a target orientation held by a helper transform and into a smoothed forward
 * speed, and Move applies both. The first collision during flight ends the flight and records the
 * impact point and deathTime.
 */
using UnityEngine;


[System.Serializable]
public class ShipInput {
	public float acceleration;
	public float pitch;
	public float yaw;
	public float roll;
	public bool leftBumper;
	public bool rightBumper;
}

[System.Serializable]
public class fjSpaceShipControl : MonoBehaviour {

	protected float altitude;
	public float engineStrength = 1;
	public bool inFlight = false;
	protected Transform myLocation;
	
	public float startSpeedFact = 0;
	public float startSpeedFactTarget = 0;
	
	
	
	public ShipInput input;
	
	
	public float deathTime = 0;
	public Vector3 impactpoint = Vector3.zero;
	
	// Use this for initialization
	public virtual void Start () {
		GameObject go = new GameObject("mylocation");
		myLocation = go.transform;
		myLocation.position = transform.position;
		myLocation.rotation = transform.rotation;
	}
	
	public virtual void StartControlled () {
		rigidbody.isKinematic = false;
	}
	
	public virtual void OnCollisionEnter (Collision collisionInfo) {
		ProcessCollision(collisionInfo);
	}
	
	public virtual void ProcessCollision (Collision collisionInfo) {
		if(!inFlight)
			return;
		
		ContactPoint contact = collisionInfo.contacts[0];
		impactpoint = contact.point;
		inFlight = false;
		deathTime = Time.time;
	}
	
	public virtual void FixedUpdate () {
		if(!inFlight)
			return;
		
		
		
		UpdateFlight2();
		
		float maxRadius = 20000;
		// At full throttle engineStrength approaches 1.1 and startSpeedFact approaches 15, giving
		// about 16.5 units forward per step; the step is dropped if it would end more than 20000
		// units from the origin.
		Vector3 deltaPosition = transform.forward * engineStrength * startSpeedFact;
		if(!((transform.position + transform.forward * engineStrength * startSpeedFact).magnitude <= maxRadius))
			deltaPosition = new Vector3(0,0,0);
		
		// Move applies this as current * (Inverse(current) * target), which sets the body's
		// rotation to myLocation's rotation.
		Move(deltaPosition, Quaternion.Inverse(transform.rotation) * myLocation.rotation, new Vector3(0,0,0));
	}
	
	public virtual void Move (Vector3 deltaPosition, Quaternion deltaRotation, Vector3 inputVector) {
		rigidbody.rotation = rigidbody.rotation * deltaRotation;
		
		Vector3 force = deltaPosition;
		if(rigidbody.isKinematic)
			transform.position = transform.position + force;
		else
			rigidbody.velocity = force/Time.deltaTime;
	}
	
	public virtual void LateUpdate () {
		if(!inFlight)
			return;
		
		
		
		UpdateEngineTrails ();
	}
	
	public virtual void UpdateFlight2 () {
		myLocation.position = transform.position;
		
		if(input.acceleration > 0.1f || input.acceleration < -0.1f)
			startSpeedFactTarget = 15;
		// Each step closes 3% of the gap, so going from 0 toward 15 the first step gives 0.45;
		// once any throttle beyond ±0.1 is seen, this class keeps the target at 15.
		startSpeedFact += (-startSpeedFact + startSpeedFactTarget) * 0.03f;
		
		// Eases 10% toward 0.2 plus throttle: with throttle 0.9 the target is 1.1, and from 1 the
		// next value is 1.01.
		engineStrength += (-engineStrength + (0.2f + input.acceleration)) * 0.1f;
		
		myLocation.RotateAround(myLocation.position, myLocation.forward, input.roll);
		myLocation.RotateAround(myLocation.position, myLocation.up, input.yaw);
		myLocation.RotateAround(myLocation.position, myLocation.right, input.pitch);
	}

	public virtual void UpdateEngineTrails () {
	}
	
	public virtual void Main () {
	}
}
