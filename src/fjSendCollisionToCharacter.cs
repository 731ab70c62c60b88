/*
 * While the target frog is ragdoll, shrinks this capsule over one second to a tenth of its
 * starting radius and height. When the frog is not ragdoll, grows the capsule back to full size
 * over one second. Collisions and bullet hits on this object are forwarded to the target
 * character.
 */
using System;
using UnityEngine;

[Serializable]
public class fjSendCollisionToCharacter : MonoBehaviour
{
	public fjCharacterRagdollFrog target;

	protected float startHeight;

	protected float startRadius;

	protected float standHeight;

	protected float standRadius;

	public CapsuleCollider caps;

	protected int ragState;

	protected float ragTime;

	public virtual void Start()
	{
		startRadius = caps.radius;
		startHeight = caps.height;
		standRadius = caps.radius;
		standHeight = caps.height;
		ragTime = Time.time;
	}

	public virtual void Update()
	{
		bool isRagdoll = target.frogData.GetRagdoll().IsRagdoll();
		float elapsed;
		if (isRagdoll)
		{
			// On each state change, the current size becomes the start of the lerp, so a reversal
			// mid-transition continues from where the capsule is.
			if (ragState != 1)
			{
				ragState = 1;
				standRadius = caps.radius;
				standHeight = caps.height;
				ragTime = Time.time;
			}
			elapsed = Time.time - ragTime;
			if (elapsed >= 1f)
			{
				caps.radius = startRadius * 0.1f;
				caps.height = startHeight * 0.1f;
			}
			else
			{
				// Example: start radius 1 and elapsed 0.5 give a radius of 1 + (0.1 - 1) * 0.5 =
				// 0.55.
				caps.radius = Mathf.Lerp(standRadius, startRadius * 0.1f, elapsed);
				caps.height = Mathf.Lerp(standHeight, startHeight * 0.1f, elapsed);
			}
		}
		else
		{
			if (ragState != 0)
			{
				ragState = 0;
				standRadius = caps.radius;
				standHeight = caps.height;
				ragTime = Time.time;
			}
			elapsed = Time.time - ragTime;
			if (elapsed >= 1f)
			{
				caps.radius = startRadius;
				caps.height = startHeight;
			}
			else
			{
				caps.radius = Mathf.Lerp(standRadius, startRadius, elapsed);
				caps.height = Mathf.Lerp(standHeight, startHeight, elapsed);
			}
		}
	}

	public virtual void HitByBullet()
	{
		target.HitByBullet();
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		// A missing target simply drops the collision.
		if (target)
		{
			target.ProcessCollisionData(collisionInfo);
		}
	}
}
