/*
 * Bounces non-kinematic rigidbodies that hit it, whether the hit arrives directly or through
 * fjCollisionPassUpwards on a child. The push direction comes from the contact normal, from the
 * line between this object's centre and the contact, or from localNormal in world space, in that
 * order of precedence. Frogs get a ragdoll impact and other bodies a timed force from
 * fjPhysicsToolBox. The optional scale target wobbles and the sound plays.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjMatressBouncer : MonoBehaviour
{
	public bool useSpherical = false;

	public bool useNormal = false;

	public float jumpPower = 8f;

	public GameObject scaleTarget;

	public AudioSource audioSource;

	public float scaleFactor = 1f;

	public Vector3 localNormal = new Vector3(0, 1, 0);

	public bool scaleY;

	public virtual void Start()
	{
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
	}

	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		ProcessCollision(collisionInfo);
	}

	public virtual void ProcessCollision(Collision collisionInfo)
	{
		Vector3 colDirection = collisionInfo.relativeVelocity;
		float colMagnitude = colDirection.magnitude;
		colDirection.Normalize();
		// A collision with no contact points is ignored, because the first contact supplies the
		// point and the normal.
		if (collisionInfo.contacts.Length <= 0)
		{
			return;
		}
		ContactPoint col = collisionInfo.contacts[0];
		Vector3 pos = col.point;
		if (collisionInfo.rigidbody && !collisionInfo.rigidbody.isKinematic)
		{
			Vector3 forceDirection = new Vector3();
			if (useNormal)
			{
				forceDirection = -col.normal;
			}
			else if (useSpherical)
			{
				forceDirection = -transform.position + pos;
				forceDirection.Normalize();
			}
			else
			{
				forceDirection = transform.TransformDirection(localNormal);
			}
			Debug.Log((collisionInfo.rigidbody.gameObject.name + " colmag::") + colMagnitude);
			// Slow hits count as speed 30, so a gentle touch still bounces.
			if (colMagnitude < 30)
			{
				colMagnitude = 30;
			}
			if (fjScan.IsFrog(collisionInfo.rigidbody.gameObject))
			{
				float myforce = jumpPower;
				fjFrogData frogData = fjScan.GetFrogData(collisionInfo.rigidbody.gameObject);
				Debug.Log("for ragdoll");
				// Example: with jumpPower 8 at the minimum speed of 30, the impact is 8*30*0.05 =
				// 12, applied over 0.3 s.
				frogData.GetRagdoll().StartAddingImpactForce(myforce * colMagnitude * 0.05f, 0.3f, forceDirection);
			}
			else
			{
				Debug.Log((("not for rag doll " + collisionInfo.rigidbody.gameObject.name)));
				// Other bodies use a factor of 0.02 instead: 8*30*0.02 = 4.8, applied over 0.2 s.
				StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForce(collisionInfo.rigidbody, jumpPower * colMagnitude * 0.02f, 0.2f, forceDirection));
			}
			if (scaleTarget)
			{
				if (scaleY)
				{
					iTween.PunchScale(scaleTarget, new Hash {
					                              { "time", 0.9f },
					                              { "y", -1f * scaleFactor }
					                              });
				}
				else
				{
					iTween.PunchScale(scaleTarget, new Hash {
					                              { "time", 0.9f },
					                              { "scale", new Vector3(1f, -1f * scaleFactor, 1f) }
					                              });
				}
			}
			if (audioSource)
			{
				audioSource.Play();
			}
		}
	}

	public virtual void StartAddingForce(Rigidbody rb, float colMag, Vector3 throwDirection)
	{
		// Uses a factor of 0.5 over 0.3 s and takes colMag as given, without the minimum of 30.
		StartCoroutine(fjPhysicsToolBox.GetInstance().StartAddingForce(rb, jumpPower * colMag * 0.5f, 0.3f, throwDirection));
	}

	public virtual void Main()
	{
	}
}
