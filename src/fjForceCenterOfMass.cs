/*
 * Sets the given rigidbody's centre of mass to this object's local position at start.
 */
using System;

[Serializable]
public class fjForceCenterOfMass : UnityEngine.MonoBehaviour
{
	public UnityEngine.Rigidbody rb;

	public virtual void Start()
	{
		if (rb)
		{
			rb.centerOfMass = transform.localPosition;
		}
	}

	public virtual void Main()
	{
	}
}
