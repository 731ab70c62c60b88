/*
 * When a player frog enters, or an NPC frog while allowNPCAccess is set, waits delayAction seconds
 * and then starts target.StartHold with isImmediate.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjFrogTeleportTrigger : MonoBehaviour {

	public fjFrogPlacement target;
	
	public bool allowNPCAccess;

	public bool isImmediate;

	protected bool inUse;

	public float delayAction;



	/// <summary>
	/// inUse blocks further entries only during the delay; it clears as soon as the hold coroutine
	/// has started, not when that coroutine finishes.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider other) {
		if (inUse)
			yield break;
		// Player frogs pass, and NPC frogs when allowNPCAccess is set.
		if (fjScan.IsPlayerFrog(other.gameObject) || (allowNPCAccess && fjScan.IsNPCFrog(other.gameObject))){
			inUse = true;
			fjFrogData frogData = fjScan.GetFrogData(other.gameObject);

			

			if (delayAction > 0)
				yield return new WaitForSeconds(delayAction);


			StartCoroutine(target.StartHold(frogData, isImmediate));

					
			inUse = false;
		}
	}


}
