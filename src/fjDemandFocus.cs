/*
 * Has every fjAvatarFocusTarget run StartOverride toward this object, at the end of the first
 * frame or when StartFocus is called.
 */
using System.Collections;
using UnityEngine;

public class fjDemandFocus : MonoBehaviour
{
	public bool focusOnStart = false;
	
	virtual public IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		
		if(focusOnStart) StartFocus();
	}
	
	virtual public void StartFocus()
	{
		fjAvatarFocusTarget[] focusTargets = FindObjectsOfType(typeof(fjAvatarFocusTarget)) as fjAvatarFocusTarget[];
		
		foreach(fjAvatarFocusTarget t in focusTargets)
		{
			// These coroutines belong to this component, so they stop if its object is deactivated
			// or destroyed.
			StartCoroutine(t.StartOverride(transform, 5));
		}
	}
	
	virtual public void EndFocus()
	{
	}
	
}
