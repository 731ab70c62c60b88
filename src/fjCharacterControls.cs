using UnityEngine;

/// <summary>
/// The frog's driver: starts the character as player or NPC and, while the frog lives, hands it
/// each frame's input (a player's pad, read relative to its follow camera) or lets the NPC steer.
/// </summary>
[System.Serializable]
public class fjCharacterControls : MonoBehaviour {

	protected fjFrogData frogData;
	protected fjCharacterRagdollFrog character;
	protected bool started;
	protected bool killed;

	/// <summary>
	/// Called by fjFrogSystem.StartFrog after the character is found and before the ragdoll starts.
	/// </summary>
	public virtual void StartFrog () {
		frogData = fjFrogData.ScanUpwardForFrogData(transform);
		character = frogData.frog.fCharacter as fjCharacterRagdollFrog;
		character.Init();
		if (frogData.isNPC) SetAsNPC();
		else SetAsPlayer();
		started = true;
	}

	public virtual void SetAsPlayer () {
		character.gameObject.tag = "PlayerController";
		character.SetAsPlayer();
	}

	public virtual void SetAsNPC () {
		character.gameObject.tag = "NPCController";
		character.SetAsNPC();
	}

	public virtual void KillFrog () {
		killed = true;
	}

	/// <summary>
	/// Each frame: an NPC steers itself (unless a placement holds it); a player frog gets its pad, read
	/// relative to its follow camera, while its interaction is enabled. Standing still it keeps its facing.
	/// </summary>
	public virtual void Update () {
		if (!started || killed) return;
		if (frogData.isNPC && !character.IKOverride) {
			character.UpdateNPC();
			return;
		}
		fjRagdollFrogInput input = new fjRagdollFrogInput();
		input.lookPos = character.transform.position + character.transform.forward * 100f;
		if (!frogData.isNPC && frogData.interactionEnabled) {
			int playerNum = frogData.playerNum;
			fjButtonControls controls = fjButtonControls.GetInstance();
			Transform cam = frogData.GetFollowCamera() ? frogData.GetFollowCamera().transform : character.transform;
			input.camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
			Vector3 camRight = Vector3.Scale(cam.right, new Vector3(1, 0, 1)).normalized;
			float h = controls.GetAxis(playerNum, fjPlayAxis.Horizontal);
			float v = controls.GetAxis(playerNum, fjPlayAxis.Vertical);
			input.stick = new Vector3(h, 0, v);
			input.move = Vector3.ClampMagnitude(v * input.camForward + h * camRight, 1f);
			input.lookInput = input.camForward;
			input.strafe = controls.GetAction2(playerNum);
			input.jump = controls.GetAction1(playerNum);
			input.jumpDown = controls.GetAction1Down(playerNum);
			input.exitRagdoll = input.jumpDown;
		}
		character.UpdateState(input);
	}
}
