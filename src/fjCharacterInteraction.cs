/*
 * Lets one frog find, pick up, carry, throw and drop physics objects, activate interaction
 * triggers, and wear an auto-picked-up hat. Update samples the buttons into inputState every
 * frame. UpdateInteraction, called from the frog controller's UpdateState, scans ahead through
 * UpdateRadar/CheckObjects. It then either messages a trigger, attaches the detected body, or runs
 * CarryObject to throw or drop. pickUpObject, frogItem and isHolding are the shared carry state.
 * Ragdoll enter/exit is forwarded to the hat and the carried item. Start must run first, because
 * nearly every method dereferences frogData or characterController.
 */
using UnityEngine;
using System.Collections;

using Boo.Lang;

[System.Serializable]
public class fjCharacterInteraction : MonoBehaviour {
	/// <summary>
	/// Filled from the transform hierarchy in Start when left unassigned in the inspector.
	/// </summary>
	public fjFrogData frogData;
	protected fjCharacterRagdollFrog characterController;
	protected fjTriggerFrogAction triggerAction;

	public LayerMask pickupLayers;
	public LayerMask punchableLayers;
	public LayerMask frogInteractionLayer;

	/// <summary>
	/// Last body chosen by CheckObjects; a scan that finds nothing leaves it as it was, so it still
	/// names the carried body while holding.
	/// </summary>
	protected Rigidbody pickUpObject;
	protected bool attached = false;
	protected bool isHolding = false;
	protected float origionalMass;
	protected float raiseHeight = 3;
	public Vector3 localPoint;
	protected Vector3 leftHandLocalPos;
	protected Vector3 rightHandLocalPos;
	public bool updateBody = false;
	protected bool isThrowing = false;
	protected bool objectDetected = false;
	protected bool hasSelectionObject = false;

	protected float pickUpTime;
	/// <summary>
	/// Set only when a held item goes into ragdoll with the frog, so ExitRagdoll knows to restore
	/// it.
	/// </summary>
	protected bool wasCarrying;

	/// <summary>
	/// Seconds after AttachObject before a throw is honoured; e.g. picked up at t=10, a trigger
	/// pull at t=10.3 does nothing, one at t=10.6 throws.
	/// </summary>
	public float minimumHoldTime = 0.5f;
	protected fjInteractionInput inputState = new fjInteractionInput();
	protected bool profilesCached;

	protected fjFrogCarriedItem frogItem;
	protected fjFrogCarriedItem hat = null;
	public bool hasHat = false;

	protected float frogScale = 1.0f;

	public GameObject pendingTrigger;

	public virtual void Start () {
		if (!frogData)
			frogData = fjFrogData.ScanUpwardForFrogData(transform);
		if (!characterController)
			characterController = frogData.GetCharacter();
	}

	/// <summary>
	/// True when a pickup candidate is seen and nothing is held, or when a trigger is selected;
	/// e.g. detected while holding gives false, then falls back to hasSelectionObject.
	/// </summary>
	public virtual bool SensesObject () {
		bool val = objectDetected; 
		if(val) {
			val = !IsHolding();
		}
		if(!val) {
			val = hasSelectionObject;
		}
		return val;
	}

	/// <summary>
	/// Scanning runs before the checks so the flags are fresh this frame. A selected trigger
	/// consumes the pickup press before any attach is tried. While ragdolled, no scan happens and
	/// only carry input is processed.
	/// </summary>
	public virtual void UpdateInteraction () {
		if(!frogData.objectInteractionEnabled)
			return;
			
		if(frogData.use2DControls)
			return;

		if(BodyMovementManager.GetInstance().IsFrozen())
			return;

		if(!frogData.GetRagdoll().IsRagdoll()) {
			UpdateRadar();
			
			bool triggerActivated = false;
			if(hasSelectionObject)
				triggerActivated = CheckObjectInteraction();
			
			if(!IsHolding()) {
				if(objectDetected && !triggerActivated) {
					CheckPickUp();
				}
			}else {
				// A new CarryObject coroutine is started on every call while holding.
				StartCoroutine_Auto(CarryObject());
			}
		}else if(IsHolding()) {
			StartCoroutine_Auto(CarryObject());
		}
	}

	/// <summary>
	/// If the carried component has gone, the holding flags are cleared instead. A throw needs the
	/// hold time elapsed and the trigger above 0.1. Drop is only checked when those throw
	/// conditions fail.
	/// </summary>
	public virtual IEnumerator CarryObject () {
		if (frogItem == null) {
			EmptyHands ();
			yield break;
		}
		if(Time.time-pickUpTime > minimumHoldTime 
		   && inputState.throwItem){
			characterController.FaceForward();
			yield return new WaitForFixedUpdate();
			StartCoroutine_Auto(frogItem.ThrowObject());
		}else if(inputState.drop){
			Debug.Log("DROP IT");
			frogItem.DropObject();
		}
	}

