/*
 * Spawns a fjTongueTrail from trailObject at Start and, each LateUpdate, feeds it this object's
 * position and right vector unless paused or ended. End is a coroutine that marks the trail ended,
 * runs the trail's Finish coroutine, and destroys the trail object a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjAutoTrail : MonoBehaviour
{
	public GameObject trailObject;
	protected fjTongueTrail laserTrail;
	public float trailWidth = 5f;
	public bool pausedTrail;
	protected bool trailEnded;
	protected Vector3 lastPos;
	/// <summary>
	/// trailObject must carry fjTongueTrail; the spawned trail is a separate object and is not
	/// parented to this one.
	/// </summary>
	public virtual void  Start()
	{
		GameObject trail = (GameObject) UnityEngine.Object.Instantiate(trailObject, new Vector3(0, 0, 0), Quaternion.identity);
		laserTrail = (fjTongueTrail) trail.GetComponent(typeof(fjTongueTrail));
		laserTrail.init(transform.position, transform.right);
	}
	public virtual void  restart()
	{
		laserTrail.taperEnd();
		laserTrail.reset();
	}
	public virtual void  reset()
	{
		// reset checks laserTrail first, so it is harmless before Start, unlike restart.
		if (laserTrail)
		{
			laserTrail.reset();
			laserTrail.hide();
		}
	}
	public virtual void  LateUpdate()
	{
		if (trailEnded)
		{
			return ;
		}
		if (!pausedTrail)
		{
			laserTrail.lazerWidth = trailWidth;
			laserTrail.updateVerts(transform.position, transform.right);
		}
	}
	public virtual IEnumerator End()
	{
		// Repeated End calls return at once, so the trail is finished and destroyed just once.
		if (trailEnded)
		{
			yield break;
		}
		trailEnded = true;
		StartCoroutine_Auto(laserTrail.Finish());
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(laserTrail.gameObject);
	}
	public virtual void  Main()
	{
	}
}
