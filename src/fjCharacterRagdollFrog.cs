/*
 * Moves one frog's body each frame, either from player input (UpdateState) or from built-in
 * chasing logic (UpdateNPC), and builds the fjAnimState given to the animation component. Both
 * paths smooth forward speed, turn the rigidbody, and check the ground. Both switch to ragdoll
 * when submerged or after falling too long, and set friction. On ground they snap the legs; in the
 * air they add heavy gravity plus fading steering force. The player path also handles jumps, air
 * jumps, combat and object interaction. The NPC path gets up from ragdoll on a timer kept in
 * lastStand, which EnterRagdoll sets.
 */
using UnityEngine;


[System.Serializable]
public class fjCharacterRagdollFrog : fjFrogControllerBase {
	protected fjRagdollFrogInput inputState = new fjRagdollFrogInput();
	protected fjAnimState animState;
	protected float lastStand;
	/// <summary>
	/// Time of the last path retarget; both NPC branches wait 5 seconds between retargets.
	/// </summary>
	protected float lastSetPath ;
	/// <summary>
	/// True while the NPC is chasing a player; its first frame of a chase forces a retarget.
	/// </summary>
	protected bool chasingFrog;
	protected bool isWaiting;

	public virtual fjRagdollFrogInput GetInputState () {
		return inputState;
	}

	public virtual void FaceForward () {
		base.FaceForward (inputState.camForward);
	}

	public override void EnterRagdoll () {
		lastStand = Time.time;
		base.EnterRagdoll();
	}

	public virtual void UpdateNPC () {
		if(ragdollController.IsRagdoll()) {
			// Ragdolled at t=10, the NPC stands at t≥14 unless submerged; either way the timer
			// restarts, so a submerged frog retries every 4 seconds.
			if(Time.time-lastStand > 4.0f) {
				if(!ragdollController.IsSubmerged())
					ragdollController.ExitRagdoll();
				lastStand = Time.time;
			}
		}else {
			// Input restarts at zero each frame; move stays zero unless a branch below sets it.
			inputState = new fjRagdollFrogInput();
			float triggerVal = 0;
			Vector3 direction = new Vector3(0,0,0);
			bool inRange = false;
			if(frogData.zombieEnabled) {
				Vector3 target = new Vector3();
				TrackPlayer player = fjScan.GetNearestPlayer(ragdollController.rootLimb.transform, frogData.scanDistance, 180.0f);
				if(player.inRange) {
					target  = player.target.position;
					inRange = true;
					if (pathFindingAvailable) {
						if(Time.time-lastSetPath > 5 || !chasingFrog) {
							pathFindingSystem.SetNewTarget(target);
							lastSetPath = Time.time;
						}
						Vector3 dest = pathFindingSystem.GetNextPosition(transform.position);
						Vector3 toWaypoint = (-transform.position)+dest;
						Vector3 toTarget = (-transform.position)+target;
						// Heads for the next waypoint only when it is nearer than the player;
						// otherwise straight at the player.
						if(toWaypoint.magnitude < toTarget.magnitude)
							target = dest;
					}
					chasingFrog = true;
					Vector3 navPosition = target;
					Vector3 navVector = (-transform.position) + navPosition;
					navVector = Vector3.Scale(navVector, new Vector3(1,0,1));
					var speed = navVector.magnitude;
					// Horizontal distance clamped to 0.1–1: a player 3 units away gives full 0.5 ×
					// chaseSpeed, one 0.05 away gives a tenth of that.
					speed = speed<0.1f ? 0.1f : speed>1.0f ? 1.0f : speed;
					inputState.move = navVector.normalized * speed * 0.5f * frogData.chaseSpeed;
				}
			}
			// Once no player is in range and 5 seconds have passed since the chase's last
			// retarget, the path is recomputed once and the chase ends; a valid path is then
			// followed.
			if(pathFindingAvailable && !inRange) {
				if(Time.time-lastSetPath > 5 && chasingFrog) {
					pathFindingSystem.UpdatePath();
					lastSetPath = Time.time;
					chasingFrog = false;
				}
				if(pathFindingSystem.CheckValidPath()) {
					inputState.move = pathFindingSystem.GetMovement() * pathFindingSystem.GetSpeed()*0.5f;
				}
			}
			
			isHoldingJump = false;
			turnAcceleration = Mathf.Lerp(turnAcceleration, 1.0f, 5f* Time.deltaTime); 
			animState = new fjAnimState();
			forward = Mathf.Lerp(forward, inputState.move.magnitude, Time.deltaTime*forwardAcceleration);
			animState.forward = forward * forwardMlp;
			animState.move = inputState.move;
			animState.stick = inputState.stick;
			animState.yVelocity = 1f;
			 
			LookNPC();
			GroundCheck();
			
			if(ragdollController.IsSubmerged()) {
				ConvertEnergyToRagdoll();
				return;
			}
			
			// Ground more than 3 units below for over 1.5 seconds of accumulated frames turns the
			// frog into a ragdoll; landing closer resets the count.
			if(groundDistance > 3) {
				fallTime += Time.deltaTime;
				if(fallTime > 1.5f) {
					ConvertEnergyToRagdoll();
					return;
				}
			}else
				fallTime = 0;
			
			animState.onGround = onGround;
			animState.strafe = onGround?inputState.strafe:false;

		// The NPC grips only within half the airborne threshold, the player path within the full
		// threshold.
		if(inputState.move == Vector3.zero && groundDistance < airborneThreshold*0.5f)
			HighFriction();
		else
			ZeroFriction();
		
		
		if(onGround) {
				ragdollController.SnapLegs();
				grounder.weight = 1.0f;
				animState.jump = false;
			}else {
				animState.jump = false;
				// Air steering scales with 1.3 − lerpFactor, fading from 1.3 to 0.3 over 3
				// seconds; e.g. 1.5 s airborne gives 0.8.
				float lerpFactor = (Time.time-startAirTime)/3.0f;
				lerpFactor = lerpFactor>1?1:lerpFactor;
				rigidbody.rotation *= characterAnimation.GetAnimator().deltaRotation;
				// Scaling by mass makes the extra sevenfold gravity and steering the same
				// acceleration for any body mass.
				rigidbody.AddForce(Physics.gravity*7+(inputState.move*forward*airSpeed * (1.3f-lerpFactor))*rigidbody.mass);
			}
			if(animState != null) {
				animState.ragdoll = ragdollController.IsRagdoll();
				characterAnimation.UpdateState(animState);
			}
		}
	}

