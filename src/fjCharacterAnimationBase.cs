/*
 * Base for character animation. The virtual hooks return neutral defaults for subclasses to
 * override. Each frame the object follows the character's transform, either eased or snapped.
 */
using UnityEngine;
using System;

[System.Serializable] public class fjCharacterAnimationBase : MonoBehaviour {
	
	public fjFrogControllerBase character;
	public bool smoothFollow = true;
	public float smoothFollowSpeed = 30;
	public bool animationGrounded;
	public Vector3 lastAnimatorDelta = new Vector3(0,0,0);

	public virtual float GetJumpAngleChange() {return 0;}
	public virtual float GetAnimatedTime() {return 0;}
	public virtual void UpdateRagdoll (Transform _root) {}
	public virtual void EnterRagdoll () {}
	public virtual void ExitRagdoll () {}
	public virtual Animator GetAnimator () {return null;}
	public virtual void UpdateState (fjAnimState _state) {}
	public virtual Vector3 GetPivotPoint () {return Vector3.zero;}
	public virtual bool AnimationControlsMovement () {return true;}

	/// <summary>
	/// Gives the signed yaw of a world direction relative to this object's forward, in degrees.
	/// Local (1,0,0) gives 90, (-1,0,0) gives -90, and straight ahead gives 0.
	/// </summary>
	public virtual float GetAngleFromForward (Vector3 worldDirection) {
		Vector3 localDir = transform.InverseTransformDirection(worldDirection);
		return Mathf.Atan2(localDir.x, localDir.z) * Mathf.Rad2Deg;
	} // GetAngleFromForward

	public virtual void Start () {
	} // Start

	public virtual void LateUpdate () {
		if (smoothFollow) {
			// The blend factor is deltaTime times speed. At 30 and 60 fps that is 0.5, which
			// halves the gap each frame. Above 1 the factor clamps, giving a snap.
			transform.position = Vector3.Lerp(transform.position, character.transform.position, Time.deltaTime*smoothFollowSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, character.transform.rotation, Time.deltaTime*smoothFollowSpeed);
		} else {
			transform.position = character.transform.position;
			transform.rotation = character.transform.rotation;
		}
	} // LateUpdate
} // fjCharacterAnimationBase class
