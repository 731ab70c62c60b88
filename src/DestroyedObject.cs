/*
 * Removes a physics object once it settles. After delayTime it checks the rigidbody every 5
 * seconds. After three sleeping checks in a row it turns off collisions on all child rigidbodies
 * so the pieces sink, then destroys the object one second after it drops below minY. The isActive
 * and isFalling flags gate the two loops, and clearing them on disable or quit ends each loop at
 * its next pass.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class DestroyedObject : MonoBehaviour
{
	protected bool isActive;

	protected bool isFalling;

	public float delayTime;

	public float minY;

	public DestroyedObject()
	{
		isActive = true;
		minY = -100f;
	}

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(delayTime);
		if (rigidbody)
		{
			StartCoroutine_Auto(checkDeletion());
		}
	}

	public virtual void OnApplicationQuit()
	{
		isActive = false;
		isFalling = false;
	}

	public virtual void OnDisable()
	{
		isActive = false;
		isFalling = false;
	}

	public virtual IEnumerator checkDeletion()
	{
		if (!isActive)
		{
			yield break;
		}
		int sleepCount = 0;
		while (isActive)
		{
			if (rigidbody.IsSleeping())
			{
				sleepCount++;
			}
			else
			{
				sleepCount = 0;
			}
			// With checks 5 seconds apart, the object must be seen asleep at three checks in a
			// row, so at least 10 seconds; clearing isActive ends this loop after its wait.
			if (sleepCount >= 3)
			{
				isActive = false;
				StartCoroutine_Auto(fallOut());
			}
			if (!(transform.position.y >= -50f))
			{
				isFalling = false;
				Destroy(gameObject, 1f);
			}
			yield return new WaitForSeconds(5f);
		}
	}

	public virtual IEnumerator fallOut()
	{
		if (isFalling)
		{
			yield break;
		}
		isFalling = true;
		Component[] bodies = gameObject.GetComponentsInChildren(typeof(Rigidbody));
		foreach (Rigidbody body in bodies)
		{
			body.drag = 5f;
			body.angularDrag = 1f;
			body.detectCollisions = false;
		}
		while (isFalling)
		{
			if (!(transform.position.y >= minY))
			{
				isFalling = false;
				Destroy(gameObject, 1f);
			}
			yield return null;
		}
	}
}
