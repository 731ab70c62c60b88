using UnityEngine;
using System.Collections;

public delegate void callbackCarry(fjFrogData fd);

[System.Serializable]
public class fjCarryItem : MonoBehaviour
{
	private System.Collections.ArrayList callbacks = new System.Collections.ArrayList();
	protected bool activated=false;
	protected fjFrogData frogData;
	protected fjCharacterRagdollFrog character; 
	protected  fjCharacterInteraction characterInteraction;
	public float maxFrameMove = 0.3f;
	public float angleForce = 4;
	public float rotSpeed = 500;
	protected  fjFrogItemPlacement itemPlacement;
	protected fjExoSkeleton exoSkeleton;
	public GameObject exoSkeletonDefinition;
	protected bool forceShootPosition;
	protected bool canShoot;
	public bool useAimDirection = true;

	
	/// <summary>
	/// The body is made kinematic and non-colliding before the callbacks run, and at least one
	/// physics step passes first so the item can settle.
	/// </summary>
	public virtual System.Collections.IEnumerator StartCarry(fjFrogData fd)
	{
		//save the frog data object no matter wheter you are a ragdoll or not ragdoll
		frogData = fd;
		character = frogData.GetCharacter();
		// this is use to pick an item up
		characterInteraction = character.GetCharacterInteraction();
		
		// to getitem placement data from the item tstatic dta into 
		itemPlacement = gameObject.GetComponent<fjFrogItemPlacement>();
		
		// to getitem placement data from the item tstatic dta into 
		exoSkeleton = frogData.GetExoSkeleton();
		//alter the definition of the frogs skeleton based on what trhis item needsA
		if(exoSkeletonDefinition)
		{
		 fjExoSkeleton definition = exoSkeletonDefinition.GetComponent<fjExoSkeleton>();
		 // Copies the item's skeleton definition onto the frog's exoskeleton so the hold and aim
		 // slots match this item.
		 definition.Clone(exoSkeleton);
		}
		//must have rigidbody
		if (rigidbody == null) yield break;
		//does not collide 
		rigidbody.detectCollisions = false;		

		//simluate carrying it but not too heavy 
		rigidbody.mass = 1f;
		rigidbody.angularDrag = 0.1f ;
		rigidbody.isKinematic = true;
		//allow the object to settle for at least one physics frame
		yield return new WaitForFixedUpdate();

		ActivateCallBacks();
		//start the controller
		activated = true;
	}
	
	
	public virtual bool CanShoot()
	{
		// canShoot is cleared each LateUpdate and set again in FixedAiming, so this is only true
		// in frames where aiming allowed it.
		return(activated && canShoot);
	}
	
	public virtual void RequestShootPosition(bool force)
	{
		forceShootPosition =force;
	}
	
	public virtual  void StopCarry()
	{
		activated = false;
		
	}
	
