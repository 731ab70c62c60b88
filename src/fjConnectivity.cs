using UnityEngine;
[System.Serializable]
public class fjConnectivity
{
	//the connection location on this body
	public bool hasConnectionPoint;
	public Transform connectionPointTransform;
	public Vector3 localConnectionPoint;
	//if we have a bone id use it to attach 
	public bool attachToBone;
	public HumanBodyBones boneId;

	//if you dont have a connectio point determine it from ray cast
	public virtual void  SetConnectionPoint(GameObject go)
	{
		//raycast form your position down to the floor
		Vector3 up = go.transform.up;
		// if you don't have a spot generate one
		  if(!hasConnectionPoint)
		  {
			localConnectionPoint = new Vector3(0,0,0);
			// The ray starts 15 below the object along its up and runs 20 upward, so it reaches 5
			// past the origin.
			Ray gravityRay = new Ray(go.transform.position-up*15,up);
			
			RaycastHit hit = new RaycastHit();
			RaycastHit[] hits = null;
			//cast all and use 
			hits =   Physics.RaycastAll(gravityRay, 20,1<<go.gameObject.layer);
			foreach(RaycastHit debugHit in hits)
			{
			  hit = debugHit;
			
			  // Takes the first hit on the object's own rigidbody; if none, the point stays at the
			  // local origin.
			  if (hit.rigidbody==go.rigidbody)
			  {
				//transform from gameobject to a local constant point 
				localConnectionPoint = go.transform.InverseTransformPoint(hit.point);	
				break;
			  }
			}
		  }
	}
}
