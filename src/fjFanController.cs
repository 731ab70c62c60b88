/*
 * Spins the fan blades every frame and pushes and twists rigidbodies inside its trigger along its
 * forward axis. Each stay raises pitchTarget by half a unit per second, up to 3. Update eases the
 * pitch back toward 1 and writes it only when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class fjFanController : MonoBehaviour
{
	public Transform blades;

	public float power = 10;

	public AudioSource audioSource;

	public float pitchTarget = 1;

	protected float lastPitch = 1;

	public virtual void Update()
	{
		blades.RotateAround(blades.position, blades.forward, Time.deltaTime * power * 4);
		if (audioSource != null)
		{
			if (pitchTarget > 1.01f)
			{
				pitchTarget = Mathf.Lerp(pitchTarget, 1, Time.deltaTime * 5f);
			}
			else
			{
				// Snaps to 1 once within 0.01, so the lerp stops writing tiny pitch changes.
				pitchTarget = 1f;
			}
			if (lastPitch != pitchTarget)
			{
				audioSource.pitch = pitchTarget;
				lastPitch = pitchTarget;
			}
		}
	}

	public virtual IEnumerator OnTriggerStay(Collider other)
	{
		Rigidbody rb = other.attachedRigidbody;
		if (rb)
		{
			bool useSpin = true;
			rb.SendMessage("HitFan", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForFixedUpdate();
			if (!BodyMovementManager.GetInstance().physicsFrozen)
			{
				rb.AddTorque(transform.forward * power * Time.deltaTime * 200 * rb.mass);
				pitchTarget += 0.5f * Time.deltaTime;
				pitchTarget = pitchTarget <= 3 ? pitchTarget : 3;
				rb.AddForce(transform.forward * power * Time.deltaTime * 100f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
