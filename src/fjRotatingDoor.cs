/*
 * Swings a door by rotating one local Euler axis, chosen by doorAxis, through rotateDoor degrees
 * as an fjAutoDoorTrigger's state goes from 0 to 1. Start stores closed and open angles for that
 * axis alone, so RenderDoors must use the same axis; changing doorAxis after Start applies those
 * stored angles to a different axis.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjRotatingDoor : MonoBehaviour
{
	public Transform door;
	protected float closedValue;
	protected float openValue;
	public float rotateDoor = 105;
	public DoorSlideAxis doorAxis = DoorSlideAxis.Y;
	public fjAutoDoorTrigger trigger;
	public virtual void  Start()
	{
		if (!trigger)
		{
			trigger = (fjAutoDoorTrigger)GetComponent(typeof(fjAutoDoorTrigger));
		}
		if (trigger)
		{
			if (door)
			{
				switch (doorAxis)
				{
					case DoorSlideAxis.X:
						
						closedValue = door.localEulerAngles.x;
						// The open angle is not wrapped: a start of 300 with 105 gives 405, and
						// rendering moves linearly through the full 105 degrees.
						openValue = door.localEulerAngles.x + rotateDoor;
						break;
					
					case DoorSlideAxis.Y:
						
						closedValue = door.localEulerAngles.y;
						openValue = door.localEulerAngles.y + rotateDoor;
						break;
					
					case DoorSlideAxis.Z:
						
						closedValue = door.localEulerAngles.z;
						openValue = door.localEulerAngles.z + rotateDoor;
						break;
				}
				trigger.AddCallback(RenderDoors);
			}
		}
	}
	public virtual void  RenderDoors(float state)
	{
		{
			DoorSlideAxis axis = doorAxis;
			Vector3 angles;
			if (axis == DoorSlideAxis.X)
			{
				angles = door.localEulerAngles;
				angles.x = closedValue + (-closedValue + openValue) * state;
				door.localEulerAngles = angles;
			}
			else
			{
				if (axis == DoorSlideAxis.Y)
				{
					angles = door.localEulerAngles;
					angles.y = closedValue + (-closedValue + openValue) * state;
					door.localEulerAngles = angles;
				}
				else
				{
					if (axis == DoorSlideAxis.Z)
					{
						angles = door.localEulerAngles;
						angles.z = closedValue + (-closedValue + openValue) * state;
						door.localEulerAngles = angles;
					}
				}
			}
		}
	}
	public virtual void  Main()
	{
	}
}
