/*
 * A scene-wide singleton that tracks spawned NPC frogs, caps how many may exist and keeps the list
 * of target markers NPCs look up. GetInstance finds or creates the hosting object and component on
 * first use. AddNPC and RemoveNPC maintain NPCFrogs; OKToSpawn prunes destroyed entries once the
 * cap is reached and then compares against maxNPC, and DisableNPCs sets the flag that makes it
 * refuse. FindTarget fills NPCTargets through UpdateTargets on first use and falls back to the
 * first entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
						[Serializable]
						public class fjNPCManager:MonoBehaviour {
							[NonSerialized]
							public static fjNPCManager instance;

							public int maxNPC;
							public List<fjFrogData> NPCFrogs;
							[NonSerialized]
							public List<fjNPCTarget> NPCTargets;
							protected bool spawningDisabled;
							public fjNPCManager () {
								// Default cap, replaced through SetMaxSpawn.
								this.maxNPC = 4;
							}
							public static fjNPCManager GetInstance() {
								if(!instance) {
									// A scene object with this exact name is reused before a new
									// one is made, and an existing component on it is reused
									// before one is added.
									GameObject g = GameObject.Find("_fjNPCManagerGameObject");

									if(g == null)
										g = new GameObject("_fjNPCManagerGameObject");

									instance = g.GetComponent(typeof(fjNPCManager)) as fjNPCManager;
									if(!instance)
										instance = g.AddComponent(typeof(fjNPCManager)) as fjNPCManager;
								}
								return instance;
							}
							public virtual void AddNPC(GameObject frog) {
								fjFrogData d = frog.GetComponent<fjFrogData>();
								// A frog without fjFrogData is only logged and never counted
								// toward the cap.
								if(!d)
									Debug.Log("Warning the there os no frogdata on spawned NPC");
								else
									NPCFrogs.Add(d);
							}

							/// <summary>
							/// Removes every entry equal to frogData; the index only advances
							/// when nothing was removed, so the shifted next element is not
							/// skipped.
							/// </summary>
							public virtual void RemoveNPC(fjFrogData frogData) {
								int index = 0;

								if(NPCFrogs==null)
									NPCFrogs = new List<fjFrogData>();
								// Example: removing A from [A,B,A] takes three passes, which
								// remove index 0, step past B, then remove index 1, leaving [B].
								int count = NPCFrogs.Count;
								if(count<=0)
									return;
								for(int i = 0; i != count; ++i) {
									if(NPCFrogs[index] == frogData)
										NPCFrogs.RemoveAt(index);
									else
										index++;
								}
							}

							public virtual void SetMaxSpawn(int amax) {
								this.maxNPC = amax;
							}

							/// <summary>
							/// false kills every NPC frog found in the scene and blocks spawning;
							/// true only lifts the block and revives nothing.
							/// </summary>
							public virtual void DisableNPCs(bool enable) {
								if(!enable) {
									fjFrogData[] frogs = GameObject.FindObjectsOfType<fjFrogData>();
									for(int i=0, c=frogs.Length; i != c; ++i) {
										if(frogs[i].isNPC)
											frogs[i].ForceKill();
									}
								}
								spawningDisabled = !enable;
							}

							public virtual bool OKToSpawn() {
								bool allowed;
								if(spawningDisabled)
									allowed = false;
								else {
									if(NPCFrogs==null)
										NPCFrogs = new List<fjFrogData>();
									// Destroyed frogs compare equal to null in Unity, so pruning
									// them frees slots; with maxNPC 4 and one of four entries
									// destroyed, Count drops to 3 and spawning is allowed.
									if(NPCFrogs.Count >= maxNPC) {

										int index = 0;
										int count = NPCFrogs.Count;
										for(int c = 0; c!=count; ++c) {
											if(NPCFrogs[index] == null)
												NPCFrogs.RemoveAt(index);
											else
												index++;
										}
									}

									allowed = NPCFrogs.Count < maxNPC;
								}
								return allowed;
							}
							public virtual void UpdateTargets() {
								// Rebuilds the list from scratch each call; with no marker in the
								// scene a placeholder with the default id is created, so the list
								// is never empty and index 0 below exists.
								fjNPCTarget[] targets = ( GameObject.FindObjectsOfType(typeof(fjNPCTarget)) as fjNPCTarget[] );

								NPCTargets = new List<fjNPCTarget>();
								for(int i=0, j=targets.Length; i != j; ++i) {
									NPCTargets.Add(targets[i]);
								}
								if(NPCTargets.Count < 1) {
									GameObject placer = new GameObject("NPCTarget placer");
									fjNPCTarget target = placer.AddComponent<fjNPCTarget>();
									NPCTargets.Add(target);
								}
							}
							public virtual fjNPCTarget FindTarget(string name) {
								// The list is built only while null, so markers added later stay
								// unseen until UpdateTargets runs again; a name with no exact
								// match gets the first target.
								if(NPCTargets==null)
									UpdateTargets();

								foreach(fjNPCTarget t in NPCTargets) {
									if(t.targetId == name)
										return t;
								}
								return NPCTargets[0];
							}
						}
