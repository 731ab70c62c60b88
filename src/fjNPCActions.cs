/*
 * Gives an NPC a random speed and finds its target by name through the manager singleton, adding a
 * random number suffix when fixCount is set.
 */
using UnityEngine;

public class fjNPCActions : MonoBehaviour {

		public string targetId = "frogcourt";
		public int fixCount = 0;
		public float minSpeed = 0.8f;
		public float maxSpeed = 1.2f;
		public float speed = 1;
		public fjNPCTarget target;
		
	public virtual float GetSpeed (){
		return(speed);
	}
	public virtual void SetTarget (string newTargetId){
		speed = Random.Range(minSpeed,maxSpeed);
		
		targetId = newTargetId;
		UpdateTarget();
		}

	public virtual void UpdateTarget (){
		
		Debug.Log("seek target");
		var finalTarget = string.Empty;
		
		if(fixCount > 0){
			// Integer Random.Range excludes its max, so the suffix runs 1 to fixCount; with
			// fixCount 3, "frogcourt" becomes "frogcourt1", "frogcourt2" or "frogcourt3".
			var targetNum = Random.Range(0,fixCount) + 1; 
			targetNum = targetNum >= 0? targetNum <= fixCount? targetNum: fixCount: 0;
			finalTarget += targetNum;
		}
		Debug.Log("seek target " + targetId + finalTarget);
		this.target = fjNPCManager.GetInstance().FindTarget(targetId + finalTarget);}
	
	public virtual Vector3 GetTargetPosition (){
		if(!this.target)UpdateTarget();
		return(this.target.transform.position);
		
	}
}
