/*
 * Empty component with a Start hook and no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class fjNPCLocationTargets : MonoBehaviour {

	public virtual void Start () {
	}
}
