/*
 * Drives a door's open amount between 0 and 1 and passes it to registered Action<float> callbacks
 * each LateUpdate while the door is moving. A frog staying in the trigger collider, or a direct
 * OpenDoor call, stamps openTime and marks the pad active, which makes the value rise at
 * openSpeed. Once more than one second passes without another OpenDoor, LateUpdate clears the pad
 * and the value falls at closeSpeed until it reaches 0 and movement stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjAutoDoorTrigger : MonoBehaviour
{
	protected bool isEnabled = true;
	protected bool doorOpenState;
	protected float openState;
	protected bool isMoving;
	protected float openTime;
	protected bool padActive;
	private ArrayList triggerFunctions = new ArrayList();
	public float openSpeed = 1f;
	public float closeSpeed = 1f;
	public AudioSource enterSound;
	public AudioSource exitSound;
	public bool activateBySwitch;
	public virtual void  AddCallback(Action<float> callback)
	{
		triggerFunctions.Add(callback);
	}
	public virtual void  RemoveCallback(Action<float> callback)
	{
		triggerFunctions.Remove(callback);
	}
	public virtual void  Start()
	{
	}
	public virtual void  SetEnabled(bool @bool)
	{
		isEnabled = @bool;
	}
	public virtual void  SetPadActive(bool @bool)
	{
		padActive = @bool;
	}
	public virtual void  OnTriggerStay(Collider other)
	{
		if (activateBySwitch)
		{
			return ;
		}
		if (!isEnabled)
		{
			return ;
		}
		if (fjScan.IsFrog(other.gameObject))
		{
			OpenDoor();
		}
	}
	public virtual void  LateUpdate()
	{
		// The pad stays active only while OpenDoor keeps being called; after a one-second gap it
		// drops, stopping the enter sound and playing the exit sound if the door was over 90%
		// open.
		if (Time.time - openTime > 1f)
		{
			if (padActive)
			{
				if (enterSound != null && enterSound.isPlaying)
				{
					enterSound.Stop();
				}
				if (exitSound != null && openState > 0.9f)
				{
					exitSound.Play();
				}
			}
			padActive = false;
		}
		if (isMoving)
		{
			if (!padActive)
			{
				openState -= closeSpeed * Time.deltaTime;
				if (openState < 0)
				{
					openState = 0;
					isMoving = false;
				}
			}
			else
			{
				openState += openSpeed * Time.deltaTime;
				if (openState > 1f)
				{
					openState = 1f;
				}
			}
			// Callbacks receive the clamped value every moving frame, including the frame that
			// reaches 0.
			foreach (Action<float> callback in triggerFunctions)
			{
				callback(openState);
			}
		}
	}
	public virtual void  OpenDoor()
	{
		openTime = Time.time;
		padActive = true;
		// Sounds change only when the door starts from rest, and the enter sound plays only if the
		// door is nearly shut (below 0.1).
		if (!isMoving)
		{
			if (exitSound != null && exitSound.isPlaying)
			{
				exitSound.Stop();
			}
			if (enterSound != null && openState < 0.1f)
			{
				enterSound.Play();
			}
		}
		isMoving = true;
	}
	public virtual void  OnDisable()
	{
		isMoving = false;
	}
	public virtual void  Main()
	{
	}
}
