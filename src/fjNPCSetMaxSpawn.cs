/*
 * On Start, pushes maxToSpawn (default 40) into the NPC manager, creating the manager if none
 * exists yet.
 */
using System;
using UnityEngine;
						[Serializable]
						public class fjNPCSetMaxSpawn:MonoBehaviour {
							public int maxToSpawn;

							public fjNPCSetMaxSpawn () {
								this.maxToSpawn = 40;
							}
							public virtual void Start() {
								fjNPCManager.GetInstance().SetMaxSpawn(maxToSpawn);
							}

							public virtual void Update() {}
						}
