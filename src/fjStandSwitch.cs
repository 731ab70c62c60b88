/*
 * A switch that a frog player can stand on. Activation may spawn frogs, depending on spawnId and
 * what the frog holds, and swaps the off renderer for the on renderer. It then waits for the
 * player's Action4 press before releasing the frog's hold and switching the character editor off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjStandSwitch : MonoBehaviour {
	
	
	public Renderer offRenderer;
	public Renderer onRenderer;
	public fjCharacterEditor characterEditor;
	public bool isControlled;
	public int playerNum;
	
	public int spawnId;
	public fjFrogSpawner spawner;

	protected bool isWaiting = false;
	
	public fjStandSwitch() {
		playerNum = 1;
	}
	
	public virtual void PerformAction () {
	}
	
	public virtual void Start () {
		offRenderer.enabled = true;
		onRenderer.enabled = false;
	}
	
	public virtual void Update () {
		
		if(isControlled) {
		}
	}
	
	/// <summary>
	/// Spawns ten frogs three seconds apart, so the last one starts 27 seconds after the first.
	/// </summary>
	public virtual IEnumerator spawnFrogs () {
		for(int i=0;i<10;i++) {
			StartCoroutine(spawner.SpawnFrog(spawnId));
			yield return new WaitForSeconds(3f);
		}
	}
	
	public virtual IEnumerator ActivatePlayerControl (Hashtable _data) {
		Debug.Log("Activate clothes controls");
		
		fjFrogData hostFrog = (fjFrogData) _data["frog"];
		fjFrogPlacement hostPlacement = (fjFrogPlacement) _data["placement"];
		isControlled = true;
		playerNum = hostFrog.playerNum;
		
		// Id 0 always spawns one frog, id 1 spawns one only while the frog holds a cookie, and id
		// 2 starts the ten-frog wave only while it holds a TV; other ids spawn nothing.
		int tempSpawnId = spawnId;
		if(spawnId == 0)
			StartCoroutine(spawner.SpawnFrog(spawnId));
		else if(spawnId == 1) {
			if(hostFrog.IsHoldingCookie())
				StartCoroutine(spawner.SpawnFrog(spawnId));
		}
		else if(spawnId == 2) {
			if(hostFrog.IsHoldingTV())
				StartCoroutine(spawnFrogs());
		}
		
		offRenderer.enabled = false;
		onRenderer.enabled = true;
		
		// Cleared first because WaitForPressY returns at once when isWaiting is already true.
		isWaiting = false;
		yield return StartCoroutine(WaitForPressY());
		
		StartCoroutine(hostPlacement.ReleaseHold());
		
		DeactivateControls();
	}
	
	public virtual void DeactivateControls () {
		characterEditor.SwitchOff();
		isControlled = false;
	}
	
	public virtual IEnumerator WaitForPressY () {
		if(isWaiting)
			yield break;
		
		// Polling starts only after four end-of-frame waits, so a press in the frames right after
		// activation is not seen.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		isWaiting = true;
		while(isWaiting) {
			if(fjButtonControls.GetInstance().GetAction4Down(playerNum))
				isWaiting = false;
			
			yield return null;
		}
	}
	
	public virtual void SendInput () {
		float x = 0;
		float y = 0;
		float rotZ = 0;
		float rotY = 0;
		float thumbX = 0;
		float thumbY = 0;
		
		x = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Horizontal);
		y = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.Vertical);
		
		rotZ = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RSHorizontal);
		rotY = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RSVertical);
		thumbY = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LTrigger);
		thumbX = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RTrigger);
		
		bool action1 = fjButtonControls.GetInstance().GetAction1(playerNum);
		
		// When Action1 is not pressed, the Jump button counts only when playerNum is 1.
		if(action1 == false) {
			action1 = Input.GetButton("Jump");
			if(action1)
				action1 = playerNum == 1;
		}
		
	}

	public virtual void Main () {
	}
}
