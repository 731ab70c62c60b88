/*
 * On the first joint break, moves this object under leaveParent and clears its tag; later breaks
 * are ignored.
 */
using UnityEngine;

[System.Serializable]
public class fjJointLeaveParent : MonoBehaviour {
	
	protected bool hasBroke = false;
	public Transform leaveParent;
	
	// Use this for initialization
	public void Start () {
	}
	
	public void OnJointBreak() {
		if(hasBroke)
			return;
		transform.parent = leaveParent;
		gameObject.tag = "Untagged";
		hasBroke = true;
	}
	
	public void Main () {
	}
}
