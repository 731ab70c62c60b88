using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjAvatarFocusTarget : MonoBehaviour {

	public fjFrogData frogData;
	protected Transform followTargetTransform;
	protected bool hasFollowTarget;
	public float releaseFocusDistance = 6;
	public bool overrideFocus;
	public Transform overrideTransform;

	protected Transform oldFocus; // where to return to
	protected bool hasReturnPoint;
	public float checkDistance = 500;

	public virtual void StartFrog () {
		if (frogData== null) frogData = fjFrogData.ScanUpwardForFrogData(transform);
	} // OverrideStart

	/// <summary>
	/// If an override is already active, its target is kept as a return point and restored after
	/// duration seconds; otherwise the override ends after duration seconds.
	/// </summary>
	public virtual IEnumerator StartOverride (Transform t, float duration) { 
		// Store the old transform point (none when no override is active)
		oldFocus = overrideFocus ? overrideTransform : null;
		hasReturnPoint = true;
		overrideFocus = true;
		overrideTransform = t;
		yield return new WaitForSeconds(duration);
		SetOldFocus();
		
	} // StartOverride

	public virtual void SetOldFocus () {
		if (hasReturnPoint) { overrideTransform = oldFocus; overrideFocus = (oldFocus != null); }
	} // SetOldFocus

	public virtual void StartOverride (Transform t) { 
		// A permanent override cancels the return to a previous focus.
		if (hasReturnPoint) hasReturnPoint = false; // turn off the return to old focus behavior
		overrideFocus = true;
		overrideTransform = t;
	} // StartOverride

	public virtual void LateUpdate () {
		if (!frogData) return;
		// Drops a follow target whose object has been destroyed.
		if (hasFollowTarget && (followTargetTransform==null)) hasFollowTarget = false;
		fjCharacterRagdollFrog chr = frogData.GetCharacter();
		fjRagdollController ctrl = frogData.GetRagdoll();
		fjFollowCamera cam = frogData.GetFollowCamera(); // centre of camera frustrum
		Vector3 camFwd = cam.transform.position + cam.transform.forward*checkDistance;
		Vector3 headForward = -transform.forward;
		fjCharacterInteraction chi = chr.GetCharacterInteraction();
		// While holding or ragdolling, focus is on a point checkDistance along the camera's
		// forward.
		if (overrideFocus) { // demanded focus
			transform.position = overrideTransform.position;
		} else if ((chi)&&(chi.IsHolding())) { // camera centred on player
			transform.position = camFwd;
		} else if (ctrl.IsRagdoll()) { // no focus on ragdolling
			transform.position = camFwd;
		} else {
			if (!frogData.isNPC) {
				releaseFocusDistance = 5;
				if ((chi)&&(chi.IsObjectDetected())) {
					if (!hasFollowTarget) {
						followTargetTransform = chi.GetDetectedObject().transform;
						hasFollowTarget = true;
					} else { // compare to see if there is a better candidate
						Vector3 diff = -ctrl.headLimb.transform.position+followTargetTransform.position;
						float diffAngle = Vector3.Angle(chr.transform.forward,diff);
						// Switches to the newly detected object if it is closer, or if the current
						// target is within 80 degrees of facing.
						if ((Vector3.Distance(chr.transform.position,chi.GetDetectedObject().position)<Vector3.Distance(chr.transform.position,followTargetTransform.position)) || (diffAngle<80)) {
							followTargetTransform = chi.GetDetectedObject().transform;
							hasFollowTarget = true;
						}
					} // we already have a follow target
				} // if an object is detected
			} else { // NPC gets special treatment
				hasFollowTarget = false;
				float targetDistance = 150;
				// NPCs look at the nearest player within 150, and let go past 260.
				TrackPlayer track = fjScan.GetNearestPlayer(frogData.GetCharacter().transform,targetDistance);
				releaseFocusDistance = 260;
				if (track.inRange) {
					hasFollowTarget = true;
					followTargetTransform = track.target;
				}
			}

			if (hasFollowTarget) {
				if (Vector3.Distance(chr.transform.position,followTargetTransform.position)>releaseFocusDistance) hasFollowTarget = false;
			}
			if (hasFollowTarget) {
				transform.position = followTargetTransform.position; // the thing we are looking at
			} else if (frogData.isNPC) {
				transform.position = chr.transform.position+chr.transform.forward*10+new Vector3(0,2.3f,0);
			} else {
				transform.position = Vector3.Lerp(transform.position,camFwd,Time.deltaTime*10);}
		} // if not holding or ragdoll
	} // LateUpdate

	public virtual void Main () {
	} // Main program
} // fjAvatarFocusTarget class
