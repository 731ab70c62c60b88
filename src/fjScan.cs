/*
 * Static helpers for finding frogs and walkable ground. Frogs are recognised by tag
 * (PlayerController, NPCController, PlayerLimb, NPCLimb) or by the object name CharacterBumper,
 * and their fjFrogData comes from whichever component that kind of object carries. Every
 * nearest-frog query funnels into GetNearestTaggedFrog, which scans all objects with one tag and
 * fills a TrackPlayer. Floor locking raycasts against a fixed set of walkable layers and snaps a
 * transform onto the hit. RemoveAllJoints strips physics joints from a hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class fjScan
{

	public static Vector3 worldup = new Vector3(0,1,0);

	/// <summary>
	/// Depth below the hit surface, along its normal, at which locked transforms are placed.
	/// </summary>
	public static float floorOffset = 0.025f;
	
	public static int GetWalkableLayers()
	{
		// Builds one bitmask by setting the bit of each named layer.
		return 1 << LayerMask.NameToLayer("Terrain") |
				1 << LayerMask.NameToLayer("Building") |
				1 << LayerMask.NameToLayer("BuildingDetailed") |
				1 << LayerMask.NameToLayer("PixelWorld") |
 				1 << LayerMask.NameToLayer("BuildingNoCamera") |
				1 << LayerMask.NameToLayer("MovableMedium") |
				1 << LayerMask.NameToLayer("MovableLarge");
	}
	
	public static bool LockToWalkableFloor(Transform t, float nearestDistance)
	{
		var layerMask = GetWalkableLayers();
		
		// Casts straight down from the transform's own position.
		return LockToWalkableFloor(t.position, t, nearestDistance, layerMask, -worldup);
	}
	
	public static bool LockToWalkableFloor(Vector3 pos, Transform t, float nearestDistance, int layerMask, Vector3 castRay )
	{
		 RaycastHit  rayHit;
		 var ray = new Ray(pos,castRay);

		 // The ray is unlimited in length; nearestDistance is checked afterwards, so a hit that is
		 // too far only logs its distance and returns false.
		 if(Physics.Raycast(ray, out rayHit,Mathf.Infinity,layerMask))
		{
			if(rayHit.distance <= nearestDistance)
			{
				// Moves the transform slightly into the surface, floorOffset along the negative
				// normal.
				t.position = rayHit.point - rayHit.normal * floorOffset;
				return true;
			}else Debug.Log("distance "+rayHit.distance);
		}
		return false;

	}
	

	public static List<fjFrogData> GetPlayerFrogs()
	{
		List<fjFrogData> playerFrogs = new List<fjFrogData>();
		var frogs = GameObject.FindGameObjectsWithTag("PlayerController");
		for (var i = 0; i < frogs.Length; i++) 
		{
			var frog = frogs[i].GetComponent<fjCharacterRagdollFrog>();
			// Bumper objects share the PlayerController tag but are excluded, as are objects
			// without a ragdoll frog component.
			if(frogs[i].name!="CharacterBumper" && frog!=null)
				playerFrogs.Add(frog.GetFrogData());
		}
		return playerFrogs;
	}
	
	public static fjFrogData GetFrogData(GameObject go)
	{
		// Checks run in order: controller tags, then limb tags, then the bumper name; a tagged
		// object lacking the expected component falls through to the later checks and may end with
		// null.
		if(go.tag == "PlayerController" || 
			go.tag == "NPCController")
		{
			var c = go.GetComponent<fjCharacterRagdollFrog>();
			if(c != null)
				return c.GetFrogData();
		}
		if(go.tag == "PlayerLimb" || 
			go.tag == "NPCLimb")
		{
			var l = go.GetComponent<fjRagdollLimbUnit>();
			if(l != null)
				return l.GetFrogData();
		}
		if(go.name == "CharacterBumper")
		{
			var cb = go.GetComponent<fjCharacterBumper>();
			return cb.GetFrogData();
		}
		return null;
	}	
	
	public static bool IsPlayerFrog(GameObject go)
	{
		var found = false;
		if(go.tag == "PlayerController" || 
			go.tag == "PlayerLimb")
		{
			found = true;
		}
		return found;
	}
		
	public static bool IsNPCFrog(GameObject go)
	{
		var found = false;
		if(go.tag == "NPCController" || 
			go.tag == "NPCLimb")
		{
			found = true;
		}
		return found;
	}
	
	public static bool IsFrog(GameObject go)
	{
		var found = false;
		if(go.tag == "PlayerController" || 
			go.tag == "PlayerLimb" || 
			go.tag == "NPCController" || 
			go.tag == "NPCLimb" || 
			go.name == "CharacterBumper" )
		{
			found = true;
		}
		return found;
	}
	
	/// <summary>
	/// player or npc
	/// </summary>
	public static TrackPlayer GetNearestFrog(Transform t, float trackDistance, float ang)
	{
		var result = GetNearestPlayer(t,trackDistance,ang);	
		var npcResult = GetNearestNPC(t,trackDistance,ang);	
		// An NPC replaces the player result only when it is in range and strictly nearer by
		// squared distance.
		if(npcResult.distance < result.distance && npcResult.inRange)
			result = npcResult;
		return result;
	}
	
	/// <summary>
	/// just player
	/// </summary>
	public static TrackPlayer GetNearestPlayer(Transform t, float trackDistance, float ang)
	{
		return GetNearestTaggedFrog(t,trackDistance,"PlayerController",ang);		
	}
	
	/// <summary>
	/// just npc
	/// </summary>
	public static TrackPlayer GetNearestNPC(Transform t, float trackDistance, float ang)
	{
		return GetNearestTaggedFrog(t,trackDistance,"NPCController",ang);		
	}	
	
	/// <summary>
	/// just player
	/// </summary>
	public static TrackPlayer GetNearestPlayer(Transform t, float trackDistance)
	{
		return GetNearestTaggedFrog(t,trackDistance,"PlayerController",90);		
	}
	
	/// <summary>
	/// just npc
	/// </summary>
	public static TrackPlayer GetNearestNPC(Transform t, float trackDistance)
	{
		return GetNearestTaggedFrog(t,trackDistance,"NPCController",90);		
	}
		
	public static TrackPlayer GetNearestTaggedFrog(Transform t, float trackDistance, string tagString, float ang)
	{
		var track = new TrackPlayer();
		var frogs = GameObject.FindGameObjectsWithTag(tagString);
		GameObject bestTarget = null;
		// Squared distances avoid square roots; trackDistance 10 gives a limit of 100.
		float closestDistanceSqr = trackDistance*trackDistance;
		Vector3 currentPosition = t.position;
		Vector3 fwd = t.forward;
		// Objects within squared distance 20 of t are accepted whatever their angle.
		var nearDistanceSqr = 20f;
		if(frogs.Length<1)
			return track;
		foreach (GameObject o in frogs)
		{
			// Skips the searching transform itself when it carries the same tag.
			if(t==o.transform)
				continue;
			Vector3 directionToTarget = o.transform.position - currentPosition;
			float dSqrToTarget = directionToTarget.sqrMagnitude;
			var angle = Vector3.Angle(fwd, directionToTarget);
			// Because && binds tighter than ||, a candidate passes if inside the range and cone,
			// or if close enough; e.g. trackDistance 10, ang 90: a frog 4 units behind has squared
			// distance 16, under 20, and is taken.
			if(dSqrToTarget < closestDistanceSqr && angle < ang && angle > -ang || dSqrToTarget < nearDistanceSqr)
			{
				bestTarget = o;
				track.inRange =true;
				track.target = o.transform;
				track.angle = angle;
				closestDistanceSqr = dSqrToTarget;
				// distance holds the squared value, not metres.
				track.distance = closestDistanceSqr;
				// Lowering the near limit to the current best means later close candidates must be
				// nearer still.
				if(closestDistanceSqr < nearDistanceSqr)
					nearDistanceSqr = closestDistanceSqr;
			}
		}
		return track;
	}
	
	public static void RemoveAllJoints(GameObject go)
	{
		var fixedJoints = go.GetComponentsInChildren<FixedJoint>();
		var cnt = 1;
		foreach(FixedJoint joint in fixedJoints)
		{
			
			if(joint!=null)
			{
				// Zeroed break limits let the joint give way at once, since Destroy only takes
				// effect later in the frame.
				joint.breakTorque = 0;
				joint.breakForce = 0;
				UnityEngine.Object.Destroy(joint);	
				Debug.Log("remove f joint "+cnt);	
				cnt++;
			}
		}

		// Only fixed, spring, hinge and configurable joints are handled; cnt just numbers the log
		// lines per type.
		var sjs = go.GetComponentsInChildren<SpringJoint>();
		cnt = 1;
		foreach(SpringJoint joint in sjs)
		{
			
			if(joint!=null)
			{
				joint.breakTorque = 0;
				joint.breakForce = 0;
				UnityEngine.Object.Destroy(joint);	
				Debug.Log("remove sjoint "+cnt);	
				cnt++;
			}
		}

		var hjs = go.GetComponentsInChildren<HingeJoint>();
		cnt = 1;
		foreach(HingeJoint joint in hjs)
		{
			
			if(joint!=null)
			{
				joint.breakTorque = 0;
				joint.breakForce = 0;
				UnityEngine.Object.Destroy(joint);	
				Debug.Log("remove h joint "+cnt);	
				cnt++;
			}
		}

		var cjs = go.GetComponentsInChildren<ConfigurableJoint>();
		cnt = 1;
		foreach(ConfigurableJoint joint in cjs)
		{
			
			if(joint!=null)
			{
				joint.breakTorque = 0;
				joint.breakForce = 0;
				UnityEngine.Object.Destroy(joint);	
				Debug.Log("remove c joint "+cnt);	
				cnt++;
			}
		}

	}

}
