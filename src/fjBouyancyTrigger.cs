/*
 * While a rigidbody stays inside this trigger, waits for the next physics step and does nothing if
 * BodyMovementManager reports physics as frozen. A test point 2 units above the body is compared
 * with the trigger's own height. Below it, the body is pushed up with a force that grows with
 * depth, but only while it rises slower than 5. Above it, upward speed is eased toward zero.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fjBouyancyTrigger : MonoBehaviour
{
	public GameObject particle;

	public Vector3 breeze = new Vector3(0f, 1f, 0f);

	public float power = 80f;

	public virtual IEnumerator OnTriggerStay(Collider other)
	{
		Rigidbody rb = other.attachedRigidbody;
		if (!rb)
		{
			yield break;
		}
		yield return new WaitForFixedUpdate();
		if (BodyMovementManager.GetInstance().physicsFrozen)
		{
			yield break;
		}
		bool isUnderwater = false;
		float underwaterLevel = 0f;
		float buoyancyOffset = 2f;
		float waveHeight = 0f;
		float buoyancyStrength = 1f;
		float maxVerticalSpeed = 5f;
		float testObjectHeight = rb.position.y + buoyancyOffset;
		float splitFac = 1f;
		waveHeight = transform.position.y;
		if (!(testObjectHeight >= waveHeight))
		{
			isUnderwater = true;
		}
		// Example: trigger at y 10 and body at y 6 give a test height of 8, a level of (10 - 8) /
		// 2 = 1 and a force of 80 * 10 * 1 * 1 = 800.
		underwaterLevel = (waveHeight - testObjectHeight) / buoyancyOffset;
		float buoyancyFactor = power;
		bool isUnder = false;
		if (!((rb.position.y + buoyancyOffset >= waveHeight)))
		{
			isUnder = true;
			float forceMod = buoyancyFactor * (buoyancyStrength * 10f) * underwaterLevel * splitFac;
			if (!(rb.velocity.y >= maxVerticalSpeed))
			{
				rb.AddForce(Vector3.up * forceMod);
			}
		}
		else
		{
			isUnder = false;
			float modTime = Time.deltaTime * 1f;
			if (!(rb.velocity.y <= 0f))
			{
				// The blend factor is the frame time, so each call removes only a small share of
				// the upward speed.
				float verticalSpeed = Mathf.SmoothStep(rb.velocity.y, 0f, modTime);
				Vector3 velocity = rb.velocity;
				velocity.y = verticalSpeed;
				rb.velocity = velocity;
			}
		}
	}
}
