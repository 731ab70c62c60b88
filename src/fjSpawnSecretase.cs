/*
 * After the first frame, starts a loop that spawns objectToSpawn every spawnInterval seconds,
 * taking spawn locations in round-robin order. A tick is skipped when fjSecretaseFlight.CanSpawn
 * returns false, and the location index only advances when something spawns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjSpawnSecretase : MonoBehaviour
{
	public Transform[] spawnLocations;
	public GameObject objectToSpawn;
	protected int currentSpawn;
	public float spawnInterval = 3;
	protected bool isSpawning;

	public virtual IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		StartCoroutine_Auto(StartSpawning());
	}

	public virtual IEnumerator StartSpawning()
	{
		// The flag stops a second call from starting a parallel loop; OnDisable clears it, ending
		// the loop at its next check.
		if (isSpawning)
			yield break;
		isSpawning = true;
		while (isSpawning)
		{
			SpawnItem();
			yield return new WaitForSeconds(spawnInterval);
		}
	}
	
	public virtual void SpawnItem()
	{
		if (!fjSecretaseFlight.CanSpawn())
			return;
		Transform t = spawnLocations[currentSpawn];
		currentSpawn++;
		if (currentSpawn >= spawnLocations.Length)
			currentSpawn = 0;
		GameObject o = (GameObject)UnityEngine.Object.Instantiate(objectToSpawn, t.position, t.rotation);
	}

	public virtual void OnDisable()
	{
		isSpawning = false;
	}
}
