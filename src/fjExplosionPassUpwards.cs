/*
 * Relays a HitExplosion message from a child collider to the object that holds its attached
 * rigidbody.
 */
using System;

[Serializable]
public class fjExplosionPassUpwards : UnityEngine.MonoBehaviour
{
	public virtual void HitExplosion()
	{
		UnityEngine.Collider c = gameObject.GetComponent<UnityEngine.Collider>();
		if (c && c.attachedRigidbody != null)
		{
			c.attachedRigidbody.gameObject.SendMessage("HitExplosion");
		}
	}

	public virtual void Main()
	{
	}
}
