/*
 * When a frog collider enters the jaws, that frog goes limp and, if the collider is a ragdoll limb
 * with a rigidbody, the shark's kill coroutine starts on it. Already killed frogs are ignored.
 */
using UnityEngine;

[System.Serializable]
public class fjSharkJawsTrigger : MonoBehaviour
{
	public fjSharkController shark;
	
	public virtual void OnTriggerEnter(Collider other) 
	{
		if ( fjScan.IsFrog(other.gameObject) )
		{
			fjFrogData otherFrogData = fjScan.GetFrogData(other.gameObject);

			if( !otherFrogData.HasBeenKilled() )
			{
				otherFrogData.GoLimp();
			
				Debug.Log("got :"+other.gameObject.name+" "+(other.attachedRigidbody!=null ? other.attachedRigidbody.gameObject.name : ""));
				var rl = other.gameObject.GetComponent<fjRagdollLimbUnit>();
				if(rl!=null && rl.rigidbody!=null)
					StartCoroutine( shark.StartKill(rl.rigidbody, otherFrogData) );

			}
		}
	}
}
