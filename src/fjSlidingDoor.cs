/*
 * Translates a door along one local axis, chosen by doorAxis, by displaceDoor units as an
 * fjAutoDoorTrigger's state goes from 0 to 1. Start finds the trigger on this object if none is
 * assigned, stores the closed and open coordinate for that axis, and registers RenderDoors, which
 * rewrites just that coordinate on each call.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjSlidingDoor : MonoBehaviour
{
	public Transform door;
	protected float closedValue;
	protected float openValue;
	public float displaceDoor = 1;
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
				// Only the chosen axis is recorded, so doorAxis must stay fixed after Start or
				// RenderDoors moves a different axis to these values.
				switch (doorAxis)
				{
					case DoorSlideAxis.X:
						
						closedValue = door.localPosition.x;
						openValue = door.localPosition.x + displaceDoor;
						break;
					
					case DoorSlideAxis.Y:
						
						closedValue = door.localPosition.y;
						openValue = door.localPosition.y + displaceDoor;
						break;
					
					case DoorSlideAxis.Z:
						
						closedValue = door.localPosition.z;
						openValue = door.localPosition.z + displaceDoor;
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
			Vector3 position;
			if (axis == DoorSlideAxis.X)
			{
				position = door.localPosition;
				// Linear mix: closed 0, displaceDoor 1, state 0.3 gives 0.3; the other coordinates
				// keep their current values.
				position.x = closedValue + (-closedValue + openValue) * state;
				door.localPosition = position;
			}
			else
			{
				if (axis == DoorSlideAxis.Y)
				{
					position = door.localPosition;
					position.y = closedValue + (-closedValue + openValue) * state;
					door.localPosition = position;
				}
				else
				{
					if (axis == DoorSlideAxis.Z)
					{
						position = door.localPosition;
						position.z = closedValue + (-closedValue + openValue) * state;
						door.localPosition = position;
					}
				}
			}
		}
	}
	public virtual void  Main()
	{
	}
}
