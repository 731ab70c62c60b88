/*
 * Drives the frog's Animator from a per-frame animation state. UpdateState switches between the
 * grounded, strafe and ragdoll controllers, feeds the Turn, Forward, strafe and Jump parameters,
 * and records runSpeed for the character controller. When animation controls movement,
 * OnAnimatorMove hands the animator's root motion to the character's Move. Otherwise UpdateState
 * stores its own position and rotation deltas. Footstep sounds fire on the rising edge of a
 * "Footstep" animation curve. Most methods use the cached Animator, so StartFrog must run first.
 */
using UnityEngine;
using System;

[System.Serializable]
[RequireComponent(typeof(Animator))]
public class fjCharacterAnimationFrog : fjCharacterAnimationBase {

	public float turnSensitivity = 0.2f;
	public float turnSpeed = 5;
	public float runCycleLegOffset = 0.2f;
	[Range(0.1f, 3.0f)] public float animSpeedMultiplier = 1; // how the character's speed affects the animation speed
	private float airSpeed;
	public float minimumSpeed; // animate at least this fast
	private Animator animator; // animator 'brain'
	/// <summary>
	/// Compared in UpdateState against the current forward to get the turn since the last update.
	/// </summary>
	private Vector3 lastForward; // use this to find how much the character has turned this frame
	private bool isStrafing;
	public bool letAnimatorMove = true;
	public RuntimeAnimatorController ragdollController;
	public RuntimeAnimatorController groundedRunController;
	public RuntimeAnimatorController strafeController;
	protected RuntimeAnimatorController fightController;
	public Vector3 indeDeltaPosition = new Vector3(0,0,0);
	public Quaternion indeDeltaRot = Quaternion.identity;
	protected float animationControlTime;
	public bool animationEnabled = true;
	public bool groundedAnimation;
	public float runSpeed; // for the character controller
	protected bool isFighting;
	public bool isNPC;
	public NavMeshAgent agent;
	protected float frogScale = 1; // how big the character is when animating
	protected int currentAttackLevel;
	protected bool hasSounds;
	protected fjFrogSoundPlayer soundPlayer;
	protected float lastStep = 1;
	protected bool isPlayingFootStep;

	public virtual void StartFrog () {
		// Starts the clock that GetAnimatedTime measures from.
		animationControlTime = Time.time;
		animator = GetComponent<Animator>();
		base.Start();
		lastForward = transform.forward;
	} // OverrideStart

	public virtual void SetScale (float _scale) {
		frogScale = _scale;
		transform.localScale = new Vector3(frogScale,frogScale,frogScale);
		// adjust inverted scales
		fjInvertScale[] scaleRoots = gameObject.GetComponentsInChildren<fjInvertScale>();
		for (int i=0; i<scaleRoots.Length; i++) scaleRoots[i].InvertScale(frogScale);
	} // SetScale

	public virtual void SetIdle () {
		animator.SetBool("OnGround",true); // not jumping
		animator.SetFloat("Turn",0); // not turning
		animator.SetFloat("Forward",0); // not moving
		animator.SetFloat("MovementX",0); // not moving
		animator.SetFloat("MovementZ",0); // not moving
		animator.SetFloat("Jump",-1); // not jumping
	} // SetIdle

	public virtual float GetScaleOffsetCapsule () {
		return animator.GetFloat("ScaleOffsetCapsule");
	} // GetScaleOffsetCapsule

	public override float GetAnimatedTime () {
		// Seconds since StartFrog or the last ExitRagdoll reset the clock.
		return Time.time - animationControlTime;
	} // GetAnimatedTime

	public override void UpdateRagdoll (Transform _root) {
		animator.rootPosition = _root.position;
	} // UpdateRagdoll

	public override void EnterRagdoll () {
		// Clearing this makes AnimationControlsMovement false, so OnAnimatorMove stops moving the
		// character while ragdolled.
		animationEnabled = false; // disable animation
		animator.runtimeAnimatorController = ragdollController;
	} // EnterRagdoll

	public override void ExitRagdoll () {
		animationEnabled = true;
		// Restarts the animation clock on recovery. Jump is set to 0 here, but the SetIdle call at
		// the end leaves it at -1.
		animationControlTime = Time.time;
		animator.runtimeAnimatorController = groundedRunController;
		animator.SetBool("OnGround",true); // not jumping
		animator.SetFloat("Jump",0); // not jumping
		animator.SetInteger("JumpStyle",-1);
		animator.SetInteger("LandStyle",0); // basic jump
		SetIdle();
	} // ExitRagdoll

