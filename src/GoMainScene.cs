/*
 * Waits three seconds after Start in a coroutine, then loads the level named "navigation" with
 * Application.LoadLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class GoMainScene : MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine(GoSwindon());
	}

	public virtual IEnumerator GoSwindon()
	{
		yield return new WaitForSeconds(3);
		Application.LoadLevel("navigation");
	}

	public virtual void Main()
	{
	}
}
