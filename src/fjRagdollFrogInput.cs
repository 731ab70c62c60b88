using UnityEngine;

/// <summary>
/// One frame of a frog's input, handed by fjCharacterControls to the character and the ragdoll.
/// </summary>
[System.Serializable]
public class fjRagdollFrogInput
{
	public Vector3 move;
	public Vector3 stick;
	public Vector3 lookPos;
	public Vector3 lookInput;
	public Vector3 camForward;
	public bool strafe;
	public bool jump;
	public bool jumpDown;
	public bool exitRagdoll;
}