	public virtual void UpdateState (fjRagdollFrogInput _inputState) {
		inputState = _inputState;
		
		// While overridden, the body is pinned kinematically to lockTarget and the animation is
		// moved there too.
		if (IKOverride){
			rigidbody.rotation = lockTarget.transform.rotation;
			rigidbody.position = lockTarget.transform.position;
			characterAnimation.Relocate(lockTarget.transform);
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = true;
			bumper.Fix();
		}else {
				animState = new fjAnimState();
				animState.ragdoll = ragdollController.IsRagdoll();
			if(!animState.ragdoll) {
				isHoldingJump = inputState.jump;
				turnAcceleration = Mathf.Lerp(turnAcceleration, 1.0f, 5f* Time.deltaTime); 
				forward = Mathf.Lerp(forward, inputState.move.magnitude, Time.deltaTime*forwardAcceleration);
				animState.forward = forward * forwardMlp;
				animState.move = inputState.move;
				animState.stick = inputState.stick;
				animState.yVelocity = 1f;
				Look();
				
				GroundCheck();
				
				if(ragdollController.IsSubmerged()) {
					ConvertEnergyToRagdoll();
					return;
				}
				
				if(groundDistance > 3) {
					fallTime += Time.deltaTime;
					if(fallTime > 1.5f) {
						ConvertEnergyToRagdoll();
						return;
					}
				}else
					fallTime = 0;
				
				animState.onGround = onGround;
				animState.strafe = onGround?inputState.strafe:false;
				if(inputState.move == Vector3.zero && groundDistance < airborneThreshold)
					HighFriction();
				else
					ZeroFriction();
				
				if(onGround) {
					ragdollController.SnapLegs();
					if(grounder)
						grounder.weight = 1.0f;
					// jumpVector keeps the stick direction from the ground frame in which the jump
					// is requested.
					animState.jump = Jump();
					jumpVector = inputState.move;
				} else {
					animState.forward = animState.forward*0.5f;
					animState.jump = AirJump();
					if(grounder) {
						grounder.weight = 1.0f;
					}
					
					if(characterAnimation.IsJumpAnimation()) {
						ragdollController.FreeLegs();
					}
					// Stick use in the air adds magnitude × deltaTime; full stick passes 0.3 after
					// about 0.3 seconds and turns the frog into a ragdoll.
					accumulatedJumpForce += inputState.move.magnitude*Time.deltaTime;
					if(accumulatedJumpForce > 0.3f)
						ConvertEnergyToRagdoll();
					float lerpFactor = (Time.time-startAirTime)/3.0f;
					lerpFactor = lerpFactor>1?1:lerpFactor;
					rigidbody.rotation *= characterAnimation.GetAnimator().deltaRotation;
					rigidbody.AddForce(Physics.gravity*7+(inputState.move*forward*airSpeed * (1.3f-lerpFactor))*rigidbody.mass);
				}
				if(combatController)
					animState.attack = combatController.Attack();
				characterAnimation.UpdateState(animState);
				if(characterInteraction)
					characterInteraction.UpdateInteraction();
			}else {
				// In ragdoll the anim state carries only the ragdoll flag, and the input drives
				// the ragdoll controller.
				characterAnimation.UpdateState(animState);
				ragdollController.UpdateState(inputState);
				if(characterInteraction)
					characterInteraction.UpdateInteraction();
			}
		}
	}

