using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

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
	/// <summary>
	/// Locks on if something is found, faces it, and launches with a speed of 10 units per physics
	/// step.
	/// </summary>
	public virtual void LaunchMissile(LayerMask targetLayers)
	{
		heatDetection = targetLayers;
		launchTime = Time.time;
		DetectHeat();
		if (hasTarget)
		{
			((Component) this).transform.LookAt(target.position);
		}
		((Component) this).rigidbody.velocity = ((((Component) this).transform.forward) * (float) 10) / Time.deltaTime;
		AudioSource siren = (AudioSource) ((Component) this).gameObject.GetComponent(typeof(AudioSource));
		siren.Play();
	}

	public virtual void LateUpdate()
	{
		if (destroyed)
		{
			return;
		}
		if (target == null)
		{
			hasTarget = false;
		}
		if (hasTarget)
		{
			float distanceToTarget = Vector3.Distance(((Component) this).transform.position, target.position);
			// Detonates within 50 units of a locked target.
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
			Vector3 targetDir = target.position - ((Component) this).transform.position;
			float targetAngle = Vector3.Angle(((Component) this).transform.forward, targetDir);
			Vector3 cross = Vector3.Cross(((Component) this).transform.forward, targetDir);
			((Component) this).rigidbody.AddTorque(cross * targetAngle * turnForce);
		}
		else
		{
			deltaRotate = Quaternion.identity;
		}
		// Speed is forced to 50 each step, overriding the inspector value.
		mySpeed = 50f;
		Move(((Component) this).transform.forward * mySpeed, deltaRotate);
		// Self-destructs 4 seconds after launch whether or not it hit anything.
		if (Time.time - launchTime > 4f)
		{
			ExplodeMissile();
		}
	}

	public virtual void Move(Vector3 deltaPosition, Quaternion deltaRotation)
	{
		Vector3 targetDelta = deltaPosition;
		if (((Component) this).rigidbody.isKinematic)
		{
			((Component) this).transform.position = ((Component) this).transform.position + targetDelta;
		}
		else
		{
			((Component) this).rigidbody.velocity = targetDelta / Time.deltaTime;
		}
	}

	public virtual void DetectHeat()
	{
		RaycastHit hit = new RaycastHit();
		if (target == null)
		{
			hasTarget = false;
		}
		if (Physics.SphereCast(((Component) this).transform.position + ((Component) this).transform.forward * (float) 300, (float) 100, ((Component) this).transform.forward, out hit, (float) 20000, (int) heatDetection))
		{
			if (hasTarget)
			{
				if (hit.distance < Vector3.Distance(target.position, ((Component) this).transform.position))
				{
					target = hit.transform;
					Debug.Log(RuntimeServices.op_Addition("side winder targeting ", ((UnityEngine.Object) ((Component) target).gameObject).name));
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
		GameObject explosionInstance = (GameObject) UnityEngine.Object.Instantiate(explosion, ((Component) this).transform.position, ((Component) this).transform.rotation);
		UnityEngine.Object.Destroy(((Component) this).gameObject);
	}

	/// <summary>
	/// Any contact detonates the missile.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (destroyed)
		{
			return;
		}
		ExplodeMissile();
	}
}