	public virtual void FixedUpdate()
	{
		if (!activated) return;
		FixedAiming();
		
	}
	public virtual void EnterRagdoll()
	{
		fjScan.RemoveAllJoints(gameObject);
		
	}
	public virtual void LateUpdate()
	{
		if(!activated) return;
	
		// Resetting here means shooting needs a fresh permission from the next physics step.
		canShoot = false;
		
		//if the weapon is locked to player - keep forcing it to the ideal animation position
		if(frogData.IsLocked())
		{
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
			//make the position of the held object consisten with animation
			frogData.GetRagdoll().PlaceOnLimb(rigidbody, itemPlacement.leadLimb);
			 
			
		 }
		
	}
	
	
	//move the item toward its aim or hold position
	public virtual void FixedAiming()
	{
	
		//this is use to pick an item up
		if (characterInteraction)
		{
		  //find out if the character is a ragdoll - the vector from the object to the aim location
		  bool ragdollOn = frogData.GetRagdoll().IsRagdoll();
		  Transform lookAtTarget=frogData.GetRagdoll().lookAtTarget;
			//don't aim it if its locked 
		  if( frogData.IsLocked())
			{
			  rigidbody.isKinematic = true;
			  rigidbody.detectCollisions = false;
			  
			}
		 else
		   {
			//start the momentum based controller again
		   if (ragdollOn)
			{
				rigidbody.isKinematic = false;
				rigidbody.detectCollisions = true;
			}
		   else {
				rigidbody.isKinematic = false;
				rigidbody.detectCollisions = true;
			}

		   //get input form frog character 
		   fjRagdollFrogInput input = character.GetInputState();
		   bool aimAtTarget = false;
		   //target vector
		   Vector3 targetVector = -transform.position + lookAtTarget.position; 
		   //distance form item to object
		   float checkTargetDistance = targetVector.magnitude;
		   //normalized direction
		   targetVector=targetVector.normalized;
		   //frog direction from frogs foward 
		   Vector3 frogVector =character.transform.forward;
		   //when strafing aim the gun at the target
		   float frogAngle =  Vector3.Angle(frogVector,targetVector);
		   //held down the leftbumper
		   if( input.strafe || ragdollOn)
			{
				aimAtTarget = true;
				canShoot =true;
			}
			Vector3 deltaPosition;
			Quaternion deltaRotation;
		   if(ragdollOn)
		   {
			
			//rotate around to face aim
			//-find angle from gun to aim
			if (aimAtTarget)
			{
				Vector3 aimVec = targetVector;
				//compute angle from current forward to vector	
				float springAngle = Vector3.Angle(transform.forward,aimVec);
				//get perpendicular to connect them
				Vector3 perpAxis = Vector3.Cross(transform.forward,aimVec);
				//apply torque
				rigidbody.AddTorque(perpAxis*springAngle*angleForce);
			}
				
			}
			else if (aimAtTarget)
			{
				//the alignment point of the weapon
				
				
				 
				//how far off is the weapon direction to aim direction
				if (useAimDirection)
				   exoSkeleton.aimPosition.LookAt(lookAtTarget.position,new Vector3(0,1,0));
				 deltaPosition = -rigidbody.position +exoSkeleton.aimPosition.position;
				float deltaMag = deltaPosition.magnitude;
				//what happens when the hold step in the flick - checking max deltaPosition
				if (deltaMag > 2.5f )
				{
					 Debug.Log("gun made you fall");
					 character.ConvertEnergyToRagdoll();
				}
				else
				{
				// Clamps each step to maxFrameMove, so with 0.3 a slot 1.0 away takes about four
				// steps to reach.
				if (deltaMag > maxFrameMove) deltaPosition = deltaPosition.normalized*maxFrameMove;
				
				
				//how far is the delta between current rotation and the holding rotation
				deltaRotation = Quaternion.Inverse(transform.rotation)  * Quaternion.RotateTowards(transform.rotation, exoSkeleton.aimPosition.rotation, rotSpeed *Time.deltaTime);
				frogAngle =  Vector3.Angle(transform.forward,exoSkeleton.aimPosition.forward);				
				
				Move(rigidbody,deltaPosition,deltaRotation);
				}
			}
		  else
		   {
			//how far off is the weapon  to holding position	
			Transform useSlot = null;
			if (forceShootPosition) 
			{
				// A forced shoot pose points the aim slot 100 units along the frog's forward, so
				// the item faces where the frog faces.
				exoSkeleton.aimPosition.LookAt(exoSkeleton.aimPosition.position+frogVector*100f,new Vector3(0,1,0));
				useSlot= exoSkeleton.aimPosition;
				canShoot = true;
			}
			else useSlot = exoSkeleton.holdPosition;
							 
			 deltaPosition = -rigidbody.position +useSlot.position;
			//debug check max
			float deltaMag = deltaPosition.magnitude;
			//what happens when the hold step in the flick - checking max deltaPosition
			if (deltaMag > 2.5f )
			{
				 Debug.Log("gun made you fall");
				 character.ConvertEnergyToRagdoll();
			}
			else
			{
			if (deltaMag > maxFrameMove) deltaPosition = deltaPosition.normalized*maxFrameMove;
			//how far is the delta between current rotation and the holding rotation
			 frogAngle =  Vector3.Angle(transform.forward,useSlot.forward);
			deltaRotation = Quaternion.Inverse(transform.rotation)  * Quaternion.RotateTowards(transform.rotation, useSlot.rotation, rotSpeed *Time.deltaTime);
			
			Move(rigidbody,deltaPosition,deltaRotation);
			
			}
			
			
		     }
		 }
	     }
	}
	
	//if use rigidbody  is checked move the body physically - otherwise move the transform directly
	public virtual void Move(Rigidbody rb, Vector3 deltaPosition, Quaternion deltaRotation) 
	{
			//move with kinematics
		if (rb.isKinematic)
		{
			//just move often
			rb.transform.rotation =rb.transform.rotation * deltaRotation;
			rb.transform.position =rb.transform.position + deltaPosition;
                }
		else
		{
		
			//apply momentum
			rb.rotation =  rb.rotation * deltaRotation;
			//animation velocity of position change over time
			Vector3 vel =deltaPosition / Time.deltaTime;	
			rb.velocity = vel;
		}
	}
	
	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		//don't make a rug if the frog has fallen
		if (!activated) return;
		if (frogData.GetRagdoll().IsRagdoll()) return;
			
		 // Only the first contact is used, to tell a static hit from one with a moving body.
		 ContactPoint contact = collisionInfo.contacts[0];
		 float  velocity = collisionInfo.relativeVelocity.magnitude;
		 
		 float maxForce = 10;
		 //static objeect
		 if (contact.otherCollider.attachedRigidbody ==null)
		 {
		
			// Impacts faster than 10 make the frog fall, whether or not the other object has a
			// rigidbody.
			if (velocity > maxForce)
			  {
				//you hit the ground too hard convert it to ragdoll
				Debug.Log("knocked over by static object");
				character.ConvertEnergyToRagdoll();
			  }	
		 }
		 else
		 {
			if (velocity > maxForce)
			  {
				//you hit the ground too hard convert it to ragdoll
				Debug.Log("knocked over by non static object");
				character.ConvertEnergyToRagdoll();
			  }
		 }
	}
	public virtual void ActivateCallBacks()
	{
		//try to call each call backs in the list 
		foreach (callbackCarry callback in callbacks) 
		{
			Debug.Log("call callback");
			//call the callback function 
			 callback(frogData);
		}
	}
	public virtual  void AddCallback(callbackCarry callback)
	{
		//add to the last of the list the function 
		callbacks.Add(callback);
	}
	public virtual void RemoveCallback(callbackCarry callback)
	{
		callbacks.Remove(callback);
	}
	
	public virtual void Main()
	{
	}
}
