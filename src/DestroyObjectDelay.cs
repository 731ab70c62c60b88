/*
 * Coroutine that waits t seconds, then destroys its GameObject one second later.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class DestroyObjectDelay : MonoBehaviour
{
	public virtual System.Collections.IEnumerator DestroyMe (float t)
	{
		yield return new WaitForSeconds(t);
		Destroy(gameObject, 1f);
	}
}
