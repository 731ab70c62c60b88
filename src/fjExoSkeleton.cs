/*
 * Places this object at a parent Rigidbody's position each physics step, leading it slightly along
 * the body's velocity unless the body is kinematic. Clone copies the four anchor transforms onto
 * another instance.
 */
using UnityEngine;
using System;

[System.Serializable]
public class fjExoSkeleton : MonoBehaviour
{
	public Transform aimPosition;
	public Transform holdPosition;
	public Transform backPosition;
	public Transform forwardPosition;
	public Rigidbody parentRb;
	
	/// <summary>
	/// Copies only local position and rotation, so the clone's anchors keep their own parents.
	/// </summary>
	public virtual void Clone(fjExoSkeleton clone)
	{
		
		clone.aimPosition.localPosition=aimPosition.localPosition;
		clone.aimPosition.localRotation=aimPosition.localRotation;

		clone.holdPosition.localPosition=holdPosition.localPosition;
		clone.holdPosition.localRotation=holdPosition.localRotation;
		
		clone.backPosition.localPosition=backPosition.localPosition;
		clone.backPosition.localRotation=backPosition.localRotation;

		clone.forwardPosition.localPosition=forwardPosition.localPosition;
		clone.forwardPosition.localRotation=forwardPosition.localRotation;
		
	}
	public virtual void FixedUpdate(){
		float maxDistance=0.1f;

		if(parentRb.isKinematic==false)//for cloned exosked
		{
			Vector3 bodyVelocity=parentRb.velocity;
			Vector3 bodyMovement=bodyVelocity*0.03f;
			
			// The lead is velocity times 0.03, capped at 0.1 units. For example, 2 m/s gives 0.06,
			// while 10 m/s gives 0.3, which is clamped to 0.1.
			bodyMovement=(bodyMovement.magnitude<=maxDistance)?bodyMovement:bodyMovement.normalized*maxDistance;
			transform.position=parentRb.position+bodyMovement;
		}else//Rigidbody kinematic is enable
		{
			// A kinematic body gets no lead and is followed exactly.
			transform.position=parentRb.transform.position;
		}
	}
	
}
