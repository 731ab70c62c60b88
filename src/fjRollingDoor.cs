/*
 * Opens a door in two phases driven by an fjAutoDoorTrigger's 0–1 state: it first pushes back
 * along local Z, then slides along local X while spinning about local Z. Start records the closed
 * values plus their offsets, then registers RenderDoors.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjRollingDoor : MonoBehaviour
{
	public Transform rollDoor;
	public float pushBack = 1f;
	public float pushSide = 1f;
	public float rot = 120f;
	protected float closedBack;
	protected float closedSide;
	protected float closedRot;
	protected float openBack;
	protected float openSide;
	protected float openRot;
	public fjAutoDoorTrigger trigger;
	public virtual void  Start()
	{
		if (!trigger)
		{
			trigger = (fjAutoDoorTrigger)GetComponent(typeof(fjAutoDoorTrigger));
		}
		if (trigger)
		{
			if (rollDoor)
			{
				closedBack = rollDoor.localPosition.z;
				closedSide = rollDoor.localPosition.x;
				closedRot = rollDoor.localEulerAngles.z;
				openBack = rollDoor.localPosition.z + pushBack;
				openSide = rollDoor.localPosition.x + pushSide;
				openRot = rollDoor.localEulerAngles.z + rot;
				trigger.AddCallback(RenderDoors);
			}
		}
	}
	public virtual void  RenderDoors(float state)
	{
		// Push completes over the first quarter of state: 0.1 gives 0.4, and anything from 0.25 up
		// gives 1.
		float pushProgress = state * 4f;
		pushProgress = pushProgress <= 1f?pushProgress:1f;
		// Roll spans the remaining three quarters: state 0.25 gives 0, 0.625 gives 0.5, 1 gives 1.
		float rollProgress = (state - 0.25f) * 4f / 3f;
		rollProgress = rollProgress >= 0?rollProgress:0;
		Vector3 position = rollDoor.localPosition;
		position.z = closedBack + (-closedBack + openBack) * pushProgress;
		rollDoor.localPosition = position;
		position = rollDoor.localPosition;
		position.x = closedSide + (-closedSide + openSide) * rollProgress;
		rollDoor.localPosition = position;
		Vector3 angles = rollDoor.localEulerAngles;
		angles.z = closedRot + (-closedRot + openRot) * rollProgress;
		rollDoor.localEulerAngles = angles;
	}
	public virtual void  Main()
	{
	}
}
