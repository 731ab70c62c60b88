/*
 * Slides a left and right door leaf along the shared doorVector in local space as an
 * fjAutoDoorTrigger's state runs from 0 to 1; the defaults move them in opposite directions. Start
 * stores closed and open positions only when the trigger and both leaves exist.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjSideSlidingDoor : MonoBehaviour
{
	public Transform doorRight;
	public Transform doorLeft;
	protected Vector3 closedLeft;
	protected Vector3 closedRight;
	protected Vector3 openLeft;
	protected Vector3 openRight;
	public Vector3 doorVector = new Vector3(0, 0, 1);
	public float moveLeft = 1f;
	public float moveRight = -1f;
	public fjAutoDoorTrigger trigger;
	public virtual void  Start()
	{
		if (!trigger)
		{
			trigger = (fjAutoDoorTrigger)GetComponent(typeof(fjAutoDoorTrigger));
		}
		if (trigger)
		{
			if (doorLeft && doorRight)
			{
				closedLeft = doorLeft.localPosition;
				closedRight = doorRight.localPosition;
				openLeft = doorLeft.localPosition + moveLeft * doorVector;
				openRight = doorRight.localPosition + moveRight * doorVector;
				trigger.AddCallback(RenderDoors);
			}
		}
	}
	public virtual void  RenderDoors(float state)
	{
		// Vector mix: at state 0.5 each leaf sits halfway.
		doorLeft.localPosition = closedLeft + (-closedLeft + openLeft) * state;
		doorRight.localPosition = closedRight + (-closedRight + openRight) * state;
	}
	public virtual void  Main()
	{
	}
}
