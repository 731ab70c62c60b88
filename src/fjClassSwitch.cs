/*
 * Swaps a switch object's renderers and turns on a character editor using an activating frog's
 * material. It then waits for that player's Action4 press, releases the frog's placement hold and
 * switches the editor off. ActivatePlayerControl runs this sequence, WaitForPressY blocks it, and
 * DeactivateControls undoes the editor state.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class fjClassSwitch : MonoBehaviour {
	public Renderer offRenderer;
	public Renderer onRenderer;
	public fjCharacterEditor characterEditor;
	public bool isControlled;
	/// <summary>
	/// Replaced by the activating frog's player number.
	/// </summary>
	public int playerNum = 1;
	/// <summary>
	/// Guards WaitForPressY against running twice; cleared before each activation waits.
	/// </summary>
	protected bool isWaiting = false;
	
	public virtual void Start () {
		offRenderer.enabled = true;
		onRenderer.enabled = false;
	}

	public virtual void Update () {
		if(isControlled) {
		}
	}

	/// <summary>
	/// Expects the table to hold the frog's data under "frog" and an fjFrogPlacement under
	/// "placement".
	/// </summary>
	public virtual IEnumerator ActivatePlayerControl (Hashtable _data) {
		Debug.Log("Activate clothes controls");

		var hostFrog = (_data["frog"] as fjFrogData);
		var hostPlacement = (_data["placement"] as fjFrogPlacement);

		isControlled = true;
		playerNum = hostFrog.playerNum;
		// Null when the frog's material is not a ProceduralMaterial.
		var substance = (hostFrog.frogMaterial) as ProceduralMaterial; 
		
		
		characterEditor.SwitchOn(substance); //self substance is substance we copy
		
		offRenderer.enabled = false;
		onRenderer.enabled = true;
		
		isWaiting = false;
		yield return StartCoroutine_Auto(WaitForPressY());
		
		StartCoroutine_Auto(hostPlacement.ReleaseHold());
		
		
		
		DeactivateControls();
	}

	public virtual void DeactivateControls () {
		characterEditor.SwitchOff();
		isControlled = false;
	}

	public virtual IEnumerator WaitForPressY () {
		if(isWaiting) {
			yield break;
		}
		// The button is polled only after four frames have ended.
		for(int i=0; i<4; i++) {
			yield return new WaitForEndOfFrame();
		}
		
		isWaiting = true;
		
		while(isWaiting) {
			if(fjButtonControls.GetInstance().GetAction4Down(playerNum)) 
				isWaiting = false;
			yield return null;
		}
	}

	public virtual void SendInput () {
		float target_x_dir = 0;
		float target_y_dir = 0;
		float target_x_dir_strafe = 0;
		float target_y_dir_strafe = 0;
		float camF = 0;
		float camR = 0;

		target_x_dir= fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.horizontal);
		target_y_dir= fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.vertical);
		target_x_dir_strafe = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.strafeHorizontal);
		target_y_dir_strafe = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.strafeVertical);
		camF= -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.camHorizontal);
		camR= fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.camVertical);
		
		bool jumpvalue = fjButtonControls.GetInstance().GetAction1(playerNum) || (Input.GetButton("Jump") && playerNum == 1);
	}
}