	public virtual void DropAllObjects() {
		if(frogItem)
			frogItem.DropObject();
		LoseHat();
		EmptyHands();
	}

	/// <summary>
	/// drop and pickup both read the same Action4 press, so one press is a pickup request when
	/// hands are empty and a drop request while holding.
	/// </summary>
	public virtual void Update () {
		if(!frogData.objectInteractionEnabled)
			return;
			
		int pNum = frogData.playerNum;
		float triggerVal = fjButtonControls.GetInstance().GetAxis(pNum, fjPlayAxis.pickupThrow);
		inputState.throwItem = (triggerVal > 0.1f);
		inputState.drop = fjButtonControls.GetInstance().GetAction4Down(pNum);
		inputState.pickup = fjButtonControls.GetInstance().GetAction4Down(pNum);
		
		// Any Action4 press also drops the hat, including one used to pick something up.
		if(inputState.drop)
			LoseHat();
	}

	/// <summary>
	/// The hat always follows the frog into ragdoll; the carried item only does if it is actually
	/// held.
	/// </summary>
	public virtual void EnterRagdoll () {
		if(hasHat)
			hat.EnterRagdoll();
		if(!frogItem)
			return;
		if(!isHolding) 
			return;
		wasCarrying = true;
		frogItem.EnterRagdoll();
	}

	public virtual void ExitRagdoll(){
		if(hasHat)
			hat.ExitRagdoll();
		if(wasCarrying && frogItem!=null){
			frogItem.ExitRagdoll();
			// Holding is re-read from the item after ragdoll instead of being assumed.
			isHolding = frogItem.IsHeld();
		}
	}

	public virtual void UpdateRagdollInteraction(){
		if(wasCarrying){

		}
	}

	public virtual fjFrogCarriedItem GetCarriedObject () {
		return frogItem;
	}

	public virtual string GetCarriedName () {
		if(!IsHolding())
			return string.Empty;
		return pickUpObject.gameObject.name;
	}

	public virtual bool IsCarriedObject (Rigidbody rb) {
		return isHolding && frogItem != null && rb == frogItem.rigidbody;
	}

	/// <summary>
	/// Only the flags are cleared; frogItem and pickUpObject keep their references.
	/// </summary>
	public virtual void EmptyHands(){
		isHolding = false;
		wasCarrying = false;
	}

	public virtual void Disable () {
		objectDetected = false;
	}

	public virtual void UpdateRadar () {
		objectDetected = CheckObjects();
	}

	public virtual bool IsObjectDetected () {
		bool val = objectDetected; 
		if(val) {
			val = pickUpObject != null;
		}
		return val;
	}

	public virtual Rigidbody GetDetectedObject () {
		return pickUpObject;
	}

	public virtual float GetBumperOffset () {
		if(frogItem == null)
			return 0.0f;
		if(!isHolding)
			return 0.0f;
		return frogItem.GetDisplacement();
	}

	/// <summary>
	/// A straight ray of 2 × frogScale on frogInteractionLayer is tried first, and a hit selects a
	/// trigger and returns true. UpdateRadar then sets objectDetected for that trigger too. No
	/// attach follows, because the pickup press activates the trigger first.
	/// </summary>
	public virtual bool CheckObjects () {
		objectDetected = false;
		hasSelectionObject = false;
		RaycastHit hit = new RaycastHit ();
		if (Physics.Raycast(transform.position,
		                                 transform.forward, out hit, 2 * frogScale, frogInteractionLayer)) {
			pendingTrigger = hit.collider.gameObject;
			hasSelectionObject = true;
			return true;
		}
			if (IsHolding ())
				return false;
			// With frogScale 2 the sphere has radius 2.5, starts 1 unit behind the frog and sweeps
			// 4.5 units forward.
			RaycastHit[] hits = Physics.SphereCastAll (transform.position -transform.forward*0.5f*frogScale,
		                                       1.25f * frogScale, transform.forward,
		                                       2.25f * frogScale, pickupLayers);
			Debug.DrawLine (transform.position -transform.forward*0.5f*frogScale, transform.position -transform.forward*0.5f*frogScale + transform.forward * 2.25f * frogScale, Color.red, 0.05f, false);
			foreach (RaycastHit h in hits) {
				// A tagged interaction object is selected as a trigger but returns false, so
				// objectDetected stays false on this path.
				if(h.collider.gameObject.tag == "FrogInteraction"){
					pendingTrigger = h.collider.gameObject;
					hasSelectionObject = true;
					return false;
				}
				Rigidbody rb = h.rigidbody;
				// Bodies without a rigidbody, kinematic bodies, excluded tags and the frog's own
				// parts are skipped; the first remaining hit wins.
				if (!rb) {
							continue;
				}
				if (rb.isKinematic) {
							continue;
						}
						if (rb.gameObject.tag == "nopickup" ||rb.gameObject.tag == "FocusBody") {
							continue;
						}
						if (characterController.IsPartOfFrog (rb)) {
							continue;
						}
						// A ragdoll limb is replaced by its parent body, so the whole ragdoll is
						// picked up rather than one limb.
						if(rb.gameObject.GetComponent(typeof(fjRagdollLimbUnit)) != null)
							rb = (rb.gameObject.GetComponent(typeof(fjRagdollLimbUnit)) as fjRagdollLimbUnit).GetParentBody();
				
						pickUpObject = rb;
						objectDetected = true;
						Debug.DrawLine (h.point, h.point + h.normal, Color.blue, 0.05f, false);
						return true;
					}
		return false;
	}

