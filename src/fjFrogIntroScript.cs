/*
 * Start suspends every fjFrogData in the scene. WaitForActiveFrog runs once at a time because of
 * the inIntro guard. It polls each frame until at least one fjFrogData exists, then deactivates
 * this object and its children. OnDisable clears the guard so the wait can run again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fjFrogIntroScript : MonoBehaviour
{
	public bool byPass;

	public bool inIntro;

	public virtual void Start()
	{
		fjFrogData[] frogs = (fjFrogData[])UnityEngine.Object.FindObjectsOfType(typeof(fjFrogData));
		foreach (fjFrogData frogData in frogs)
		{
			frogData.SuspendCharacter();
		}
	}

	public virtual IEnumerator IntroComplete()
	{
		yield return StartCoroutine(WaitForActiveFrog());
	}

	public virtual IEnumerator WaitForActiveFrog()
	{
		if (inIntro)
		{
			yield break;
		}
		inIntro = true;
		// Any frog found in this frame ends the loop after the yield.
		while (inIntro)
		{
			fjFrogData[] frogs = (fjFrogData[])UnityEngine.Object.FindObjectsOfType(typeof(fjFrogData));
			foreach (fjFrogData frog in frogs)
			{
				inIntro = false;
			}
			yield return null;
		}
		gameObject.SetActiveRecursively(false);
	}

	public void OnDisable()
	{
		inIntro = false;
	}

	public void SeeCamera()
	{
	}
}
