/*
 * Steers an object with a NavMeshAgent toward the nearest player without letting the agent move
 * the transform itself. Awake wires up the agent and a TargetPos object that is found or created
 * by name. Each Navigate call picks a new target at most every two seconds and returns the agent's
 * desired velocity for the caller to apply. SetAsNPC and SetAsPlayer switch the agent on or off.
 */
using UnityEngine;

[System.Serializable]
public class fjNavMovement {
	public Vector3 deltaPosition;
	public Quaternion deltaRotation;
}

[System.Serializable]
public class fjNavMeshController : MonoBehaviour {
	
	public fjNavMovement myMovement;
	public NavMeshAgent navMeshAgent;
	
	public Transform targetPos;
	public float lastSet;
	
	public fjNavMeshController() {
		myMovement = new fjNavMovement();
	}
	// Use this for initialization
	public virtual void Awake () {
		if(navMeshAgent == null)
			navMeshAgent = gameObject.GetComponentInChildren<NavMeshAgent>();
		if(targetPos == null) {
			GameObject go = GameObject.Find("TargetPos");
			if(go == null)
				go = new GameObject("TargetPos");
			targetPos = go.transform;
		}
		
		// With updatePosition off, the agent only computes velocity, and the transform moves only
		// through whatever applies Navigate's result.
		navMeshAgent.updatePosition = false;
		navMeshAgent.updateRotation = true;
	}
	
	
	public virtual void SetDestination (Vector3 v) {
		if(navMeshAgent.enabled)
			navMeshAgent.destination = v;
	}
	
	public void Inactive () {
	}
	
	public virtual fjNavMovement Navigate () {
		transform.localPosition = new Vector3(0,0,0);
		FindDestination();
		myMovement.deltaPosition = navMeshAgent.desiredVelocity;
		return myMovement;
	}
	
	public virtual void FindDestination () {
		if(Time.time - lastSet <= 2f)
			return;
		
		float range = 500;
		TrackPlayer player = fjScan.GetNearestPlayer(transform, range, 180);
		if(player.inRange)
			navMeshAgent.SetDestination(player.target.position);
		// The time is stamped even when no player is in range, so the next search also waits two
		// seconds.
		lastSet = Time.time;
	}
	
	public virtual void SetAsNPC () {
		navMeshAgent.enabled = true;
	}
	
	public virtual void SetAsPlayer () {
		navMeshAgent.enabled = false;
	}
	
	public virtual NavMeshAgent GetAgent () {
		if(navMeshAgent == null)
			navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		return navMeshAgent;
	}
	
	public virtual void Main () {
		
	}
}
