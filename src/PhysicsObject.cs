/*
 * Turns hard collisions into a 0 to 1 strength for the overridable actionTriggered.
 */
using UnityEngine;

[System.Serializable]
public class PhysicsObject : MonoBehaviour
{
	public float evtTheshold = 8f;
	public float evtMaximum = 20f;
	public bool requireRigidbody = true;
	
	public virtual void Start () {
		
	}
	
	public virtual void OnCollisionEnter(Collision collisionInfo) {
		
		if(collisionInfo.rigidbody!=null || !requireRigidbody) {
			if(collisionInfo.relativeVelocity.magnitude>evtTheshold) {
				// Excess speed is divided by evtMaximum: speed 18 gives (18-8)/20 = 0.5, and 28 or
				// more clamps to 1.
				float normalZeroOne = (collisionInfo.relativeVelocity.magnitude-evtTheshold) /evtMaximum;
				normalZeroOne = Mathf.Clamp(normalZeroOne, 0, 1f);
				actionTriggered(normalZeroOne);
			}
		}
	}
	
	public virtual void actionTriggered(float colMag){
		
	}
	
}
