using System.Collections;
using UnityEngine;

// sets the frog to the pick a random friend position and forces it to clame
[System.Serializable]
public class fjFrogMultiTeleportTrigger1 : MonoBehaviour { // setup a place holder


	public fjFrogPlacement[] targets; // set of transform to select
	public bool allowNPCAccess; // allow non player frogs to activate the trigger
	public bool isImmediate; // snap to the position rather than blend
	public float delayAction; // only introduce the delay on the action not the trigger
	protected bool inUse; // flag for the trigger in use

	public virtual IEnumerator OnTriggerEnter(Collider other) {
		// Ignores entries while a teleport is waiting out its delay.
		if (inUse == true) yield break; // don't want on while we working
		if (fjScan.IsPlayerFrog(other.gameObject) == false && !(allowNPCAccess && fjScan.IsNPCFrog(other.gameObject))) { // check if this is a player frog, or an npc frog when allowed
			yield break; // jump player is a npc
		}

		inUse = true; // lock system

		fjFrogData fChoice = fjScan.GetFrogData(other.gameObject);

		// setup delay if needed
		if (delayAction > 0) {
			yield return new WaitForSeconds(delayAction);
		}

		// randomize
		int friendlyNum = Random.Range(0, targets.Length);
		fjFrogPlacement choice = targets[friendlyNum];


		StartCoroutine(choice.StartHold(fChoice, isImmediate)); // activate frog system
		// Unlocks right after starting the hold, not when the hold ends.
		inUse = false; // unlock system
	}


	public virtual void Main() {}
}
