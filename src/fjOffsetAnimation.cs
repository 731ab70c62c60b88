/*
 * Sets the Animator speed to a random value between 0.6 and 1.4 at start, so copies play out of
 * step.
 */
using System;
using UnityEngine;

[Serializable]
public class fjOffsetAnimation : MonoBehaviour
{
	protected Animator avatar;

	public virtual void Start()
	{
		avatar = GetComponent(typeof(Animator)) as Animator;
		avatar.speed = 1 + UnityEngine.Random.Range(-0.4f, 0.4f);
	}

	public virtual void Main()
	{
	}
}
