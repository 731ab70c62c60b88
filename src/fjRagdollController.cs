/*
 * Switches a character's ragdoll between three states (animating, placement and ragdoll) and poses
 * its limb units every LateUpdate to match. StartFrog must run first: it finds the frog data,
 * character, hand scanner and the IK components on animationParent, collects the limb units and
 * hides them. Input reaches it through UpdateState, and EnterRagdoll and ForceExitRagdoll flip
 * layers, kinematic state and gravity on all limbs together. While animating or placed, UpdateIK
 * layers bumper, hand and look-at solves onto the full-body IK, then ResolveLimbs passes the limbs
 * a weight that ramps from 0 to 1 over the second after standTime. A controller can take over
 * solving other controllers through AddChildRagdoll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RootMotion.FinalIK;
using System;

[System.Serializable]
public class fjRagdollController : MonoBehaviour {
	
	public bool allowRagdoll = true;
	
	public bool useIK = true;
	
	/// <summary>
	/// Filled once by SetUpLimbs and walked by every bulk operation below, so it stays empty and
	/// those calls do nothing until StartFrog has run.
	/// </summary>
	protected List<fjRagdollLimbUnit> limbUnits = new List<fjRagdollLimbUnit>();
	
	public RAGDOLL_STATE ragdollState = RAGDOLL_STATE.ANIMATING;
	
	public LayerMask touchLayers;

	public fjFrogData frogData;
	
	public PhysicMaterial limbPhysicsMaterial;
	
	protected fjCharacterRagdollFrog character;

	protected fjFrogHandScanner handScanner;
	
	public Transform lookAtTarget;
	
	public GameObject animationParent;
	
	protected FullBodyBipedIK ik;

	protected GrounderFBBIK grounder;
	
	protected LookAtIK lookAtIK;
	
	protected AimIK aimIK;
	
	protected fjCharacterAnimationFrog characterAnimation;
	
	[Range(0f, 1f)]
	public float blendWeight = 1.0f;

	/// <summary>
	/// Time base for standWeight; ForceExitRagdoll and LockFrogToTarget reset it, and an immediate
	/// lock sets it 10 s in the past so the ramp is already finished.
	/// </summary>
	protected float standTime;

	public fjRagdollLimbUnit rootLimb;
	public fjRagdollLimbUnit headLimb;
	
	public fjRagdollLimbUnit[] legLimbs;
	public fjRagdollLimbUnit[] leftArmLimbs;
	public fjRagdollLimbUnit[] rightArmLimbs;
	
	/// <summary>
	/// While true, ResolveLookAtIK does nothing.
	/// </summary>
	protected bool armsInUse;
	
	public float handLagTime = 1;
	
	//used as the targets the hands are lerped toward.
	public Transform lastLHandTargetPosition;
	public Transform lastRHandTargetPosition;
	
	protected float lastLHandTargetTime = 0;
	protected float lastRHandTargetTime = 0;
	
	//check if touching
	protected float rHandTouchWeight;
	protected float lHandTouchWeight;
	
	/// <summary>
	/// Seconds since standTime, recomputed in ResolveLimbs; ResolveHandsIK holds both hand touch
	/// weights at 0 while it is below 1.
	/// </summary>
	protected float standWeight = 0;
	
	protected fjRagdollFrogInput inputState = new fjRagdollFrogInput();
	
	protected float ragdollStartTime = 0;
	
	protected float lastFartTime;
	public float minFartInterval = 0.5f;
	
	protected Rigidbody[] physicalGuideRB;

	protected RaycastHit armHit;
	
	protected float armLength = 0.625f;
	
	/// <summary>
	/// Keeps the time of the most recent wall contact; it is not cleared when contact ends.
	/// </summary>
	public float lastWallContact = 0;
	
	public Vector3 wallNormal = new Vector3(0,0,0);
	
	public LayerMask jumpLayers;
	
	/// <summary>
	/// Recomputed on every ResolveHandsIK call, unlike wallNormal and lastWallContact, which keep
	/// their last contact values.
	/// </summary>
	protected bool jumpContact = false;
	
	protected bool leftHandIdle = true;
	protected bool rightHandIdle = true;
	
	protected bool hasFrogMap = false;
	
	protected fjFrogPlacement frogFrame;
	
	public bool ignoreGameIK = false;
	
	public bool isCarried = false;
	
	protected bool lookWithHeadOnly;

	/// <summary>
	/// Reset to 5 on each ragdoll entry, lowered by beenHit with a floor of 0.1, and used to scale
	/// ApplyControlForce.
	/// </summary>
	protected float steerAbility = 5;
	
	protected float frogScale = 1;
	
	public float blendSpeed = 0.5f;

	/// <summary>
	/// When set, this controller's LateUpdate skips its own solve and a parent's LateUpdate solves
	/// it instead.
	/// </summary>
	protected bool manualSolve = false;
	
	/// <summary>
	/// Created in StartFrog, so StartFrog must run before LateUpdate, AddChildRagdoll or
	/// RemoveChildRagdoll touch this list.
	/// </summary>
	protected List<fjRagdollController> childrenToSolve;
	
	protected bool isDead = false;

	public Vector3 cameraIKPosition;
	public bool hasIKPosition = false;
	
	public Transform fartTransform;

	protected bool hasSounds;
	protected fjFrogSoundPlayer soundPlayer;
	
	public virtual void SetUpLimbs(){
		// Collects only while the list is empty, so repeated calls never add limbs twice.
		if (limbUnits.Count <= 0){
			fjRagdollLimbUnit[] componentsInChildren3 = GetComponentsInChildren<fjRagdollLimbUnit>();
			foreach (fjRagdollLimbUnit unit in  componentsInChildren3)
			{
				// Each limb gets the fjRagdollController component found on this object, which can
				// be a subclass instance.
				unit.SetRagdollController(GetComponent<fjRagdollController>());
				if (frogData.isNPC) unit.gameObject.tag = "NPCLimb";
				else unit.gameObject.tag = "PlayerLimb";
				limbUnits.Add(unit);
			}
		}
		
	}
	
	public virtual void StartFrog(){
		childrenToSolve = new List<fjRagdollController>();
		
		// Backdates both hand target times by handLagTime, so each hand starts as if the full lag
		// had already passed.
		lastLHandTargetTime = Time.time - handLagTime;
		lastRHandTargetTime = Time.time - handLagTime;
		
		// Falls back to searching up the hierarchy when no frog data is assigned.
		if (!frogData) frogData = fjFrogData.ScanUpwardForFrogData(transform);
		
		character = frogData.GetCharacter();

		handScanner = character.GetHandScanner();

		if (limbPhysicsMaterial != null)
		{
			Collider[] collideds = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider col in collideds) col.material = limbPhysicsMaterial;
		}

		ik = animationParent.GetComponent<FullBodyBipedIK>();
		grounder = animationParent.GetComponent<GrounderFBBIK>();
		lookAtIK = animationParent.GetComponent<LookAtIK>();
		aimIK = animationParent.GetComponent<AimIK>();
		characterAnimation = animationParent.GetComponent<fjCharacterAnimationFrog>();

		// The IK components are disabled so they do not solve on their own; UpdateIK and the
		// placement methods call solver.Update explicitly. Look-at and aim are only disabled when
		// the full-body IK exists.
		if (ik)
		{
			ik.Disable();
			if (lookAtIK) lookAtIK.Disable();
			if (aimIK) aimIK.Disable();
		}

		standTime = Time.time;
		
		SetUpLimbs();

		SetSoundPlayer(character.GetSoundPlayer());
		
		foreach(fjRagdollLimbUnit u in limbUnits){
			u.HideLimb();
		}
		
		// Random.Range(0,10) returns 0 to 9, so on one start in ten a killable frog shows its limb
		// meshes and hides the skinned mesh, the same look KillFrog produces.
		if (frogData.canBeKilled && UnityEngine.Random.Range(0,10) == 8){
			foreach(fjRagdollLimbUnit u in limbUnits){
				u.ShowLimb();
			}
			
			SkinnedMeshRenderer sm = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
			if (sm != null) sm.enabled = false;
		}

		if (frogData != null && frogData.use2DControls){
			// Assigning constraints replaces any that were set before, and only the root and head
			// are frozen on Z.
			rootLimb.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			headLimb.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		}
		
		// Keeps the root body from colliding with its own character.
		character.SetCollisionWithFrogStatus(rootLimb.rigidbody, false);
	}
	
	/// <summary>
	/// Scales every limb, sets a uniform scale on the root transform, then lets each fjInvertScale
	/// compensate. frogScale also scales the arm reach checks and the bumper offsets below.
	/// </summary>
	public virtual void SetScale(float _scale){
		frogScale = _scale;
		
		CapsuleCollider[] capsules = gameObject.GetComponentsInChildren<CapsuleCollider>();
		SphereCollider[] spheres = gameObject.GetComponentsInChildren<SphereCollider>();
		BoxCollider[] boxes = gameObject.GetComponentsInChildren<BoxCollider>();
		CharacterJoint[] cjs = gameObject.GetComponentsInChildren<CharacterJoint>();
			
		foreach(fjRagdollLimbUnit u in limbUnits){
			u.SetScale(frogScale);
		}
		
		rootLimb.transform.localScale = new Vector3(frogScale, frogScale, frogScale);
			
		fjInvertScale[] inverts = gameObject.GetComponentsInChildren<fjInvertScale>();
		foreach(fjInvertScale i in inverts) i.InvertScale(frogScale);

	}
	
	public virtual void SetCollisionWithRagdollStatus(Rigidbody rb, bool _status){
		// Turns collision on or off between every enabled, non-trigger collider under this ragdoll
		// and every enabled, non-trigger collider that has a rigidbody under rb's object. Pairs on
		// the same rigidbody are skipped, and colliders that are disabled at call time are left as
		// they were.
		Collider[] myCols = gameObject.GetComponentsInChildren<Collider>();
		Collider[] cols = rb.gameObject.GetComponentsInChildren<Collider>();

		foreach (Collider c in myCols)
		{
			if (c.isTrigger) continue;
			foreach (Collider c2 in cols){ 
				if (c2.isTrigger) continue;
				if (c2.attachedRigidbody == null) continue;
				if (c.enabled && c2.enabled && c.attachedRigidbody != c2.attachedRigidbody)
					Physics.IgnoreCollision(c, c2, !_status);
			}
		}
	}

	public virtual Vector3 GetWallNormal()
	{
		return wallNormal;
	}
	
	public virtual bool isContactingWall()
	{
		return jumpContact;
	}
	
	public virtual void CanStandUp(){}
	
	public virtual Animator GetAnimator(){
		return characterAnimation.GetAnimator();
	}

	public virtual bool IsSubmerged(){
		return rootLimb.IsSubmerged();
	}
	
	//---UPDATES---------------------------------------------------------------------|
	public virtual void UpdateState(fjRagdollFrogInput _inputState){
		inputState = _inputState;
		// Only the ragdoll state reacts: jumpDown asks for a push and exitRagdoll tries to stand;
		// animating ignores input.
		switch (ragdollState){
			case RAGDOLL_STATE.RAGDOLL : 
				if (inputState.jumpDown) RequestFart();

				if (inputState.exitRagdoll){
					// Standing is refused while the root is submerged, and ExitRagdoll also
					// requires character.CanStand.
					if (!IsSubmerged()) ExitRagdoll();
					else Debug.Log("exit huh");
				}
				
				break;
			case RAGDOLL_STATE.ANIMATING : return;
			case RAGDOLL_STATE.PLACEMENT : break;
		}
	}
	
	public virtual void KillMe(){
		frogData.KillFrog();
	}
	
	public virtual void KillFrog(){
		// Starts the delayed form of the kill.
		StartCoroutine(KillFrog(false));
	}
	
	public virtual IEnumerator KillFrog(bool immediate) {
		// isDead is set before the first yield, so a second call made during the 0.6 s wait
		// returns at once. The frog enters ragdoll only if allowRagdoll is set, swaps the skinned
		// mesh for limb meshes, waits unless immediate, then kills each limb.
		if (isDead) yield break;
		EnterRagdoll();
		
		isDead = true;
		SkinnedMeshRenderer skinnedMesh = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if (skinnedMesh != null) skinnedMesh.enabled = false;
		
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.ShowLimb();
		}
		
		if (!immediate) yield return new WaitForSeconds(0.6f);
		
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.KillLimb();
		}

	}
	
	public virtual void TryToFart(){ if (soundPlayer) soundPlayer.playFart(fartTransform); }
	
	public virtual void RequestFart(){
		// Ignored for the first 0.9 s of a ragdoll.
		if (Time.time - ragdollStartTime <= 0.9f) return;
		if (Time.time - lastFartTime > minFartInterval){
			
			float pushFactor = 1;
			
			int odds = 7;
			// The roll passes for values above the odds: 8 and 9 (two in ten) normally, 6 to 9
			// (four in ten) once the frog is done for. A pass quadruples the push, plays the sound
			// and calls EscapeShark.
			if (frogData.GetIsDoneFor()) odds = 5;
			if (UnityEngine.Random.Range(0,10) > odds){
				pushFactor = 4;
				TryToFart();
				frogData.EscapeShark();
			}
			
			// Stays 0 until 6 s after ragdoll start and reaches 1 at 9 s; at 7.5 s it is 1.5 / 3 =
			// 0.5.
			float extraMod = Mathf.Min(1,Mathf.Max(0f, Time.time - (ragdollStartTime + 6)) / 3f);
			
			float movePower = 15 * (2 + steerAbility * 0.3f) * 19 * extraMod;
			float controlPower = 10;

			if (rootLimb.rigidbody != null){
				Rigidbody rb = rootLimb.rigidbody;
				if (rb.IsSleeping()) rb.WakeUp();
				// An upward decreasing force of 100 × pushFactor for 0.2 s on the root, skipped
				// once the frog is done for.
				if(!frogData.GetIsDoneFor()) fjPhysicsToolBox.GetInstance().StartAddingForceDecreasing(rb, 100 * pushFactor, 0.2f, new Vector3(0,1,0));
			}
		}
		// Updated on every call past the 0.9 s check, including rejected ones. With
		// minFartInterval 0.5, presses 0.3 s apart after the first keep pushing the window back,
		// and none of them pass.
		lastFartTime = Time.time;
	}
	
	public virtual Rigidbody GetParentBody(){
		return rootLimb.rigidbody;
	}
	
	public virtual Transform GetTargetTransform(){
		return rootLimb.transform;
	}
	
	public virtual void PrepareForCarry(fjCharacterRagdollFrog targetFrog){
		// Makes each limb kinematic and stops it colliding with the carrier's character and
		// ragdoll; isCarried makes SolveRagdoll return early. SetForCarry makes the limbs dynamic
		// again without restoring collision, and ReleaseFromCarry restores both.
		isCarried = true;
		foreach(fjRagdollLimbUnit rd in limbUnits){
			if (rd.rigidbody != null){
				rd.SetKinematic(true);
				targetFrog.SetCollisionWithFrogStatus(rd.rigidbody, false);
				targetFrog.frogData.GetRagdoll().SetCollisionWithRagdollStatus(rd.rigidbody, false);
			}
		}
	}
	
	public virtual void SetForCarry(fjCharacterRagdollFrog targetFrog){
		foreach(fjRagdollLimbUnit rd in limbUnits){ rd.SetKinematic(false); }
	}
	
	public virtual void ReleaseFromCarry(fjCharacterRagdollFrog targetFrog){
		foreach(fjRagdollLimbUnit rd in limbUnits){
			if (rd.rigidbody != null){
				rd.SetKinematic(false);
				targetFrog.SetCollisionWithFrogStatus(rd.rigidbody, true);
				targetFrog.frogData.GetRagdoll().SetCollisionWithRagdollStatus(rd.rigidbody, true);
			}
		}
		isCarried = false;
	}
	
	public virtual List<Rigidbody> GetRigidbodysForThrow(){
		Debug.Log("get boddies for throw");
		List<Rigidbody> bodies = new List<Rigidbody>();
		// Returns every rigidbody under this object, including any that belong to no limb unit.
		Rigidbody[] children = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody b in children) bodies.Add(b);
		return bodies;
	}
	
	public virtual void DelayCollision(){}
	
	public virtual void RemoveChildRagdoll(fjRagdollController rd){
		// The loop does not break, so it keeps the last match; AddChildRagdoll rejects duplicates,
		// so there is at most one.
		int i = 0;
		int target = -1;
		foreach(fjRagdollController c in childrenToSolve){
			if (c == rd) target = i;
			i++;
		}
		
		if (target > -1 && childrenToSolve.Count > target){
			// Hands solving back to the child only if the child object still exists.
			if (childrenToSolve[target]) childrenToSolve[target].SetManualSolve(false);
			childrenToSolve.RemoveAt(target);
		}
	}
	
	public virtual void AddChildRagdoll(fjRagdollController rd){
		// Null and duplicate children are rejected, so each child is solved once per frame.
		if (!rd) return;
		
		foreach(fjRagdollController c in childrenToSolve){
			if (c == rd) return;
		}
		
		rd.SetManualSolve(true);
		childrenToSolve.Add(rd);
	}

	public virtual void SetManualSolve(bool b) { manualSolve = b; }
	public virtual bool GetManualSolve() { return manualSolve; }

	public virtual void FixedUpdate (){ 
		// Recomputes the hand override targets at the physics rate; ResolveHandsIK reads them in
		// LateUpdate.
		CheckOverRide();
	}

	//---SOLVE----------------------------------------------------------------------|
	public virtual void LateUpdate (){
		// Children are solved after this controller, and only while their manualSolve flag is
		// still set.
		if (!manualSolve) SolveRagdoll();
		
		foreach(fjRagdollController c in childrenToSolve){
			if (c.GetManualSolve()){
				c.SolveRagdoll();
			}
		}
	}
	
	public virtual void SolveRagdoll (){
		// In ragdoll each limb is only marked. Placement first pins effectors to the placement,
		// and both placement and animating then run IK before resolving the limbs.
		if (isCarried) return;
		switch (ragdollState){
			case RAGDOLL_STATE.RAGDOLL: 
				foreach(fjRagdollLimbUnit limb in limbUnits){ limb.MarkLimb(); }
				break;
			case RAGDOLL_STATE.PLACEMENT : 
				MapToFrogPlacement();
				UpdateIK();
				ResolveLimbs();
				break;
			case RAGDOLL_STATE.ANIMATING : 
				UpdateIK();
				ResolveLimbs();
				break;
		}
	}
	
	public virtual void ReverseLimbs(){
		foreach(fjRagdollLimbUnit unit in limbUnits){ unit.Reverse(); }
	}
	
	public virtual void ResolveLimbs (){
		foreach(fjRagdollLimbUnit unit in limbUnits){
			// Time.time is fixed within a frame, so every limb gets the same weight. At 0.4 s
			// after standTime each limb gets Resolve(0.4); from 1 s on, the unweighted Resolve is
			// used.
			standWeight = Time.time - standTime;
			if (standWeight >= 1){ 
				unit.Resolve();
			}
			else{
				unit.Resolve(standWeight);
			}
		}
	}
	
	public virtual bool IsRagdoll(){
		return ragdollState == RAGDOLL_STATE.RAGDOLL;
	}

	public virtual float GetRagdollTime(){
		return Time.time - ragdollStartTime;
	}

	public virtual void SetMinMass(){ foreach(fjRagdollLimbUnit u in legLimbs) u.SetLightMass(); }
	public virtual void SetNormalMass(){ foreach(fjRagdollLimbUnit u in legLimbs) u.SetOrigionalMass(); }
	
	public virtual void FreeLegs(){
		foreach(fjRagdollLimbUnit u in legLimbs) u.SetKinematic(false);
	}
	
	public virtual void SnapLegs(){
		// Has no effect while in ragdoll.
		if (ragdollState != RAGDOLL_STATE.RAGDOLL){
			foreach(fjRagdollLimbUnit u in legLimbs) u.SetKinematic(true);
		}
	}
	
	public virtual void beenHit(float colMag, Vector3 pos){
		// Each unit of collision magnitude removes 0.04. From 5, a hit of 50 leaves 3, and a hit
		// of 200 would give -3, which is clamped to 0.1.
		steerAbility -= colMag * 0.04f;
		steerAbility = steerAbility >= 0.1f ? steerAbility : 0.1f;
	}
	
	public virtual void OverrideSteerAbility(float sa){ steerAbility = sa; }

	public virtual void ApplyControlForce(Vector3 f){
		Rigidbody bodyToMove = headLimb.rigidbody;
		
		if (!bodyToMove) return;
		
		if (bodyToMove.IsSleeping()) bodyToMove.WakeUp();
		// Pushes the head only, scaled by 6 + steerAbility: 11× at the default of 5 and 6.1× at
		// the floor.
		bodyToMove.AddForce(f * (6 + steerAbility));
	}
	
	public virtual void PlaceOnLimb(Rigidbody body, fjFrogLimbPlacer limbPlacer){
		// Snaps the body to the matched bone, then applies the placer's offset from that bone: the
		// world-space position difference and the rotation relative to the bone. A kinematic body
		// is moved directly; a dynamic one gets a velocity of offset / deltaTime, so it covers the
		// offset in one step.
		fjRagdollLimbUnit limb = GetLimb(limbPlacer);
		Transform limbBone = limb.GetBoneTransform();
		body.transform.rotation = limbBone.rotation;
		body.transform.position = limbBone.position;
		Vector3 offset = limbPlacer.transform.position - limbBone.position;
		Quaternion qOffset = Quaternion.Inverse(limbBone.rotation) * limbPlacer.transform.rotation;
		if (body.isKinematic){
			body.transform.rotation = body.transform.rotation * qOffset;
			body.transform.position = body.transform.position + offset;
		}
		else{
			body.rotation = body.rotation * qOffset;
			Vector3 force = offset / Time.deltaTime;
			body.velocity = force;
		}
	}
	
	public virtual FixedJoint AttachToLimb(Rigidbody rb, fjFrogLimbPlacer limbPlacer){
		// Shifts rb by the limb's position minus the placer's and rotates it by their relative
		// rotation, then joins it to the limb with a new FixedJoint. Each call adds another joint,
		// and the caller owns the one returned.
		fjRagdollLimbUnit limb = GetLimb(limbPlacer);
		Vector3 offset = -limbPlacer.transform.position + limb.transform.position;
		Quaternion qOffset = Quaternion.Inverse(limbPlacer.transform.rotation) * limb.transform.rotation;
		
		rb.transform.position = rb.transform.position + offset;
		rb.rotation = rb.rotation * qOffset;
		
		FixedJoint fixedJoint= (FixedJoint)rb.gameObject.AddComponent(typeof(FixedJoint));
		
		fixedJoint.connectedBody = limb.rigidbody;
		
		return fixedJoint;
	}
	
	public virtual fjRagdollLimbUnit GetLimb(fjFrogLimbPlacer limbPlacer){
		// Returns the first limb whose boneId matches, or rootLimb when none does.
		foreach(fjRagdollLimbUnit limb in limbUnits){
			if (limb.boneId == limbPlacer.boneId) return limb;
		}
		return rootLimb;
	}

	//---RAGDOLL MANIPULATION-------------------------------------------------------|
	
	public virtual void EnterRagdoll(){
		// Acts only when not already in ragdoll, so ragdollStartTime and steerAbility reset once
		// per entry. Children on RagdollDeactivated move to Ragdoll, and all limbs become dynamic
		// with gravity.
		if (!allowRagdoll) return;
		if (ragdollState != RAGDOLL_STATE.RAGDOLL){
			
			ragdollStartTime = Time.time;
			steerAbility = 5;

			if (handScanner) handScanner.EnterRagdoll();

			foreach(Transform child in gameObject.GetComponentsInChildren<Transform>()){
				if (child.gameObject.layer == LayerMask.NameToLayer("RagdollDeactivated")) child.gameObject.layer = LayerMask.NameToLayer("Ragdoll");
			}

			ragdollState = RAGDOLL_STATE.RAGDOLL;
			
			foreach(fjRagdollLimbUnit limb in limbUnits){
				limb.UseGravity(true);
				limb.SetKinematic(false);
			}

			 
			character.EnterRagdoll();
		}
	}
	
	public virtual void ForceExitRagdoll(){
		
		// Skips the CanStand check and runs even when already animating. Resetting standTime makes
		// ResolveLimbs ramp back in over one second, while limbs go kinematic without gravity and
		// the layers return to RagdollDeactivated.
		ReverseLimbs();
		
		standTime = Time.time;
		standWeight = 0;

		foreach(Transform child in gameObject.GetComponentsInChildren<Transform>()){
			if (child.gameObject.layer == LayerMask.NameToLayer("Ragdoll")) child.gameObject.layer = LayerMask.NameToLayer("RagdollDeactivated");
		}


		if (handScanner) handScanner.ExitRagdoll();

		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.MarkLimb();
			limb.SetKinematic(true);
			limb.UseGravity(false);
			limb.UnFixBody();
		}
		
		ragdollState = RAGDOLL_STATE.ANIMATING;
		
		character.ExitRagdoll();
	}
	
	
	public virtual void ExitRagdoll(){
		// The checked exit, used by UpdateState.
		if (character.CanStand()) ForceExitRagdoll();
	}
	
	public virtual void AddForce(Vector3 force){
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.AddForce(force);
		}
	}
	
	public virtual void SetVelocity(Vector3 vel){
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.SetVelocity(vel);
		}
	}

	public virtual void StartAddingImpactForce(float f, float t, Vector3 dir){
		// Each of these fans the same call out to every limb unit.
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.StartAddingImpactForce(f, t, dir);
		}	
	}
	
	public virtual void StartAddingForce(float f, float t, Vector3 dir){
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.StartAddingForce(f, t, dir);
		}	
	}
	
	public virtual void UpdateIK(){
		
		if (!useIK) return;

		// In placement only the look-at runs, because MapToFrogPlacement has already solved the
		// body.
		if (ragdollState == RAGDOLL_STATE.PLACEMENT) ResolveLookAtIK();
		else {
			fjCharacterBumper bumper = character.GetCharacterBumper();
			if (ignoreGameIK){
				// With ignoreGameIK, only a non-NPC frog solves its body, and no extra offsets are
				// added.
				if (!frogData.isNPC && ik) ik.solver.Update();
			}
			else{
				// The order is: bumper and weapon offsets, hands (non-NPC only), a body solve,
				// then unless pixelFrog a look-at followed by a second body solve.
				if (bumper) ResolveBumperIK(bumper);
				if (!frogData.isNPC) ResolveHandsIK();
				ik.solver.Update();
		
				if (!frogData.pixelFrog){
					ResolveLookAtIK();
					ik.solver.Update();
				}
			}
			
		}
		
	}
	
	public virtual void ReleaseHold(ExitStyle exitStyle){
		// Every style clears the placement flag; LAUNCH leaves the ragdoll state unchanged.
		hasFrogMap = false;
		switch (exitStyle.exitPlacementStyle){

			case ExitPlacementStyle.STAND :
				ForceExitRagdoll();
				break;

			case ExitPlacementStyle.LIMP :
				EnterRagdoll();
				break;
				
			case ExitPlacementStyle.LAUNCH :
				break;
				
		}
	}
	
	public virtual void LockFrogToTarget(fjFrogPlacement placement){
		LockFrogToTarget(placement, false);
	}
	
	public virtual void LockFrogToTarget(fjFrogPlacement placement, object immediate){
		foreach(fjRagdollLimbUnit limb in limbUnits){
			limb.MarkLimb();
		}
		
		// immediate is an object converted by the Boo runtime. When true, standTime is backdated
		// 10 s so the limbs get full weight at once; otherwise they ramp in over one second.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(immediate)){
			standTime = Time.time - 10;
			SetToFrogPlacement(placement);
		}
		else{
			standTime = Time.time;
			SetToFrogPlacement(placement);
		}
	}
	
	public virtual void SetToFrogPlacement(fjFrogPlacement _frogFrame){
		// Switches to placement; SolveRagdoll then maps frogFrame every frame, so frogFrame must
		// be set before the next LateUpdate.
		ragdollState = RAGDOLL_STATE.PLACEMENT;
		hasFrogMap = true;
		frogFrame = _frogFrame;
	}
	
	public virtual void DisablePlacement() { hasFrogMap = false; }

	public virtual void MapEffector(IKEffector effector, Transform t){

		// Full weights pin the effector to the transform's pose.
		effector.position = t.position;
		effector.rotation = t.rotation;
		effector.positionWeight = 1f;
		effector.rotationWeight = 1f;

	}	
	
	public virtual void UnlockEffector(IKEffector effector){
		
		effector.positionWeight = 0;
		effector.rotationWeight = 0;
		
	}

	public virtual void MapToFrogPlacement(){

		if (!ik) return;

		fjFrogLimbPlacer[] limbs = frogFrame.GetLimbs();
		
		// Reset each call; the last camera-target placer sets cameraIKPosition, and such placers
		// pin no effector.
		hasIKPosition = false;


		foreach(fjFrogLimbPlacer lp in limbs){
			if (lp.isCameraTarget){
				hasIKPosition = true;
				cameraIKPosition = lp.transform.position;
			}
			else if (lp.inUse){ 
				MapEffector(ik.solver.GetEffector(lp.effectorType), lp.transform);
			}
		}
		
		ik.solver.Update();

	}
	
	public virtual void UnlockIK(){
		
		if (!ik) return;
		
		fjFrogLimbPlacer[] limbs = frogFrame.GetLimbs();
		// Zeroes the effectors of every placer, in use or not, and needs frogFrame to be set.
		foreach(fjFrogLimbPlacer lp in limbs){
			UnlockEffector(ik.solver.GetEffector(lp.effectorType));
		}
		
		hasFrogMap = false;
		ik.solver.Update();
		DisablePlacement();
		
	}
	
	/// <summary>
	/// Smoothed look-at weight that carries over between frames.
	/// </summary>
	protected float headBlend = 0;

	public virtual void ResolveLookAtIK(){
		
		if (!armsInUse){
			if (!lookAtIK) return;
			
			Vector3 target = lookAtTarget.position;
			
			fjCharacterInteraction character = this.character.GetCharacterInteraction();
			
			Vector3 lookVect = -headLimb.transform.position + target;
			
			float angle = Vector3.Angle(headLimb.transform.forward, lookVect.normalized);
			
			float maxAngle = 60.0f;
			
			// The 60° gate covers all three cases, so the 108 and 90 divisors only ever see angles
			// under 60. At 60° or more nothing changes and the look-at is not solved that frame.
			if (angle < maxAngle){
				
				float tmpBlend;
				
				if (hasFrogMap){
					maxAngle = 108;
					// At 54°, the target is 1.2 - 54/108 = 0.7. headBlend eases toward it by
					// deltaTime × 10 per frame, about a sixth of the gap at 60 fps.
					tmpBlend = 1.2f - angle/maxAngle;
					tmpBlend = tmpBlend >= 0 ? tmpBlend : 0;
					headBlend = Mathf.Lerp(headBlend, tmpBlend, Time.deltaTime*10);
					lookAtIK.solver.IKPositionWeight = headBlend;
					lookAtIK.solver.bodyWeight = 0.1f;
					lookAtIK.solver.headWeight = 0.8f;
				}
				else if (character){
					if (character.IsHolding()){
						maxAngle = 90;
						tmpBlend = 1.01f - angle/maxAngle;
						tmpBlend = tmpBlend >= 0 ? tmpBlend : 0;
						headBlend = Mathf.Lerp(headBlend, tmpBlend, Time.deltaTime*10);
						lookAtIK.solver.IKPositionWeight = headBlend;
						lookAtIK.solver.bodyWeight = 0.4f;
						lookAtIK.solver.headWeight = 0.95f;
					}
					else{
						maxAngle = 60;
						// At 30° with free hands, 1.01 - 30/60 = 0.51.
						tmpBlend = 1.01f - angle/maxAngle;
						tmpBlend = tmpBlend >= 0 ? tmpBlend : 0;
						headBlend = Mathf.Lerp(headBlend, tmpBlend, Time.deltaTime*10);
						lookAtIK.solver.IKPositionWeight = headBlend;
						lookAtIK.solver.bodyWeight = 0.5f;
						lookAtIK.solver.headWeight = 0.9f;
					}
				}
				
				// Without a frog map or a character interaction the weights are left as they were,
				// but the target is still set and the solve still runs.
				lookAtIK.solver.IKPosition = target;

				lookAtIK.solver.Update();
				
			}
			
		}
		
	}
	
	public virtual void ResolveAimIK(){
		bool aiming = false;
		// Aims at the same target as the look-at.
		aimIK.solver.IKPosition = lookAtTarget.position;
		aimIK.solver.Update();
	}
	
	public virtual void ResolveBumperIK(fjCharacterBumper bumper){
		
		fjCharacterInteraction ci = character.GetCharacterInteraction();

		fjWeaponController weapon = ci.GetWeapon();
		
		if (weapon){
			
			// Horizontal vector to the weapon. With the weapon 1 m ahead, the body offset moves
			// 0.2 m back and each shoulder 0.4 m back.
			Vector3 d = -character.transform.position + weapon.transform.position;
			d.y = 0;
			
			
			ik.solver.bodyEffector.positionOffset += -d * 0.2f; 
			ik.solver.leftShoulderEffector.positionOffset += -d * 0.4f; 
			ik.solver.rightShoulderEffector.positionOffset += -d * 0.4f; 
			
		}

		float bumpAmount = bumper.EffectFactor();
		Vector3 bump = bumper.GetOffset();
		
		Vector3 vBump = new Vector3(0, bump.y, 0);
		Vector3 hBump = new Vector3(bump.x, 0, bump.z);
		
		float crotch = ci.GetBumperOffset();
		// The signed value drives the forward shoulder push; its magnitude lowers the shoulders.
		float absCrotch = crotch >= 0 ? crotch : -crotch;
		
		
		Vector3 yShoulder = vBump + new Vector3(0, -absCrotch, 0);

		// Clamps to [-0.25, 0.2]. With bump.y 0.1 and crotch -0.5, 0.1 - 0.5 = -0.4 becomes -0.25.
		yShoulder.y = yShoulder.y <= 0.2f ? yShoulder.y >= -0.25f ? yShoulder.y : -0.25f : 0.2f;

		// Offsets are added with +=, scaled by bumpAmount, and skipped when it is 0.01 or less.
		if (bumpAmount > 0.01f){
		
			ik.solver.bodyEffector.positionOffset += yShoulder * bumpAmount;
			ik.solver.leftShoulderEffector.positionOffset += (yShoulder + hBump
				 + crotch * character.transform.forward * frogScale) * bumpAmount;
			
			ik.solver.rightShoulderEffector.positionOffset += (yShoulder + hBump
				+ crotch * character.transform.forward * frogScale) * bumpAmount;
		}
	}
	
	public virtual float GetHorizontalDistance(Vector3 p1, Vector3 p2)
	{
		// Distance with the vertical component removed.
		return Vector3.Scale(-p1 + p2, new Vector3(1,0,1)).magnitude;
	}
	
	public virtual void CheckOverRide(){
		
		// Both flags are cleared each physics step and stay clear in ragdoll or while the frog is
		// locked.
		overrideRight = false;
		overrideLeft = false;
		
		if (IsRagdoll() || frogData.IsLocked()) return;
		
		Vector3 point = new Vector3();
		
		fjCharacterInteraction ci = character.GetCharacterInteraction();
		if (ci && ci.IsHolding()){
			fjFrogItemPlacement placement = ci.OverrideItemPlacement();
			if (placement){
				fjFrogLimbPlacer[] limbs = placement.GetLimbs();
				// Hand placers within 1.5 m horizontally of the character become the targets for
				// that hand; if several qualify, the last one wins.
				foreach(fjFrogLimbPlacer lp in limbs){
					if (lp.effectorType == FullBodyBipedEffector.LeftHand){
						point = lp.GetPosition();
						float dist = GetHorizontalDistance(character.transform.position, point);
						if (dist < 1.5f){
							overrideLeft = true;
							leftTargetPosition = point;
							leftTargetRotation = lp.GetRotation();
						}
					}
					if (lp.effectorType == FullBodyBipedEffector.RightHand){
						point = lp.GetPosition();
						float dist = GetHorizontalDistance(character.transform.position, point);
						if (dist < 1.5f){
							overrideRight = true;
							rightTargetPosition = lp.GetPosition();
							rightTargetRotation = lp.GetRotation();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Written by CheckOverRide when overriding and by ResolveHandsIK otherwise.
	/// </summary>
	protected Vector3 leftTargetPosition;
	protected Quaternion leftTargetRotation;
	
	protected Vector3 rightTargetPosition;
	protected Quaternion rightTargetRotation;
	
	protected bool overrideRight;
	protected bool overrideLeft;

	public virtual void ResolveHandsIK(){
		
		IKEffector leftHand = ik.solver.leftHandEffector;
		IKEffector rightHand = ik.solver.rightHandEffector;
		
		// Without a scanner the hands only keep their relative positions, and no targeting runs.
		if (!handScanner){
			leftHand.maintainRelativePositionWeight = 1;
			rightHand.maintainRelativePositionWeight = 1;
		}
		else{
		
		if (!overrideRight){
			handScanner.UpdateRightHandScanner();
			rightHandIdle = false;
			rightHand.maintainRelativePositionWeight = 0;
			rightTargetPosition = lastRHandTargetPosition.position;
			rightTargetRotation = lastRHandTargetPosition.rotation;
				
			// Beyond 1.5 m the hand drops to zero weight and releases any touch. Closer in, the
			// weight eases toward 1 while touching and toward 0 otherwise, at 5 × deltaTime per
			// frame.
			float dist = GetHorizontalDistance(character.transform.position, rightTargetPosition);
			if (dist > 1.5f){
				rHandTouchWeight = 0;
				if (handScanner.RightHandHasTouch()) handScanner.ReleaseRightHand();
			}
			else{
				rHandTouchWeight = Mathf.Lerp(rHandTouchWeight, handScanner.RightHandHasTouch() ? 1 : 0, Time.deltaTime * 5);
				// standWeight here is the value from the previous ResolveLimbs, because UpdateIK
				// runs before ResolveLimbs; this keeps the hands off during the first second after
				// standing.
				if (standWeight < 1) rHandTouchWeight = 0;
			}
			
			if (!handScanner.RightHandChanged()){
				// The lerp uses the weight squared, so at weight 0.5 the effector moves a quarter
				// of the way. A scanner change snaps the hand to the target instead.
				rightHand.position = Vector3.Lerp(rightHand.position, rightTargetPosition,  rHandTouchWeight * rHandTouchWeight);
				rightHand.rotation = Quaternion.Lerp(rightHand.rotation, rightTargetRotation,  rHandTouchWeight * rHandTouchWeight);
			}
			else{
				rightHand.position = rightTargetPosition;
				rightHand.rotation = rightTargetRotation;
			}
			
			rightHand.positionWeight = rHandTouchWeight;
			rightHand.rotationWeight = rHandTouchWeight;
				
		}
		else{
			// An override pins the hand with full weight.
			rightHand.position = rightTargetPosition;
			rightHand.rotation = rightTargetRotation;
			rightHand.positionWeight = 1;
			rightHand.rotationWeight = 1;
		}
		
		if (!overrideLeft){
			handScanner.UpdateLeftHandScanner();
			leftHandIdle = false;
			leftHand.maintainRelativePositionWeight = 0;
			leftTargetPosition = lastLHandTargetPosition.position;
			leftTargetRotation = lastLHandTargetPosition.rotation;
				
			float dist = GetHorizontalDistance(character.transform.position, leftTargetPosition);
			if (dist > 1.5f){
				lHandTouchWeight = 0;
				if (handScanner.LeftHandHasTouch()) handScanner.ReleaseLeftHand();
			}
			else{
				lHandTouchWeight = Mathf.Lerp(lHandTouchWeight, handScanner.LeftHandHasTouch() ? 1 : 0, Time.deltaTime* 5);
				if (standWeight < 1) lHandTouchWeight = 0;
			}
			
			if (!handScanner.LeftHandChanged()){
				leftHand.position = Vector3.Lerp(leftHand.position, leftTargetPosition,  lHandTouchWeight * lHandTouchWeight );
				leftHand.rotation = Quaternion.Lerp(leftHand.rotation, leftTargetRotation,  lHandTouchWeight* lHandTouchWeight );
			}
			else{
				leftHand.position = leftTargetPosition;
				leftHand.rotation = leftTargetRotation;
			}
			
			leftHand.positionWeight = lHandTouchWeight;
			leftHand.rotationWeight = lHandTouchWeight;
				
		}
		else{
			leftHand.position = leftTargetPosition;
			leftHand.rotation = leftTargetRotation;
			leftHand.positionWeight = 1;
			leftHand.rotationWeight = 1;
		}
		
		}
		
		// Wall contact is recomputed here, so it stays false on frames where this method does not
		// run.
		jumpContact = false;
		if (handScanner && handScanner.IsContactingWall()){
			
			lastWallContact = Time.time;
			wallNormal = handScanner.wallNormal;
			jumpContact = true;
		}
	}
	
	public virtual bool CheckArmStretchAngle(Vector3 positionOffset){
		bool inAngle = false;
		// True when the offset is shorter than 0.9 × frogScale and within 120° of forward
		// horizontally. At scale 1, an offset of (0.6,0,0) with forward (0,0,1) gives 90° and
		// returns true.
		if (positionOffset.magnitude < 0.9f * frogScale && 
			Vector3.Angle( Vector3.Scale(positionOffset, new Vector3(1,0,1)), 
				Vector3.Scale(character.transform.forward, new Vector3(1,0,1))) < 120) inAngle = true;
			
		return inAngle;
	}
	
	public virtual bool GetSpherecastArm(Vector3 pos, Vector3 dir){

		Ray ray = new Ray(pos, dir);
		float radius = 0.2f * frogScale;
		float length = 1.75f * frogScale;
		armHit = new RaycastHit();
		// Casts a ray of 1.75 × 1.5 × frogScale (2.625 m at scale 1) against touchLayers and
		// stores the hit in armHit.
		return Physics.Raycast(ray, out armHit, length * 1.5f, touchLayers);
	}
	
	public virtual void MoveToPosition(Vector3 pos){
		// Limbs are made kinematic while the root is teleported, then every limb is left
		// non-kinematic, whatever its state was before.
		foreach(fjRagdollLimbUnit rd in limbUnits){
			rd.SetKinematic(true);
		}
		
		rootLimb.transform.position = pos;
		
		foreach(fjRagdollLimbUnit rd in limbUnits){
			rd.SetKinematic(false);
		}
	}
	
	public virtual void SetSoundPlayer(fjFrogSoundPlayer sp){
		soundPlayer = sp;
		// Must run after SetUpLimbs to reach the limbs; StartFrog keeps that order.
		hasSounds = soundPlayer != null;
		foreach(fjRagdollLimbUnit rd in limbUnits){
			rd.SetSoundPlayer(sp);
		}
	}
}
