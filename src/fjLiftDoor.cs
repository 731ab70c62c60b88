/*
 * Moves a lift along local Y in step with an fjAutoDoorTrigger, using the trigger on this object
 * when none is assigned.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjLiftDoor : MonoBehaviour
{
	public Transform lift;
	protected float closedY;
	protected float openY;
	public float moveUp = 1f;
	public fjAutoDoorTrigger trigger;
	public virtual void  Start()
	{
		if (!trigger)
		{
			trigger = (fjAutoDoorTrigger)GetComponent(typeof(fjAutoDoorTrigger));
		}
		if (trigger)
		{
			if (lift)
			{
				closedY = lift.localPosition.y;
				openY = lift.localPosition.y + moveUp;
				trigger.AddCallback(RenderDoors);
			}
		}
	}
	public virtual void  RenderDoors(float state)
	{
		Vector3 position = lift.localPosition;
		// Linear mix: closedY 2, moveUp 1, state 0.5 gives 2.5.
		position.y = closedY + (-closedY + openY) * state;
		lift.localPosition = position;
	}
	public virtual void  Main()
	{
	}
}
