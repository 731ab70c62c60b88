/*
 * Heat-seeking missile that LaunchMissile aims at the nearest target found ahead and fires. Each
 * frame it rescans for nearer targets and explodes within 50 units of its target. Each physics
 * step it turns toward the target and moves forward. It explodes after four seconds or on any
 * collision.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjSideWinder : MonoBehaviour
{
	public LayerMask heatDetection;
	public float detectionRange = 10000;
	protected bool destroyed;
	protected bool hasTarget;
	public float mySpeed = 0.3f;
	protected Transform target;
	public GameObject explosion;
	protected float launchTime;
	public virtual void LaunchMissile(LayerMask targetLayers)
	{
		heatDetection = targetLayers;
		launchTime = Time.time;
		DetectHeat();
		if (hasTarget)
		{
			transform.LookAt(target.position);
		}
		// Sets the launch velocity at 10 units per frame, expressed per second; the object needs
		// an AudioSource for the siren.
		rigidbody.velocity = ((transform.forward) * 10f) / Time.deltaTime;
		AudioSource siren = (AudioSource) gameObject.GetComponent(typeof(AudioSource));
		siren.Play();
	}

	public virtual void LateUpdate()
	{
		if (destroyed)
		{
			return;
		}
		// A destroyed target compares equal to null, which drops the lock so the scan below can
		// pick a new one.
		if (target == null)
		{
			hasTarget = false;
		}
		if (hasTarget)
		{
			float distanceToTarget = Vector3.Distance(transform.position, target.position);
			if (distanceToTarget < 50)
			{
				ExplodeMissile();
				return;
			}
		}
		DetectHeat();
	}

	public virtual void FixedUpdate()
	{
		if (destroyed)
		{
			return;
		}
		if (target == null)
		{
			hasTarget = false;
		}
		UpdateFlight();
	}

	public virtual void UpdateFlight()
	{
		Quaternion deltaRotate = new Quaternion();
		if (destroyed)
		{
			return;
		}
		if (hasTarget)
		{
			float turnForce = 0.1f;
			Vector3 targetDir = target.position - transform.position;
			float targetAngle = Vector3.Angle(transform.forward, targetDir);
			Vector3 cross = Vector3.Cross(transform.forward, targetDir);
			rigidbody.AddTorque(cross * targetAngle * turnForce);
		}
		else
		{
			deltaRotate = Quaternion.identity;
		}
		// Speed is forced to 50 per step on every call, so motion is 50/deltaTime units per second
		// whatever the inspector holds.
		mySpeed = 50f;
		Move(transform.forward * mySpeed, deltaRotate);
		// Self-destructs four seconds after launch, whether or not it has reached anything.
		if (Time.time - launchTime > 4f)
		{
			ExplodeMissile();
		}
	}

	public virtual void Move(Vector3 deltaPosition, Quaternion deltaRotation)
	{
		Vector3 targetDelta = deltaPosition;
		if (rigidbody.isKinematic)
		{
			transform.position = transform.position + targetDelta;
		}
		else
		{
			rigidbody.velocity = targetDelta / Time.deltaTime;
		}
	}

	public virtual void DetectHeat()
	{
		RaycastHit hit = new RaycastHit();
		if (target == null)
		{
			hasTarget = false;
		}
		// Casts a 100-radius sphere from 300 units ahead, up to 20000 units along the heading on
		// heatDetection layers; a held target is replaced only by a nearer hit.
		if (Physics.SphereCast(transform.position + transform.forward * 300f, 100f, transform.forward, out hit, 20000f, (int) heatDetection))
		{
			if (hasTarget)
			{
				if (hit.distance < Vector3.Distance(target.position, transform.position))
				{
					target = hit.transform;
					Debug.Log("side winder targeting " + target.gameObject.name);
				}
			}
			else
			{
				target = hit.transform;
			}
			hasTarget = true;
		}
	}

	public virtual void ExplodeMissile()
	{
		destroyed = true;
		GameObject explosionInstance = (GameObject) UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (destroyed)
		{
			return;
		}
		ExplodeMissile();
	}
}
