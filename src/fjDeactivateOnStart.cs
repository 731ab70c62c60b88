/*
 * Turns its own GameObject off when Start first runs.
 */
using UnityEngine;

[System.Serializable]
public class fjDeactivateOnStart : MonoBehaviour
{

	public virtual void Start()
	{
		gameObject.SetActive(false);
	}
}
