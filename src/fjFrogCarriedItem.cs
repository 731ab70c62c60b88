/*
 * Lets a rigidbody item be picked up by the frog character and held by fixed joints: worn on the
 * head, fitted in front of the bumper, joined at a connection point, or handed to an fjCarryItem.
 * SetFrogData must run before any pickup or release, since every attach and release path uses the
 * character, ragdoll and hand scanner it caches. PickUpObject turns off collisions with the
 * carrier and routes through FixToFrog by holdType. EnterRagdoll and ExitRagdoll move the joints
 * between the ragdoll and the upright character. ReleaseObject, DropObject, ThrowObject and any
 * joint break not flagged by ignoreBreakUpdate end in DetachObject, which restores mass and
 * collisions and stamps lastHoldTime; that stamp and isHeld together gate CanPickup.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class fjFrogCarriedItem : MonoBehaviour
{
	/// <summary>
	/// Chooses the branch in FixToFrog, EnterRagdoll and ExitRagdoll; FixToFrog overwrites it with
	/// HOLD whenever an fjCarryItem sits on the same object.
	/// </summary>
	public fjHoldType holdType = fjHoldType.HOLD;
	public bool automaticPickUp = false;
	protected fjFrogData frogData;
	protected fjCharacterRagdollFrog character;
	protected fjRagdollController targetRagdoll;
	protected fjCharacterInteraction characterInteraction;
	protected fjFrogHandScanner handScanner;
	public fjHoldAnimationType animationProfile = fjHoldAnimationType.NONE;
	public fjBreakAbility breakAbility;
	public fjConnectivity connectivity;
	public Transform weaponTransform;
	public bool useBumperDisplace = true;
	
	public bool broadcastNextTrack  = false;
	public float throwFactor = 0.5f;
	protected bool isHeld = false;
	/// <summary>
	/// Rigidbody mass captured at pickup; attach paths clamp the live mass to at most 1 while held,
	/// and release paths put this value back. It also scales throw force and bumper displacement.
	/// </summary>
	protected float origionalMass = 1f;
	/// <summary>
	/// Set by AttachToBumper and read through GetDisplacement; it keeps its last value after
	/// release.
	/// </summary>
	protected float bumperDisplace = 0f;
	/// <summary>
	/// Time of the last release, or of Start; CanPickup refuses for 0.5 seconds after it.
	/// </summary>
	protected float lastHoldTime;
	protected bool wasHeld = false;
	protected float maxFrontCarry = 1.5f;
	/// <summary>
	/// X extent of the combined collider bounds, measured while the item is tilted.
	/// </summary>
	protected float objectSize = 0f;
	/// <summary>
	/// When true, the next OnJointBreak skips detaching; every break call clears it again.
	/// </summary>
	protected bool ignoreBreakUpdate = false;
	
	protected bool isTracking = false;
	/// <summary>
	/// Parent at Start; FixToHead and DropHat put the item back under it, undoing the parenting
	/// done by AttachToHead.
	/// </summary>
	protected Transform oldHatParent;
	protected float frogScale = 1f;
	protected float fixTime;

	protected bool wasTracking;

	public virtual void  Start ()
	{
		// Captured before any pickup so the head paths can later restore the scene parent.
		oldHatParent = transform.parent;
		lastHoldTime = Time.time;
	}
	
	public virtual Bounds  GetBounds ()
	{
		// Starts from a zero-size box at the pivot and grows it over every child collider, so the
		// result always contains the pivot; with no colliders it stays a zero-size box there.
		Collider[] colliders = GetComponentsInChildren<Collider>();
		Bounds bounds = new Bounds(transform.position, Vector3.zero);
		foreach (Collider collider in colliders) 
		{
			bounds.Encapsulate(collider.bounds);
		}
		Debug.Log(bounds);
		return bounds;
	}
	
	public virtual void  OnDisable ()
	{
		// The sphere cast is reset only while held, the state in which AttachToBumper may have
		// retargeted the scanner.
		if (isHeld)
			handScanner.ResetSphereCastRadius();
		isHeld = false;
	}
	
	public virtual bool  CanPickup ()
	{
		// Example: released at 10.0 s, a call at 10.3 s returns false and one at 10.5 s returns
		// true, provided the item is not held.
		return Time.time - lastHoldTime >= 0.5f ? !isHeld : false;
	}
	
	public virtual bool  IsHeld ()
	{
		return isHeld;
	}
	
	public virtual void  SetFrogData ( fjFrogData _frogData  )
	{
		// Must precede any pickup, attach or release call, all of which dereference these cached
		// references.
		frogData = _frogData;
		character = frogData.GetCharacter();
		handScanner = character.GetHandScanner();
		targetRagdoll = frogData.GetRagdoll();
		characterInteraction = character.GetCharacterInteraction();
	}
	
	public virtual void  StartTracking ()
	{
		if (isTracking) 
			return;
		// Only sets the flag; DetachObject reads it to reparent the item under the character's
		// grandparent, then clears it.
		isTracking = true;
	}
	
	public virtual void  PickUpObject ()
	{
		if (!GetComponent<Rigidbody>())
			Debug.Log("fjFrogCarriedItem::failed to pick up item NO RIGIDBODY");
		// Default connectivity and break settings are created on demand so the attach paths can
		// read hasConnectionPoint and breakForceEnabled.
		if (connectivity == null)
			connectivity = new fjConnectivity();
		
		if (breakAbility == null)
			breakAbility = new fjBreakAbility();
		
		// Saved before any attach path clamps the mass, so release can restore it.
		origionalMass = GetComponent<Rigidbody>().mass;
		
		// An item that is itself a ragdoll limb unit is only marked held; the collision changes
		// and joints are skipped.
		if (CheckOtherFrog())
		{
			isHeld = true;
		}
		else
		{
			// Collisions with the carrier and its ragdoll are turned off before joining;
			// ResetCollision turns them back on.
			character.SetCollisionWithFrogStatus(GetComponent<Rigidbody>(), false);
			targetRagdoll.SetCollisionWithRagdollStatus(GetComponent<Rigidbody>(), false);
			FixToFrog();
		}
	}
	
	public virtual bool  CheckOtherFrog ()
	{
		fjRagdollLimbUnit frogUnit = (fjRagdollLimbUnit) this.gameObject.GetComponent(typeof(fjRagdollLimbUnit));
		return frogUnit != null;
	}
	
	public virtual void  FixToFrog ()
	{
		fjCarryItem carryObject = gameObject .GetComponent<fjCarryItem>();
		
		// The if governs only the assignment; the switch runs in every case. WEAR records the
		// connection point and fixTime and parents the item to the head; HOLD prefers the carry
		// component, then a connection point, then the bumper fit; GUN only marks the item held;
		// MELEE leaves isHeld false.
		if (carryObject)
			holdType = fjHoldType.HOLD;
			switch (holdType)
			{
				case fjHoldType.WEAR:
				{
					connectivity.SetConnectionPoint(gameObject);
					fixTime = Time.time;
					isHeld = true;
					AttachToHead();
				}
				break;
				
				case fjHoldType.HOLD:
				{
					isHeld = true;
					
					if (carryObject)
						StartCoroutine(carryObject.StartCarry(frogData));
					else if (connectivity.hasConnectionPoint)			
						StartCoroutine(AttachToTransform());
					else
						AttachToBumper();
				}
				break;
				
				case fjHoldType.GUN:
					isHeld = true;
				break;
				
				case fjHoldType.MELEE:
				{
				}
				break;
			}
	}
	
	public virtual void  FixBody ( Rigidbody rb  )
	{
		// If a FixedJoint already exists it is logged and reused, with its connectedBody repointed
		// at rb.
		FixedJoint fj = (FixedJoint) this.gameObject.GetComponent(typeof(FixedJoint));
		
		if (fj != null)
			Debug.Log("trying to add fixed joint to limb twice");
		else
			fj = (FixedJoint) this.gameObject.AddComponent(typeof(FixedJoint));
		
		fj.connectedBody = rb;
	}
	
	//this transfers the object to the ragdoll
	public virtual void  EnterRagdoll ()
	{
		// Does nothing when not held. A worn item is welded to the head by FixToHead; any other
		// item gets its mass back and loses its joints, then either goes to the lead limb of its
		// fjFrogItemPlacement with ragdoll collisions on, or, lacking a placement, is released.
		fjFrogItemPlacement placement = null;
		fjFrogLimbPlacer leadPlacer = null;
		fjCarryItem carryObject = gameObject .GetComponent<fjCarryItem>();
		
		if (!isHeld)
			return;
			
		switch (holdType)
		{
			case fjHoldType.WEAR:
			{
				FixToHead();
			}
			break;
			
			default:
			{
				GetComponent<Rigidbody>().mass = origionalMass;
						
				placement = GetFrogItemPlacement();
				fjScan.RemoveAllJoints(gameObject);
				
				//look for specific placements for this item
				if (placement)
				{
					if (carryObject != null)
						carryObject.EnterRagdoll();
					
					leadPlacer = placement.leadLimb;
					targetRagdoll.AttachToLimb(GetComponent<Rigidbody>(), leadPlacer);
					targetRagdoll.SetCollisionWithRagdollStatus(GetComponent<Rigidbody>(), true);
				}
				else
				{
					ReleaseObject();
				}
			}
			break;
		}
	}
	
	public virtual void  ExitRagdoll ()
	{
		// For non-worn items, only one still holding a FixedJoint is reattached, using the same
		// three-way choice as HOLD in FixToFrog; either way, ragdoll collisions are turned off
		// again. A worn item is parented kinematically to the head.
		fjCarryItem carryObject = gameObject .GetComponent<fjCarryItem>();
		
		FixedJoint fj = null;
		
		switch (holdType)
		{
			case fjHoldType.WEAR:
			{
				AttachToHead();
			}
			break;
			
			default:
			{		
				fj = gameObject .GetComponent<FixedJoint>();
				
				if (fj != null)
				{
					fjScan.RemoveAllJoints(gameObject);
										
					if (carryObject != null)
						StartCoroutine(carryObject.StartCarry(frogData));
					else if (connectivity.hasConnectionPoint)			
						StartCoroutine(AttachToTransform());
					else
						AttachToBumper();
				}
				

				targetRagdoll.SetCollisionWithRagdollStatus(GetComponent<Rigidbody>(), false);
			}
			break;
		}
		Debug.Log("ExitRagdoll");
	}
	
	public virtual void  FixToHead ()
	{
		// Physics attachment for a worn item: the item stays dynamic and is welded to the head
		// limb with an unbreakable joint, unlike AttachToHead, which parents it kinematically.
		if (!isHeld)
			return;
		if (GetComponent<Rigidbody>().mass > 1)
			GetComponent<Rigidbody>().mass = 1f;
		
		transform.parent = oldHatParent;
		
		Transform limbTransform = targetRagdoll.headLimb.transform;
		
		// This tilt only affects the bounds measured next; the rotation is overwritten right
		// after.
		transform.rotation = Quaternion.AngleAxis(-10, limbTransform.right) * limbTransform.rotation;
		
		Bounds bounds = GetBounds();
		
		objectSize = bounds.size.x;
		
		transform.rotation = limbTransform.rotation;
		transform.position =  limbTransform.position;
		GetComponent<Rigidbody>().position = transform.position;
		
		// An existing joint keeps its connectedBody; only a new joint is pointed at the head. Both
		// break limits become infinite either way.
		FixedJoint fj = (FixedJoint) this.gameObject.GetComponent(typeof(FixedJoint));
		
		if (fj != null)
			Debug.Log("trying to add fixed joint to limb twice");
		else
		{
			fj = (FixedJoint) this.gameObject.AddComponent(typeof(FixedJoint));
			fj.connectedBody = targetRagdoll.headLimb.GetComponent<Rigidbody>();
		}
		
		fj.breakTorque = float.PositiveInfinity;
		fj.breakForce = float.PositiveInfinity;
			
		GetComponent<Rigidbody>().isKinematic = false;
	}

	public virtual void  DropHat ()
	{
		// Unlike DetachObject, this leaves the hand scanner and any carry component untouched.
		Debug.Log("DROP HAT ");
		transform.parent = oldHatParent;
		isHeld = false;
		lastHoldTime = Time.time;
		fjScan.RemoveAllJoints(this.gameObject);
		GetComponent<Rigidbody>().detectCollisions = true;
		GetComponent<Rigidbody>().isKinematic = false;
		
		GetComponent<Rigidbody>().mass = origionalMass;
		
		character.SetCollisionWithFrogStatus(GetComponent<Rigidbody>(), true);
		character.frogData.GetRagdoll().SetCollisionWithRagdollStatus(GetComponent<Rigidbody>(), true);
	}
	
	public virtual void  RemoveFixedJoints ()
	{
		
		FixedJoint[] joints = this.gameObject.GetComponentsInChildren<FixedJoint>();
		int count = 1;
		foreach (FixedJoint joint in joints)
		{
			if (joint != null)
			{
				// Destroy takes effect at the end of the frame; zeroing the break limits first
				// lets each joint give way to any force in the meantime. Joints on child objects
				// are included.
				joint.breakTorque = 0f;
				joint.breakForce = 0f;
				
				GameObject.Destroy(joint);
				Debug.Log("remove joint " + count++);
			}
			
		}
		
	} 
	
	public virtual void  AttachToHead ()
	{
		// Clears child joints, snaps to the head limb and then follows it through parenting rather
		// than a joint.
		if (!isHeld)
			return;
		
		Debug.Log("Attache to head");
		RemoveFixedJoints();
		
		GetComponent<Rigidbody>().isKinematic = true;
		
		Transform limbTransform = targetRagdoll.headLimb.transform;
		
		transform.rotation = Quaternion.AngleAxis(-10, limbTransform.right) * limbTransform.rotation;
		
		Bounds bounds = GetBounds();
		
		objectSize = bounds.size.x;
		
		transform.rotation = limbTransform.rotation;
		transform.position =  limbTransform.position;
		GetComponent<Rigidbody>().position = transform.position;
		
		transform.parent = limbTransform;
		
	}
	
	public virtual IEnumerator  AttachToTransform ()
	{
		// Runs across two physics steps: the bumper is fixed and the item made kinematic, then it
		// is aligned and joined, and after a second step break limits apply, the item turns
		// dynamic and the bumper is released.
		fjCharacterBumper bumper = character.GetCharacterBumper();
		
		bumper.Fix();
		
		Debug.Log("attatch to trabs");
		
		Transform holdingTransform = bumper.transform;
		
		//reset physics
		GetComponent<Rigidbody>().isKinematic = true;
		
		yield return new WaitForFixedUpdate();
		
		transform.rotation = holdingTransform.rotation * connectivity.connectionPointTransform.localRotation;
		// Moves the item so its connection point lands on the bumper: item at (0,0,0), point at
		// (0,1,0) and bumper at (2,0,0) give (2,-1,0).
		transform.position = holdingTransform.position + transform.position - connectivity.connectionPointTransform.position;
		
		GetComponent<Rigidbody>().position = transform.position;
		FixedJoint fj = (FixedJoint) this.gameObject.GetComponent(typeof(FixedJoint));
		
		if (fj != null)
			Debug.Log("trying to add fixed joint to limb twice");
		else
			fj = (FixedJoint) this.gameObject.AddComponent(typeof(FixedJoint));
		
		fj.connectedBody = character.GetCharacterBumper().GetComponent<Rigidbody>();
		
		
		if (GetComponent<Rigidbody>().mass > 1)
			GetComponent<Rigidbody>().mass = 1f;
		
		yield return new WaitForFixedUpdate();
			
		// A new FixedJoint has infinite break limits, so the item holds unbreakably unless
		// breakForceEnabled is set.
		if (breakAbility.breakForceEnabled)
		{
			fj.breakForce = breakAbility.breakForce;
			fj.breakTorque = breakAbility.breakTorque;
		}
		
		GetComponent<Rigidbody>().isKinematic = false;
		
		character.GetCharacterBumper().Release();
	}
	
	//check how heavy object is and displace it appropriately
	public virtual void  AttachToBumper ()
	{
		// Light items sit along an axis tilted 60 degrees from the bumper's up toward its forward;
		// heavy items sit 5 degrees back from up at reach 0.8*frogScale, with objectHeight
		// 0.6*frogScale instead of 0.5*frogScale.
		fjCharacterBumper bumper = character.GetCharacterBumper();
		bumper.Fix() ;
		
		Transform bumperTransform = bumper.transform;
		
		GetComponent<Rigidbody>().isKinematic = true;
		transform.rotation = Quaternion.AngleAxis(-10, bumperTransform.right) * bumperTransform.rotation;
		
		
		Bounds bounds = GetBounds();
		Debug.Log("attatch to bumper");
		float angleOffset = -5f;
		float bumperLeniancy = 0.9f * frogScale;

		objectSize = bounds.size.x;
		
		// With frogScale 1, a 1.2-wide item counts as light; a 2-wide item counts as light only if
		// origionalMass is under 81.
		bool isLightObject = objectSize < (maxFrontCarry * frogScale);//higher values make it so heavy objects can sometimes still be carried in front
		if (!isLightObject)
		{
			isLightObject = origionalMass < 81f;
		}
		
		float objectHeight = 0.5f * frogScale;
		
		float heavyAngleOffset = 15f;
		
		Vector3 objectCenterOffset = new Vector3(0, 0, 0);
		
		//jusdge if it is light or heavy
		if (isLightObject)
		{
			angleOffset =  60;
			// Reach is 0.35*frogScale plus 35% of width, capped at 0.8*frogScale: width 0.5 gives
			// 0.525, width 2 gives 1.05, capped to 0.8.
			bumperLeniancy = 0.35f * frogScale  + objectSize * 0.35f;
			bumperLeniancy = bumperLeniancy <= 0.8f * frogScale ? bumperLeniancy : 0.8f * frogScale;
			// Examples: mass 10 gives -0.25; mass 20 fails the test (-1 < -0.75) and gives -0.75.
			bumperDisplace = -origionalMass * 0.05f >= -0.75f * frogScale ? -origionalMass * 0.025f : -0.75f * frogScale;
			
				//very heavy objects, force the player to hold them higher
			if (objectSize > maxFrontCarry * frogScale)
			{
				angleOffset = 80 - objectSize * 15;
				heavyAngleOffset = 10 - objectSize * 4;
				bumperLeniancy = objectSize * 0.35f * frogScale;
				bumperDisplace = -0.45f * frogScale;
				
				objectCenterOffset = bumperTransform.forward * objectSize * 0.21f;
			}
		}
		else 
		{
			// Positive displacement, halved after capping: mass 100 at scale 1 caps at 0.75, then
			// becomes 0.375. With frogScale 1, any mass of 81 or more hits the cap.
			bumperDisplace = origionalMass * 0.05f <= 0.75f * frogScale ? origionalMass * 0.025f : 0.75f * frogScale;
			bumperDisplace *= 0.5f;
			objectHeight = 0.6f * frogScale;
			bumperLeniancy = 0.8f * frogScale;
		}
		
		//setup sphereCastAlteration
		handScanner.TargetDynamicObject(GetComponent<Rigidbody>(), objectSize, origionalMass);
		
		Quaternion axisRotation = Quaternion.AngleAxis(angleOffset, bumperTransform.right);
		
		Vector3 rotAxis = axisRotation * bumperTransform.up;
	
		if (isLightObject)
		{
			transform.rotation = Quaternion.AngleAxis(heavyAngleOffset, bumperTransform.right) * bumperTransform.rotation;
			// The bumper position, pushed reach units along rotAxis, plus any forward shift, minus
			// localConnectionPoint scaled by objectHeight.
			transform.position = bumperTransform.position + rotAxis * bumperLeniancy + objectCenterOffset  - connectivity.localConnectionPoint * objectHeight;
			GetComponent<Rigidbody>().position = transform.position;
		}
		else
		{
			transform.rotation = Quaternion.AngleAxis(-10, bumperTransform.right) * bumperTransform.rotation;
			transform.position = bumperTransform.position + rotAxis * bumperLeniancy - connectivity.localConnectionPoint * objectHeight;
			GetComponent<Rigidbody>().position = transform.position;
		}
		
		FixedJoint fj = (FixedJoint) this.gameObject.GetComponent(typeof(FixedJoint));
		
		if (fj != null)
			Debug.Log("trying to add fixed joint to limb twice");
		else
			fj = (FixedJoint) this.gameObject.AddComponent(typeof(FixedJoint));
		
		fj.connectedBody = character.GetCharacterBumper().GetComponent<Rigidbody>();
		
		if (GetComponent<Rigidbody>().mass > 1)
			GetComponent<Rigidbody>().mass = 1;
		
		if (breakAbility.breakForceEnabled)
		{
			fj.breakForce = breakAbility.breakForce;
			fj.breakTorque = breakAbility.breakTorque;
		}
		
		GetComponent<Rigidbody>().isKinematic = false;
		
		character.GetCharacterBumper().Release();
	}
	
	#region Properties
	public virtual fjFrogItemPlacement GetFrogItemPlacement ()
	{
		return gameObject .GetComponent<fjFrogItemPlacement>();
	}
	#endregion
	
	public virtual float GetDisplacement ()
	{
		// Returns zero whenever useBumperDisplace is off, whatever AttachToBumper computed.
		return useBumperDisplace ? bumperDisplace : 0f;
	}
	
	public virtual IEnumerator  DetachObject ()
	{
		// Shared release: hands are emptied, carry stopped, collisions restored and flags cleared.
		// lastHoldTime starts the pickup cooldown, and the joints go only after mass and physics
		// are restored. The hand scanner is freed 0.18 s later.
		character.EmptyHands();
		
		fjCarryItem carryObject = gameObject .GetComponent<fjCarryItem>();
		if (carryObject)
			carryObject.StopCarry();
		
		ResetCollision();
		
		// When tracking, the character must have a grandparent transform.
		if (isTracking)
			transform.parent = character.transform.parent.parent;
		
		
		isTracking = false;
		wasTracking = false;
		
		isHeld = false;
		lastHoldTime = Time.time;
		GetComponent<Rigidbody>().mass = origionalMass;
		GetComponent<Rigidbody>().isKinematic = false;
		
		Debug.Log("DetachObject");
		
		fjScan.RemoveAllJoints(this.gameObject);
		
		yield return new WaitForSeconds(0.18f);
		handScanner.ReleaseFromObject();
	}
	
	public virtual void  ResetCollision ()
	{
		// Reverses the collision step of PickUpObject; a limb-unit item restores itself through
		// ReleaseFromCarry.
		fjRagdollLimbUnit frogUnit = (fjRagdollLimbUnit) this.gameObject.GetComponent(typeof(fjRagdollLimbUnit));
		if (frogUnit != null)
		{
			frogUnit.ReleaseFromCarry(character);
		}
		else
		{
			character.SetCollisionWithFrogStatus(GetComponent<Rigidbody>(), true);
			character.frogData.GetRagdoll().SetCollisionWithRagdollStatus(GetComponent<Rigidbody>(), true);
		}
	}
	
	public virtual void  ReleaseObject ()
	{
		GetComponent<Rigidbody>().mass = origionalMass;
		
		if (broadcastNextTrack)
			BroadcastMessage("NextTrack");
		
		StartCoroutine(DetachObject());
	}
	
	public virtual void  DropObject ()
	{
		// DetachObject runs up to its first yield at once, so the item is already dynamic and
		// jointless when it takes the character's velocity.
		StartCoroutine(DetachObject());
		
		GetComponent<Rigidbody>().velocity = character.GetComponent<Rigidbody>().velocity;
	}
	
	public virtual IEnumerator  ThrowObject ()
	{
		// Waits one physics step before copying the velocity and another before pushing, applied
		// over 0.2 s at the connection point. Example: mass 4 and throwFactor 0.5 give 4*10*0.5 =
		// 20.
		StartCoroutine(DetachObject());
		
		yield return new WaitForFixedUpdate();
		
		GetComponent<Rigidbody>().velocity = character.GetComponent<Rigidbody>().velocity;
			
		yield return new WaitForFixedUpdate();
		
		Vector3 throwVector = character.GetThrowVector();
		
		float throwForce = origionalMass * 10f;
		
		StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForcePosition(GetComponent<Rigidbody>(), throwForce * throwFactor, 0.2f, throwVector, GetComponent<Rigidbody>().transform.TransformPoint(connectivity.localConnectionPoint)));
	}
	
	/// <summary>
	/// Unity calls this when a joint on this object breaks, including at the limits set from
	/// breakAbility. The flag is cleared on each call, so it suppresses at most one detach.
	/// </summary>
	public virtual void  OnJointBreak ( float breakForce  )
	{
		Debug.Log("Break has been called");
		if (!ignoreBreakUpdate)
		{
			Debug.Log("Break was not ignored");
			StartCoroutine(DetachObject());
		}
		
		ignoreBreakUpdate = false;
	}

    public virtual void Main() { }
}
