/*
 * Flies a physics-driven craft toward a target taken from fjAPPStrand. While far away it routes
 * through fjSecretasePathfinder, and once close it steers straight at the target. A static list
 * tracks live craft by sequential id and caps spawning at 100. Start registers the craft and
 * requests a path after one second. LateUpdate switches steering modes, FixedUpdate applies torque
 * and forward speed, and ExplodeMissile unregisters and removes the craft.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjSecretaseFlight : MonoBehaviour
{
	public fjSecretasePathfinder secretasePathFinder;
	public bool isPathFinding = true;
	[System.NonSerialized]
	public static System.Collections.Generic.List<fjSecretaseFlight> cutters;
	[System.NonSerialized]
	public static int cutterId;
	[System.NonSerialized]
	public static int betaCut;
	[System.NonSerialized]
	public static int alphaCut;
	[System.NonSerialized]
	public static int gammaCut;
	public LayerMask heatDetection;
	public float detectionRange = 10000;
	protected bool destroyed;
	protected bool hasTarget;
	public float mySpeed = 0.3f;
	protected Transform target;
	public GameObject explosion;
	protected float launchTime;
	protected fjAPPStrand targetStrand;
	protected Transform targetTransform;
	protected Vector3 lastTarget;
	public int bag = 2;
	protected float startTime;
	protected float turnSpeed;
	protected bool hascut;
	public int id;
	public static void resetVars()
	{
		cutters = new System.Collections.Generic.List<fjSecretaseFlight>();
	}

	public static void AddSecretase(fjSecretaseFlight s)
	{
		if (cutters == null)
		{
			cutters = new System.Collections.Generic.List<fjSecretaseFlight>();
		}
		// Ids come from a static counter that resetVars does not reset, so ids keep increasing
		// across resets.
		s.id = cutterId;
		cutterId++;
		cutters.Add(s);
	}

	public static bool CanSpawn()
	{
		if (cutters == null)
		{
			cutters = new System.Collections.Generic.List<fjSecretaseFlight>();
		}
		return cutters.Count < 100;
	}

	public static void RemoveCutter(int id)
	{
		// Scans the whole list and keeps the last match; an unknown id leaves the list unchanged.
		int index = -1;
		for (int i = 0; i < cutters.Count; i++)
		{
			if (cutters[i].id == id)
			{
				index = i;
			}
		}
		if (index >= 0)
		{
			cutters.RemoveAt(index);
		}
	}

	public virtual System.Collections.IEnumerator Start()
	{
		AddSecretase(GetComponent<fjSecretaseFlight>());
		startTime = Time.time;
		targetStrand = fjAPPStrand.GetNextTargetStrand(bag);
		if (targetStrand == null)
		{
			// With no strand available, the object named "plack_PRE" is the target; its transform
			// is dereferenced, so it must exist.
			targetTransform = GameObject.Find("plack_PRE").transform;
		}
		else
		{
			targetTransform = targetStrand.GetTarget(bag);
		}
		lastTarget = targetTransform.position;
		yield return new WaitForSeconds(1f);
		secretasePathFinder.SetNewTarget(targetTransform);
		// hasTarget is set only if a path is already held right after the request.
		if (secretasePathFinder.CheckValidPath())
		{
			hasTarget = true;
		}
	}

	public virtual void LateUpdate()
	{
		if (isPathFinding)
		{
			float minDist = 1000;
			// Direct steering starts inside 1000 units, but pathfinding resumes only beyond 4000,
			// so the craft does not flip modes at one boundary.
			if (Vector3.Distance(transform.position, targetTransform.position) < minDist)
			{
				isPathFinding = false;
			}
			// lastTarget is the position recorded at Start; once the target is over 700 from it
			// and no path is held, a new path is requested.
			if (Vector3.Distance(lastTarget, targetTransform.position) > 700)
			{
				Debug.Log("change Path");
				if (!secretasePathFinder.CheckValidPath())
				{
					secretasePathFinder.SetNewTarget(targetTransform);
					if (secretasePathFinder.CheckValidPath())
					{
						hasTarget = true;
					}
				}
			}
		}
		else
		{
			if (Vector3.Distance(transform.position, targetTransform.position) > 4000)
			{
				isPathFinding = true;
				secretasePathFinder.SetNewTarget(targetTransform);
				if (secretasePathFinder.CheckValidPath())
				{
					hasTarget = true;
				}
			}
		}
	}

	public virtual void FixedUpdate()
	{
		if (destroyed)
		{
			return;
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
		float maxSpeed = 1f;
		// dTime grows from 0 to 1 over 15 s, and turnSpeed closes that fraction of its gap to 1
		// each step; at 7.5 s it closes half the gap.
		float dTime = (Time.time - startTime) / 15f;
		dTime = (dTime <= 1) ? dTime : 1;
		turnSpeed += (-turnSpeed + maxSpeed) * dTime;
		float turnForce = rigidbody.mass * turnSpeed;
		Vector3 dir = new Vector3();
		if (isPathFinding)
		{
			dir = secretasePathFinder.GetMovement();
		}
		else
		{
			dir = -transform.position + targetTransform.position;
		}
		float targetAngle = Vector3.Angle(transform.forward, dir);
		Vector3 cross = Vector3.Cross(transform.forward, dir);
		// The torque axis is perpendicular to the heading and the desired direction and is scaled
		// by the angle between them, so larger errors turn harder.
		rigidbody.AddTorque(cross * targetAngle * turnForce);
		Move(transform.forward * mySpeed, deltaRotate);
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
			// deltaPosition is distance per step; at a 0.02 s step, 0.3 becomes 15 units/s.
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
		// Casts a 100-radius sphere from 300 units ahead, up to 20000 units along the heading; a
		// hit replaces a held target only if nearer.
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

	public virtual void HitByBullet()
	{
		if (destroyed)
		{
			return;
		}
		ExplodeMissile();
	}

	public virtual void HitExplosion()
	{
	}

	public virtual void ExplodeMissile()
	{
		destroyed = true;
		// The craft leaves the registry and stops colliding before children get "Explode" and the
		// object is destroyed.
		RemoveCutter(id);
		rigidbody.detectCollisions = false;
		BroadcastMessage("Explode");
		GameObject explosionInstance = (GameObject) UnityEngine.Object.Instantiate(explosion, transform.position, transform.rotation);
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
	}
}
