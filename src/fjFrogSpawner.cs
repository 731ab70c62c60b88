/*
 * Spawns frogs from a random prefab at this transform on a repeating random timer, registering
 * each with the fjNPCManager instance, which decides whether spawning goes ahead. Start draws a
 * delay and, if startOnAwake, waits that long before launching an endless loop that spawns, draws
 * a new delay and waits again. Half a second after spawning, each frog is given a start placement
 * and reset.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class fjFrogSpawner : MonoBehaviour
{
	public GameObject[] spawn;

	public bool startOnAwake;

	public float minSpawnTime;

	public float maxSpawnTime;

	protected float nextSpawnTime;

	public int maxSpawned;

	public fjFrogPlacement[] placements;

	protected ArrayList spawned;

	public fjFrogSpawner()
	{
		startOnAwake = true;
		minSpawnTime = 3f;
		maxSpawnTime = 10f;
		maxSpawned = 5;
	}

	public virtual IEnumerator Start()
	{
		SetNextDelay();
		if (startOnAwake)
		{
			yield return new WaitForSeconds(nextSpawnTime);
			StartCoroutine_Auto(StartSpawning());
		}
	}

	/// <summary>
	/// Float Range, so by default the delay can be any value from 3 to 10 seconds.
	/// </summary>
	public virtual void SetNextDelay()
	{
		nextSpawnTime = UnityEngine.Random.Range(minSpawnTime, maxSpawnTime);
	}

	public virtual IEnumerator StartSpawning()
	{
		while (true)
		{
			StartCoroutine_Auto(SpawnNext());
			SetNextDelay();
			yield return new WaitForSeconds(nextSpawnTime);
		}
	}

	/// <summary>
	/// Same as SpawnNext but uses placements[id], so id must be below placements.Length whenever
	/// any placements are set.
	/// </summary>
	public virtual IEnumerator SpawnFrog(int id)
	{
		if (fjNPCManager.GetInstance().OKToSpawn())
		{
			// The integer Range excludes its upper bound, so index runs from 0 to spawn.Length -
			// 1.
			int index = UnityEngine.Random.Range(0, spawn.Length);
			GameObject prefab = spawn[index];
			GameObject frog = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			fjNPCManager.GetInstance().AddNPC(frog);
			yield return new WaitForSeconds(0.5f);
			if (placements.Length > 0)
			{
				fjFrogData frogData = frog.GetComponent<fjFrogData>();
				frogData.startPlacement = placements[id];
				frogData.ResetFrog();
			}
		}
	}

	public virtual IEnumerator SpawnNext()
	{
		if (fjNPCManager.GetInstance().OKToSpawn())
		{
			int index = UnityEngine.Random.Range(0, spawn.Length);
			GameObject prefab = spawn[index];
			GameObject frog = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			fjNPCManager.GetInstance().AddNPC(frog);
			yield return new WaitForSeconds(0.5f);
			if (placements.Length > 0)
			{
				fjFrogData frogData = frog.GetComponent<fjFrogData>();
				frogData.startPlacement = placements[0];
				frogData.ResetFrog();
			}
		}
	}

	/// <summary>
	/// Example: maxSpawned 5 and five entries, two of them null; pruning leaves three, so it
	/// returns true.
	/// </summary>
	public virtual bool OKToSpawn()
	{
		if (spawned == null)
		{
			spawned = new ArrayList();
		}
		// Null entries are pruned only once the cap is reached. entryIndex advances only past kept
		// entries, so a removal does not skip the next one.
		if (spawned.Count >= maxSpawned)
		{
			int entryIndex = 0;
			int count = spawned.Count;
			for (int i = 0; i < count; i++)
			{
				if (RuntimeServices.EqualityOperator(spawned[entryIndex], null))
				{
					spawned.RemoveAt(entryIndex);
				}
				else
				{
					entryIndex++;
				}
			}
		}
		return spawned.Count < maxSpawned;
	}
}
