/*
 * Sends player frogs that enter this trigger to placementSlot.StartHold, which is not immediate;
 * NPC frogs and a missing slot are ignored.
 */
using UnityEngine;

[System.Serializable]
public class fjFrogTriggerPlacement : MonoBehaviour {

	public fjFrogPlacement placementSlot;

	// Use this for initialization
	public virtual void Start () {
		
	}
	


	public virtual void OnTriggerEnter(Collider other) {
		if (fjScan.IsPlayerFrog(other.gameObject)){
			fjFrogData frogData = fjScan.GetFrogData(other.gameObject);

			if (placementSlot != null)
				placementSlot.StartHold(frogData);
		}
	}

}
