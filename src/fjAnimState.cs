/*
 * Per-frame animation values that the frog controller fills in and passes to
 * characterAnimation.UpdateState.
 */
using UnityEngine;

[System.Serializable]
public class fjAnimState
{
	public float forward;
	public bool jump;
	public bool attack;
	public bool strafe;
	public bool onGround;
	public float yVelocity;
	public Vector3 move;
	public Vector3 stick;
	public bool ragdoll;
}