	public virtual void SetFightRunTimeAnimationController (RuntimeAnimatorController rtc) {
		fightController = rtc;
	} // SetFightRunTimeAnimationController

	public override Animator GetAnimator () {
		if (!animator) animator = GetComponent<Animator>();
		return animator;
	} // GetAnimator

	public override Vector3 GetPivotPoint () {
		return animator.pivotPosition;
	} // GetPivotPoint

	public virtual bool IsJumpAnimation () {
		return animator.GetCurrentAnimatorStateInfo(0).IsName("Jumping");
	} // IsJumpAnimation

	public virtual void ResetController () {
		// Picks the controller that matches the current strafe mode.
		if (!isStrafing) animator.runtimeAnimatorController = groundedRunController;
		if (isStrafing) animator.runtimeAnimatorController = strafeController;
	} // ResetController

	public override void UpdateState (fjAnimState _state) {
		// The turn is later divided by deltaTime, so a paused frame returns before any parameter
		// changes.
		if (Time.deltaTime == 0) return; // paused

		fjAnimState animState = _state; // largely dependent upon: forward, turn, onGround, jump
		// The ragdoll controller is assigned only when not already active. During an attack, both
		// the controller and isStrafing stay as they were.
		if (animState.ragdoll) { // ragdolling
			if (animator.runtimeAnimatorController != ragdollController) animator.runtimeAnimatorController = ragdollController;
		} else if (!animState.attack) {
			if (isStrafing && !animState.strafe) animator.runtimeAnimatorController = groundedRunController;
			if (!isStrafing && animState.strafe) animator.runtimeAnimatorController = strafeController;
			isStrafing = animState.strafe;
		}
		// Counts as grounded when the base layer is in the "Grounded" state, or while strafing or
		// fighting.
		animationGrounded = ((animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded")) || (isStrafing)||(isFighting));
		groundedAnimation = animState.onGround;
		animator.SetBool("OnGround",animState.onGround);
		// calculate rotation and speed
		float headDir = -GetAngleFromForward(lastForward);

		if (!letAnimatorMove) { // character controller is driving the actions
			// Forward is raised to at least minimumSpeed.
			animState.forward = (animState.forward>=minimumSpeed) ? animState.forward : minimumSpeed;
			// Moves 0.08 units along the facing per unit of forward, so forward 1 gives 0.08.
			indeDeltaPosition = transform.forward*animState.forward*0.08f; 
			float calcAngle = -GetAngleFromForward(animState.move);
			// The move angle is scaled down heavily. A 90 degree move direction with sensitivity
			// 0.2 becomes 0.036 degrees of yaw.
			calcAngle *= turnSensitivity * 0.002f;
			indeDeltaRot = Quaternion.AngleAxis(calcAngle,new Vector3(0,1,0));
		}

		headDir *= turnSensitivity*0.01f;
		// Worked example: a 10 degree right turn gives headDir 10. Times 0.2 times 0.01 is 0.02,
		// divided by a 0.02 s frame is 1.0, which lies at the clamp limit.
		headDir = Mathf.Clamp((headDir/Time.deltaTime),-1.0f,1.0f);
		if (letAnimatorMove) {
			if (isStrafing) {
				animator.SetFloat("MovementX",animState.stick.x*1);
				animator.SetFloat("MovementZ",animState.stick.z*1);
				// Full stick, magnitude 1, gives runSpeed 0.5.
				runSpeed = animState.stick.magnitude/2.0f; // let it start slow and ramp up
			} else {
				// Turn eases toward headDir. At 50 fps with turnSpeed 5, it closes a tenth of the
				// gap per frame.
				animator.SetFloat("Turn",Mathf.Lerp(animator.GetFloat("Turn"),headDir,Time.deltaTime*turnSpeed));
				animator.SetFloat("Forward", animState.forward);
				runSpeed = animState.forward; // to character controller
			}
			// Jump is +1 while jumping and -1 otherwise.
			if (animState.jump) animator.SetFloat("Jump", 1);
			else animator.SetFloat("Jump",-1);
		} else {
			animator.SetFloat("Forward", animState.forward);
			runSpeed = animState.forward; // to character controller
		}
		
		// Footsteps read the runSpeed set above, so this call must come after it.
		handleFootSteps();
		// Saved after use, ready for the next update's turn measurement.
		lastForward = transform.forward;
		// The speed multiplier applies only when grounded and moving forward. Otherwise playback
		// runs at normal speed.
		if ((animState.onGround)&&(animState.forward>0)) animator.speed = animSpeedMultiplier;
		else animator.speed = 1;
	} // UpdateState

	public virtual void Relocate (Transform t) { // change locations
		animator.rootRotation = t.rotation;
		animator.rootPosition = t.position;
		// Clears movement so the animator does not carry the old motion into the new spot.
		animator.SetFloat("Turn",0); // not turning
		animator.SetFloat("Forward",0); // not moving
	} // Relocate

	public override float GetJumpAngleChange () {
		// Deltas of 0.1 or less count as no change. Otherwise it returns the angle in degrees
		// between this frame's root motion and the delta saved in OnAnimatorMove.
		if (animator.deltaPosition.magnitude <= 0.1f) return 0;
		return Vector3.Angle(animator.deltaPosition,lastAnimatorDelta);
	} // GetJumpAngleChange

	public virtual void StartJump () {
	} // StartJump

	public virtual void SetLandStyle (int ls) {
		animator.SetInteger("LandStyle",ls);
	} // setLandStyle

	public virtual void SetJumpStyle (int js) {
		animator.SetInteger("JumpStyle",js);
	} // SetJumpStyle

	public override bool AnimationControlsMovement () {
		// Root motion drives the character only when not ragdolled, the last state was on ground,
		// and letAnimatorMove is set.
		return (animationEnabled && groundedAnimation && letAnimatorMove);
	} // AnimationControlsMovement

	public virtual bool NavigationControlsMovement () {
		return isNPC;
	} // NavigationControlsMovement

	public virtual void UpdateStrafe () {
		// strafe stuff
		Quaternion delRot = animator.deltaRotation;
		if (isStrafing) delRot = Quaternion.identity;
	} // UpdateStrafe

	public virtual void OnAnimatorMove () {
		if (AnimationControlsMovement ()) { // take control of the character
			lastAnimatorDelta = animator.deltaPosition; // in OnAnimatorMove for earlier access
			Quaternion delRot = animator.deltaRotation;
			// Strafing discards the animated rotation, so root motion moves the character without
			// turning it.
			if (isStrafing) delRot = Quaternion.identity;
			character.Move(animator.deltaPosition,delRot);
		} else if (NavigationControlsMovement()) {

		}
	} // OnAnimatorMove

	public virtual void SetSoundPlayer(fjFrogSoundPlayer sp) {
		soundPlayer = sp;
		// Records whether a sound player is present.
		hasSounds = (soundPlayer != null);
	} // SetSoundPlayer

	public virtual void handleFootSteps () {
		float footstepCurve = animator.GetFloat("Footstep");
		if (footstepCurve < 0) footstepCurve = -footstepCurve;
		if (!isPlayingFootStep) {
			// Plays once when the curve's absolute value rises above 0.2. It rearms when the value
			// falls below 0.2. A value of exactly 0.2 neither plays nor rearms.
			if (footstepCurve > 0.2f) {
				isPlayingFootStep = true;
				playFootStep();
			} // if in range to play
		} else {
			// reset where reasonable
			if (footstepCurve < 0.2f) isPlayingFootStep = false;
		} // Playing a footstep
	} // handleFootSteps

	public virtual void playFootStep () {
		if (!soundPlayer) return;
		// runSpeed 1 gives foot 0.5, and 0.25 is passed. runSpeed 2 or more passes the cap of 0.5.
		float foot = runSpeed*0.5f;
		soundPlayer.footStep((foot<=1) ? foot*0.5f : 0.5f);
		// Time of the most recent footstep.
		lastStep = Time.time;
	} // playFootStep

	// ANIMATOR TO CHARACTER COMMUNICATION

	public virtual void MakeStep (string theValue) {
	} // MakeStep

	public virtual void Main () {
	} // Main class
} // fjCharacterAnimationFrog class
