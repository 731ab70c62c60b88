/*
 * Sets the Animator's "ready" flag after a delay unless Reset runs first. Both methods fetch the
 * Animator from the same object when none is assigned.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class fjActivateAnimatedCamera : MonoBehaviour {

	public Animator animator;
	public float delay;
	protected bool isWaiting;
	
	public virtual IEnumerator GetReady () {
		if (!animator) animator = gameObject.GetComponent<Animator>();
		isWaiting = true;
		yield return new WaitForSeconds(delay);
		// Reset clears isWaiting, so a reset during the delay cancels the flag.
		if (isWaiting) animator.SetBool("ready",true);
		isWaiting = false;
	} // GetReady

	public virtual void Reset () {
		if (!animator) animator = gameObject.GetComponent<Animator>();
		isWaiting = false;
		animator.SetBool("ready",false);
	} // Reset

	public virtual void Main () {
	} // Main program
} // fjActivateAnimatedCamera class