	/// <summary>
	/// Reuses the item's fjFrogCarriedItem or adds one. Auto-pickup items return early with
	/// frogItem set to them but isHolding unchanged. CanPickup failing leaves isHolding false.
	/// </summary>
	public virtual void AttachObject() {
		pickUpTime = Time.time;
		frogItem = pickUpObject.gameObject.GetComponent<fjFrogCarriedItem>();
		if (frogItem) {
			if(frogItem.automaticPickUp){
				return;
			}
		}else{
			frogItem = pickUpObject.gameObject.AddComponent(typeof(fjFrogCarriedItem)) as fjFrogCarriedItem;
		}
		if(pickUpObject.gameObject.tag == "Weapon")
			frogItem.holdType = fjHoldType.GUN;
		if (!frogItem.CanPickup ()) {
			isHolding = false;
			return;
		}
		frogItem.SetFrogData(frogData);
		frogItem.PickUpObject ();

		isHolding = true;
	}

	/// <summary>
	/// At most one hat: ignored if one is worn, if the item is not auto-pickup, or if it refuses
	/// pickup.
	/// </summary>
	public virtual void RequestAutoPickup (fjFrogCarriedItem _hat) {
		if(hasHat)
			return;
		if(!_hat.automaticPickUp)
			return;
		if(_hat.CanPickup()){
			hat = _hat;
			hat.SetFrogData(frogData);
			hasHat = true;
			hat.PickUpObject();
		}
	}

	public virtual void LoseHat() {
		if(hasHat){
			Debug.Log("dropping hat because LoseHat");
			hat.DropHat ();
			hasHat = false;
		}
	}

	/// <summary>
	/// Holding requires both the flag and a non-null pickUpObject.
	/// </summary>
	public virtual bool IsHolding () {
		if(!pickUpObject)
			return false;
		return isHolding;
	}

	/// <summary>
	/// Requires frogItem to be set.
	/// </summary>
	public virtual fjFrogItemPlacement OverrideItemPlacement () {
		return frogItem.GetFrogItemPlacement();
	}

	public virtual fjWeaponController GetWeapon() {
		if(!isHolding)
			return null;
		if(frogItem) {
			return frogItem.gameObject.GetComponent<fjWeaponController>();
		}else{
			return null;
		}
	}

	public virtual bool CheckPickUp () {
		if (inputState.pickup) {
			AttachObject();
			return isHolding;
		}
		return false;
	}

	public virtual bool CheckObjectInteraction () {
		if(hasSelectionObject && inputState.pickup) {
			Debug.Log("pickup ");
			// SendMessage calls ActivateInteraction on each component of the trigger object,
			// passing a table with this frog's data under "frog".
			pendingTrigger.SendMessage("ActivateInteraction", new Hash {{"frog", frogData}});
			return true;
		}
		return false;
	}

	public virtual void ApplyImpact (fjHoldItemAnimationController animationController) {
		float radius = animationController.impactRadius;
		float reach = animationController.impactReach;
		float strength = animationController.impactStrength;
		characterController.InvincibleLayer();
		// The explosion origin sits radius units behind the character; e.g. radius 1 puts it 1
		// unit back along -forward.
		Vector3 point = characterController.transform.position - characterController.transform.forward * radius;
		fjPhysicsToolBox.GetInstance().ImpactExplosion(point, characterController.transform.forward, radius, reach, strength, 0.2f, 0.0f, punchableLayers );
		characterController.Avatar();
	}

	public virtual void Drop () {}

	public virtual void Throw () {}
}
