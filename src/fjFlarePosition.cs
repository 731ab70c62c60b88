/*
 * Keeps a flare 3000 units from the camera along a direction fixed at Start, opposite its parent's
 * forward.
 */
using UnityEngine;

public class fjFlarePosition : MonoBehaviour
{
	
	protected Vector3 myDirection;
	
	virtual public void Start()
	{
		myDirection = -transform.parent.forward;
	}
	
	virtual public void UpdatePosition(Transform targetCamera)
	{
		transform.position = targetCamera.position + myDirection * 3000;
	}
	
}
