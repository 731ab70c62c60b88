/*
 * Moves a frog's hold from its current placement to the target placement after turning the auto
 * door trigger off for 2.5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fjTeleportPortaloo : MonoBehaviour
{
	protected bool isControlled;
	public fjAutoDoorTrigger autoDoor;
	public fjFrogPlacement target;
	protected int nextCostume;
	
	public fjTeleportPortaloo()
	{
	}
	
	public virtual void Start()
	{
	}
	
	/// <summary>
	/// _data must hold fjFrogData under frog and fjFrogPlacement under placement; the release and
	/// the new hold start together.
	/// </summary>
	public virtual IEnumerator ActivatePlayerControl(Hashtable _data)
	{
		Debug.Log("close the door after a couple of seconds");
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		fjFrogPlacement hostPlacement = (fjFrogPlacement) _data["placement"];
		isControlled = true;
		int playerNum = hostFrog.playerNum;
		autoDoor.SetEnabled(false);
		yield return new WaitForSeconds(2.5f);
		autoDoor.SetEnabled(true);
		StartCoroutine(hostPlacement.ReleaseHold());
		StartCoroutine(target.StartHold(hostFrog, true));
	}
	
	/// <summary>
	/// Releases the frog's hold on its placement without moving it, and clears isControlled.
	/// </summary>
	public virtual void DeactivatePlayerControl(Hashtable _data)
	{
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		fjFrogPlacement hostPlacement = (fjFrogPlacement) _data["placement"];
		StartCoroutine(hostPlacement.ReleaseHold());
		isControlled = false;
	}
	
	public virtual void Main()
	{
	}
}
