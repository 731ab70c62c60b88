/*
 * Opens a two-part door by moving a top piece up and a bottom piece down along local Y as an
 * fjAutoDoorTrigger reports its 0–1 state. Start captures the closed heights and registers
 * RenderDoors only when the trigger and both pieces exist, so a missing piece leaves the door
 * still.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjMouthDoor : MonoBehaviour
{
	public Transform doorTop;
	public Transform doorBottom;
	protected float closedTopY;
	protected float closedBottomY;
	protected float openTopY;
	protected float openBottomY;
	public float moveUp = 1f;
	public float moveDown = -1f;
	public fjAutoDoorTrigger trigger;
	public virtual void  Start()
	{
		if (!trigger)
		{
			trigger = (fjAutoDoorTrigger)GetComponent(typeof(fjAutoDoorTrigger));
		}
		if (trigger)
		{
			if (doorTop && doorBottom)
			{
				closedTopY = doorTop.localPosition.y;
				closedBottomY = doorBottom.localPosition.y;
				openTopY = doorTop.localPosition.y + moveUp;
				openBottomY = doorBottom.localPosition.y + moveDown;
				trigger.AddCallback(RenderDoors);
			}
		}
	}
	public virtual void  RenderDoors(float state)
	{
		Vector3 topPosition = doorTop.localPosition;
		topPosition.y = closedTopY + (-closedTopY + openTopY) * state;
		doorTop.localPosition = topPosition;
		Vector3 bottomPosition = doorBottom.localPosition;
		// With the default moveDown of -1, state 1 lowers the bottom piece one unit.
		bottomPosition.y = closedBottomY + (-closedBottomY + openBottomY) * state;
		doorBottom.localPosition = bottomPosition;
	}
	public virtual void  Main()
	{
	}
}
