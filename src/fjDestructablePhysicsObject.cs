/*
 * Breaks an object apart once enough impact has built up, after a timer, or when an explosion or
 * bullet hits it while useExplosion is set. Collision speeds add up in endured. ExplodeObject runs
 * once, guarded by isDestroyed: it spawns the particle prefab, can push nearby bodies through
 * fjPhysicsToolBox, broadcasts Explode to children, plays the clip at the spot and destroys the
 * object. Start first resolves the explosion point, the particle and audio flags, and the timer.
 */
using System;
using UnityEngine;

[Serializable]
public class fjDestructablePhysicsObject : MonoBehaviour
{
	public float forceEndurance = 100;

	public GameObject myParticleDisplay;

	protected bool hasParticle = false;

	public bool useExplosion;

	public float explosionRadius = 10;

	public float explosionForce = 100;

	public float explosionDuration = 1;

	public float explosionUpwardFactor = 0f;

	public float explosionMinRadius = 5f;

	protected float endured;

	protected bool isDestroyed = false;

	public bool useMeshExplosion = true;

	public float limitedByTime = 0f;

	protected bool timeLimited = false;

	protected bool hasAudio = false;

	protected AudioSource myAudioSource;

	public Transform explosionPos;

	public virtual void Start()
	{
		if (explosionPos == null)
		{
			Transform[] tChildren = GetComponentsInChildren<Transform>();
			// If several children share the name, the last one found wins; if none has it, this
			// transform is used.
			foreach (Transform tChild in tChildren)
			{
				if (tChild.name == "ExplosionPosition")
				{
					explosionPos = tChild;
				}
			}
			if (explosionPos == null)
			{
				explosionPos = transform;
			}
		}
		if (myParticleDisplay)
		{
			hasParticle = true;
		}
		myAudioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		if (myAudioSource)
		{
			hasAudio = true;
		}
		if (limitedByTime > 0)
		{
			timeLimited = true;
			Invoke("DestroyMeshObject", limitedByTime);
		}
	}

	public virtual void DestroyMeshObject()
	{
		ExplodeObject();
	}

	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		if (isDestroyed)
		{
			return;
		}
		float colMagnitude = collisionInfo.relativeVelocity.magnitude;
		JoltMe(colMagnitude);
	}

	public virtual void JoltMe(float colMag)
	{
		if (isDestroyed)
		{
			return;
		}
		// Example: with forceEndurance at 100, hits of 60 and then 50 give 110, so the second hit
		// explodes; a total of exactly 100 does not.
		endured += colMag;
		if (endured > forceEndurance)
		{
			ExplodeObject();
		}
	}

	public virtual void ExplodeObject()
	{
		if (isDestroyed)
		{
			return;
		}
		// Cancels the timed explosion set up in Start, if there is one.
		CancelInvoke("DestroyMeshObject");
		isDestroyed = true;
		if (hasParticle)
		{
			GameObject o = UnityEngine.Object.Instantiate(myParticleDisplay, transform.position, Quaternion.identity) as GameObject;
		}
		if (useExplosion)
		{
			useExplosion = false;
			doExplosion(explosionPos.position);
		}
		if (useMeshExplosion)
		{
			BroadcastMessage("Explode");
		}
		if (hasAudio && myAudioSource.clip)
		{
			// The sound plays from its own object at the break point, since the source on this
			// object is destroyed with it.
			AudioSource.PlayClipAtPoint(myAudioSource.clip, transform.position, myAudioSource.volume);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void HitExplosion()
	{
		// Only objects set to explode themselves break from explosion or bullet messages; others
		// ignore them.
		if (useExplosion)
		{
			ExplodeObject();
		}
	}

	public virtual void HitByBullet()
	{
		if (useExplosion)
		{
			ExplodeObject();
		}
	}

	public virtual void doExplosion(Vector3 pos)
	{
		float boxSize = explosionRadius + explosionMinRadius;
		fjPhysicsToolBox.GetInstance().PointExplosion(pos, explosionMinRadius, explosionRadius, explosionForce, explosionDuration, explosionUpwardFactor);
	}

	public virtual void Main()
	{
	}
}
