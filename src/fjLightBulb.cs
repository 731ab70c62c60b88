/*
 * Shows a marker object above the frog's body while the character interaction senses something and
 * the frog is neither locked nor ragdolled, and hides it otherwise. Start hides it first, and
 * LateUpdate decides again every frame.
 */
using UnityEngine;

[System.Serializable]
public class fjLightBulb : MonoBehaviour {
	
	public fjFrogData frogData;
	public fjCharacterInteraction characterInteraction;
	public Transform targetBody;
	public GameObject asset;
	
	protected float lastHide;
	
	
	// Use this for initialization
	public void Start () {
		HideObject();
		if(frogData == null)
			frogData = fjFrogData.ScanUpwardForFrogData(transform);
	}

	public void LateUpdate () {
		if(characterInteraction == null)
			characterInteraction = ((fjFrogControllerBase) frogData.GetCharacter()).GetCharacterInteraction();
		
		if(characterInteraction == null)
			return;
		
		if(frogData.GetRagdoll().IsRagdoll())
			HideObject();
		else if(characterInteraction.SensesObject() && !frogData.IsLocked())
			ShowObject();
		else
			HideObject();
	}
	
	public void HideObject () {
		lastHide = Time.time;
		asset.SetActive(false);
	}
	
	public void ShowObject () {
		asset.SetActive(true);
		// The marker sits half a unit along targetBody's up axis, so it follows the body's tilt.
		transform.position = targetBody.transform.position + targetBody.transform.up * 0.5f;
	}
	
	public void Main () {
	}
}
