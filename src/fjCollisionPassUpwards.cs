/*
 * Forwards collisions on this object to a fjMatressBouncer, by default the one on the parent, so a
 * child collider can drive the parent's bounce.
 */
using System;

[Serializable]
public class fjCollisionPassUpwards : UnityEngine.MonoBehaviour
{
	public fjMatressBouncer target;

	public virtual void Start()
	{
		if (target == null)
		{
			target = transform.parent.gameObject.GetComponent(typeof(fjMatressBouncer)) as fjMatressBouncer;
		}
	}

	public virtual void OnCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		if (target == null)
		{
			return;
		}
		target.ProcessCollision(collisionInfo);
	}

	public virtual void Main()
	{
	}
}
