/*
 * Destroys its own game object timeToDestroy seconds (five by default) after Start.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AutoDestruction : MonoBehaviour {

	public float timeToDestroy=5.0f;
    public void Start () {
		Destroy(gameObject, timeToDestroy);
    }
}
