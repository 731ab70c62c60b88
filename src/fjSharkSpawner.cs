/*
 * Spawns sharks around player frogs that are in the water. Every checkInterval seconds, each
 * living frog that is submerged or below the spawn water level starts a PlaceShark search. The
 * search casts rays down from points on a ring around the frog to find ground well below it, then
 * spawns a shark there facing the frog. SpawnShark enforces per-frog and total caps and keeps each
 * shark's id equal to its list index, which DeleteShark relies on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable] public class fjSharkSpawner : MonoBehaviour {

	public float checkInterval = 5;
	public int maxSharks = 20;
	public int maxSharksPerFrog = 5;
	public float sharkSpawnDistance = 300;
	public float sharkVoidDistance = 350;
	public float spawnWaterLevel;

	public GameObject sharkPrefab;
	protected bool isSpawning;
	protected List<fjSharkController> sharks;

	public virtual void Start () {
		GameObject worldWater = GameObject.FindWithTag("WaterSurface");
		// Needs an object tagged WaterSurface. The spawn level is one unit above it.
		spawnWaterLevel = worldWater.transform.position.y+1;
		isSpawning = true;
		StartCoroutine(CheckForSpawn());
    } // Start

	public virtual void OnDisable () {
		isSpawning = false;
    } // OnDisable

	public virtual IEnumerator CheckForSpawn () {
		// OnDisable clears isSpawning, ending this loop at its next check.
		while (isSpawning) {
			List<fjFrogData> frogs = fjScan.GetPlayerFrogs();
			for (int i=0; i<frogs.Count; i++) {
				fjFrogData frog = frogs[i];
				if (!frog.GetIsDoneFor() && !frog.HasBeenKilled()) {
					if (frog.IsSubmerged() || frog.GetLocation().y < spawnWaterLevel) {
					// A new search starts for each qualifying frog on every pass. The caps in
					// SpawnShark stop the list growing past the per-frog and total limits.
					StartCoroutine(PlaceShark(frog));
					} // if submerged or under water
				} // Is alive
			} // For
			yield return new WaitForSeconds(checkInterval);
		} // While
    } // CheckForSpawn

	public virtual void DeleteShark(int id) {
		// An id beyond the list removes nothing, but the ids are still renumbered.
		if (sharks.Count > id) { // Don't go too far
			fjSharkController shark = sharks[id];
			if (shark) {
				sharks.RemoveAt(id);
				Destroy(shark.gameObject);
			} // We found the shark and killed
		} // Ok to start looking

		// RemoveAt shifts later sharks down, so ids are rewritten to match. Deleting id 1 of three
		// turns old id 2 into 1.
		for (int i=0; i<sharks.Count; i++) {
			sharks[i].id = i;
		} // rebuilding ids
    } // DeleteShark

	public virtual void SpawnShark (Vector3 pos, Quaternion rot, fjFrogData frog) {
		int sharksAlive = 0;

		if (sharks == null) sharks = new List<fjSharkController>();
		// Counts the sharks already assigned to this frog.
		for (int i=0; i<sharks.Count; i++) if (sharks[i].spawnTarget == frog) sharksAlive++;
		if (sharksAlive >= maxSharksPerFrog) return;

		if (sharks.Count >= maxSharks) return;
		
		Debug.Log("Spawn Shark");
		GameObject newShark = (GameObject)Instantiate(sharkPrefab, pos,rot);
		// Gives a uniform scale between 0.8 and 1.2.
		float sharkScale = .8f + Random.Range(0,.4f);
		newShark.transform.localScale = new Vector3(sharkScale,sharkScale,sharkScale);
		fjSharkController controller = newShark.GetComponent<fjSharkController>();
		controller.spawnTarget = frog;
		controller.sharkSpawner = gameObject.GetComponent<fjSharkSpawner>();
		sharks.Add(controller);
		for (int i=0; i<sharks.Count; i++) {
			sharks[i].id = i;
		} // rebuilding ids
    } // spawnShark

	public virtual IEnumerator PlaceShark (fjFrogData frog) { // from normal position
		// Starts at a random bearing and steps 10 degrees per frame. After 36 tries, a full
		// circle, it gives up without spawning.
		float startRot = Random.Range(0,360f);
		bool foundDropPoint = false;
		int attempts = 0;
		// The frog's location is taken once, so later frames search around that same point.
		Vector3 killLoc = frog.GetLocation();
		while (!foundDropPoint) {
			Vector3 fwd = new Vector3(1,0,0);
			var quart = Quaternion.AngleAxis(startRot, new Vector3(0,1,0));
			// With the default distance, the ray starts 300 units away horizontally along the
			// bearing and is cast straight down.
			Vector3 dropLoc = killLoc + quart*fwd*sharkSpawnDistance;
			RaycastHit hit;
			Ray ray = new Ray(dropLoc, new Vector3(0,-1,0));
			if (Physics.Raycast(ray, out hit)) {
				Debug.Log("hit " + hit.collider.gameObject.name);
				// Only ground more than three units below the frog is accepted.
				if (hit.point.y < killLoc.y - 3) {
					var dir = -(quart*fwd);
					Vector3 spawnLoc = hit.point + new Vector3(0,1,0);
					Vector3 diff = -spawnLoc+killLoc;
					// Places the shark one unit above the hit point, moved three units toward the
					// frog and facing it.
					SpawnShark(spawnLoc + diff.normalized*3,Quaternion.LookRotation(diff.normalized,new Vector3(0,1,0)), frog);
					foundDropPoint = true;
				} // if well below the frog
			} // if hit something
			attempts++;
			startRot += 10;
			if (attempts >= 36) foundDropPoint = true;
			yield return null;
		} // While
	} // PlaceShark

    public virtual void Main () {
    } // Main program
} // fjSharkSpawn class
