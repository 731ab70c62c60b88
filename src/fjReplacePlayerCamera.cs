/*
 * Lets a frog take over a replacement split-screen camera. Start deactivates the camera,
 * ActivatePlayerControl hands it to the frog named in the data table, and DeactivatePlayerControl
 * removes it, releases the frog's placement hold and deactivates the camera again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjReplacePlayerCamera : MonoBehaviour {
	
	public fjSplitScreenCamera replaceCam;
	public bool isControlled;
	
	// Use this for initialization
	public void Start () {
		if(replaceCam == null)
			replaceCam = gameObject.GetComponent<fjSplitScreenCamera>();
		replaceCam.Deactivate();
	}
	
	public void Update () {
		if(isControlled) {
		}
	}
	
	/// <summary>
	/// _data must hold an fjFrogData under "frog" and an fjFrogPlacement under "placement", because
	/// the casts throw on other types.
	/// </summary>
	public void ActivatePlayerControl (Hashtable _data) {
		Debug.Log("Activate clothes controls");
		
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		hostFrog.SetTempCamera(replaceCam);
		fjFrogPlacement hostPlacement = (fjFrogPlacement) _data["placement"];
		isControlled = true;
		int playerNum = hostFrog.playerNum;
	}
	
	public void DeactivatePlayerControl (Hashtable _data) {
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		hostFrog.SetTempCamera(replaceCam);
		fjFrogPlacement hostPlacement = (fjFrogPlacement) _data["placement"];
		hostFrog.RemoveTempCamera();
		StartCoroutine(hostPlacement.ReleaseHold());
		replaceCam.Deactivate();
		isControlled = false;
	}
	
	
	public void Main () {
	}
}