	/// <summary>
	/// Refused without jump input, while the animation is not grounded, or within
	/// jumpRepeatDelayTime of lastAirTime; otherwise air jumps reset.
	/// </summary>
	public virtual bool Jump () {
		if(!inputState.jump || !characterAnimation.animationGrounded || Time.time < lastAirTime + advancedSettings.jumpRepeatDelayTime)
			return false;
		airJumps = 0;
		isOnWall = false;
		
		StartCoroutine_Auto( StartJump() );

		return true;
	}

	/// <summary>
	/// An air jump away from a wall, or with jumpStraightToRagdoll set, plays the fart sound and
	/// goes to ragdoll. The jump is then refused once airJumps reaches doubleJumpMax; e.g. max 2
	/// allows counts 0 and 1. Wall jumps are counted but not limited.
	/// </summary>
	public virtual bool AirJump() {
		if(Time.time < jumpEndTime)
			return false;
		if(!inputState.jumpDown)
			return false;
		
		isOnWall = ragdollController.isContactingWall();
		if(!isOnWall||jumpStraightToRagdoll) {
			soundPlayer.playFart(ragdollController.fartTransform);
			ConvertEnergyToRagdoll();
			if(airJumps > doubleJumpMax-1)
				return false;
		}
		airJumps++;
		
		StartCoroutine_Auto( StartJump());
		
		return true;
	}

	/// <summary>
	/// Turns toward the move direction only; no turn happens when move is zero.
	/// </summary>
	public virtual void LookNPC () {
		lookPosSmooth = Vector3.Lerp(lookPosSmooth, inputState.lookPos, Time.deltaTime*advancedSettings.headLookResponseSpeed);
		Vector3 relevantVector = inputState.move; 
		var isMoving = inputState.move != Vector3.zero; 

		
		if(!isMoving) {
			return;
		}else {
			relevantVector = inputState.move; 
		}
		Vector3 turnVector = relevantVector;
		
		float turnSpeedMlp=1f;
		
		float angle = GetAngleFromForward(turnVector) * turnAcceleration*turnSpeedMlp; 
		if(!isMoving)
			angle *= (1.0f+0.01f-Mathf.Abs(angle)/180.0f) * advancedSettings.stationaryTurnSpeedMlp;
			
		rigidbody.rotation *= Quaternion.AngleAxis(
			angle * Time.deltaTime * advancedSettings.movingTurnSpeed, transform.up);
	}

	public virtual void Look () {
		lookPosSmooth = Vector3.Lerp(lookPosSmooth, inputState.lookPos, Time.deltaTime*advancedSettings.headLookResponseSpeed);
		// Strafing turns toward lookInput, at 0.3 speed while moving. Standing still without
		// strafe turns toward lookPos, otherwise toward move.
		Vector3 relevantVector = inputState.strafe ? inputState.lookInput : inputState.move; 
		var isMoving = inputState.move != Vector3.zero;
		Vector3 turnVector = !isMoving?inputState.lookPos - rigidbody.position:relevantVector;
		float turnSpeedMlp=1f;
		if(inputState.strafe) {
			if(isMoving)
				turnSpeedMlp = 0.3f;
			turnVector = relevantVector;
		}
		float angle = GetAngleFromForward(turnVector) * turnAcceleration*turnSpeedMlp; 
		// Standing turns slow for large angles: 90° gives 90 × (1.01 − 0.5) = 45.9, times
		// stationaryTurnSpeedMlp.
		if(!isMoving)
			angle *= (1.0f+0.01f-Mathf.Abs(angle)/180.0f) * advancedSettings.stationaryTurnSpeedMlp;
		rigidbody.rotation = rigidbody.rotation * Quaternion.AngleAxis(
			angle * Time.deltaTime * advancedSettings.movingTurnSpeed, transform.up);
	}

	public virtual void EmptyHands () {
		 characterInteraction.EmptyHands();
	}
}
