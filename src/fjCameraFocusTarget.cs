/*
 * Moves this object, the camera's focus point, after each frame's animation. With Oculus it either
 * copies a tracked transform or sits on the ragdoll head facing the follow camera's heading;
 * otherwise it glides toward one of three targets: the IK aim point, the ragdoll head, or a point
 * headHeight above the character. StartFrog must run first, because UpdatePosition uses the
 * ragdoll and character it fetches.
 */
using UnityEngine;

public class fjCameraFocusTarget : MonoBehaviour
{
	public bool useOculus;
	public fjFrogData frogData;
	[Range(0f, 4f)]
	public float headHeight = 1.6f;
	
	protected float smooth = 30; //s-1
	
	protected fjRagdollController ragdoll;
	
	protected fjCharacterRagdollFrog character;

	protected Vector3 lastTarget;

	protected float changeTime;

	protected float changeInterval = 1f;
	
	/// <summary>
	/// Target used last frame: 1 for the IK aim point, 0 for the ragdoll head, 2 for the point
	/// above the character; any change restarts changeTime.
	/// </summary>
	protected int lookAtHead;
	
	protected Vector3 headTarget;
	
	protected Vector3 avatarTarget;
	
	public Transform targetOculusTransform;
	public Camera[] deactivateCameras;
	
	virtual public void StartFrog()
	{
		if(frogData==null) frogData = fjFrogData.ScanUpwardForFrogData(transform);
		
		if(!ragdoll) //only do this once
		{
			ragdoll = frogData.GetRagdoll();
			character = frogData.GetCharacter();
		}
		
		// Back-dating by one interval means a mode already current on the first frame (lookAtHead
		// starts at 0) has a second elapsed and snaps rather than blending.
		changeTime = Time.time - changeInterval;
		
		transform.position = character.transform.position + new Vector3(0,headHeight,0);
		lastTarget = transform.position; 
		
		headTarget = ragdoll.headLimb.transform.position;
		avatarTarget = character.transform.position + new Vector3(0,headHeight,0);
		
		if(useOculus)
		{
			foreach(Camera c in deactivateCameras)
				c.enabled = false;
			
			frogData.DeactivateCamera();
			fjFollowCamera f = frogData.GetFollowCamera();
			f.SetForOculus();
		}
	}
	
	virtual public void LateUpdate()
	{
		UpdatePosition();
	}
	
	virtual public void UpdatePosition()
	{
		if(!frogData) return;
		
		if(useOculus) 
		{
			if(frogData.IsLocked()) //controlled by oculus
			{
				transform.position = targetOculusTransform.position;
				transform.rotation = targetOculusTransform.rotation;
			}
			else
			{
				transform.position = ragdoll.headLimb.transform.position;
				
				fjFollowCamera fcam = frogData.GetFollowCamera();
				Vector3 f;
				f = fcam.transform.forward;
				f.y = 0;
				// Zeroing y keeps only the horizontal heading, so this object turns in yaw without
				// tilting.
				transform.LookAt(transform.position + f.normalized * 10, Vector3.up);
			}
		}
		else
		{
			float lerp;
			Vector3 target;
			
			if(ragdoll.IsRagdoll() || character.IKOverride) //use aim position for focus in these cases
			{
				if(ragdoll.hasIKPosition && character.IKOverride)
				{
					if(lookAtHead!=1) //position has changed
					{
						changeInterval = 0;
						changeTime = Time.time;
						lookAtHead = 1;
					}
					
					// With changeInterval 0 this is 0/0 (NaN) or positive/0 (infinity); both fail
					// the <= 1 test, so the factor becomes 1 and the focus snaps.
					lerp = (Time.time - changeTime) / changeInterval;
					lerp = lerp <= 1 ? lerp : 1f;
					target = ragdoll.cameraIKPosition;
				}
				else
				{
					changeInterval = 0.5f;
					if(character.IKOverride) changeInterval = 0;
					
					if(lookAtHead!=0) //position has changed
					{
						changeTime = Time.time;
						lookAtHead = 0;
					}
					
					lerp = (Time.time - changeTime) / changeInterval;
					lerp = lerp <= 1 ? lerp : 1f;
					target = ragdoll.headLimb.transform.position;
				}
			}
			else
			{
				changeInterval = 1f;
				if(lookAtHead!=2) //position has changed
				{
					changeTime = Time.time;
					lookAtHead = 2;
				}
				
				lerp = (Time.time - changeTime) / changeInterval;
				lerp = lerp <= 1 ? lerp : 1f;
				target = character.transform.position + new Vector3(0,headHeight,0);
			}
			
			// The blend starts from the current position each frame, so 0.25 s into a 1 s switch
			// this frame covers a quarter of the remaining distance.
			transform.position = Vector3.Lerp(transform.position, target, lerp);
			transform.rotation = character.transform.rotation;
		}
	}
	
}
