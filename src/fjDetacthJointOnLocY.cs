/*
 * Keeps the object weightless under a temporary parent until it sinks below minY. It then sets the
 * joint's break limits to zero, restores the original parent and turns gravity back on for every
 * child rigidbody, doing this only once.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjDetacthJointOnLocY : MonoBehaviour
{
	public Joint j;
	public float minY;
	protected Transform origionalParent;
	public Transform tempParent;
	protected bool released;

	public virtual void Start()
	{
		origionalParent = this.transform.parent;
		this.transform.parent = tempParent;
		
		Rigidbody[] rigidbodyObjects = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in rigidbodyObjects)
		{
			body.useGravity = false;
		}
	}

	public virtual void Update()
	{
		if (released)
			return;
		
		if (transform.position.y < minY)
		{
			j.breakForce = 0;
			j.breakTorque = 0;
			transform.parent = origionalParent;
			
			Rigidbody[] rigidbodyObjects = gameObject.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody body in rigidbodyObjects)
			{
				body.useGravity = true;
			}
			
			released = true;
		}
	}
}
