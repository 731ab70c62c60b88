/*
 * Steers an object along waypoints that another component on the same GameObject supplies by
 * message. FindPath sends FindJSPath a two-element array of start and end; the answer comes back
 * through GetJSPath, which replaces Path and restarts at its first waypoint. GetMovement asks
 * GetNextPosition for the current waypoint, which advances once within minDist and stops at the
 * last one, and returns a flat direction of clamped length. SetActions must run before UpdatePath
 * or GetSpeed, since both read NPCActions.
 */
using System;
using UnityEngine;
						[Serializable]
						public class fjPathFindingProxy:MonoBehaviour {
							protected Vector3[] Path;
							protected int Index;
							public float minDist;

							protected fjNPCActions NPCActions;

							public fjPathFindingProxy () {
								Path = new Vector3[0];
								this.minDist = 2;
							}
							public virtual Vector3 GetMovement() {
								Vector3 nextPos = this.GetNextPosition(transform.position);
								Vector3 move = -transform.position + nextPos;
								move = Vector3.Scale(move, new Vector3(1,0,1));
								float speed = move.magnitude;
								// Length is clamped to 0.1 to 1 after height is zeroed: a waypoint
								// 3 units away gives 1, one 0.05 away gives 0.1, and a zero vector
								// stays zero after normalizing.
								speed = speed >= 0.1f ? (speed <= 1 ? speed : 1) : 0.1f;
								return move.normalized * speed;
							}

							public virtual void SetActions(fjNPCActions actions) {
								this.NPCActions = actions;
								this.NPCActions.UpdateTarget();
							}

							public virtual void UpdatePath() {
								this.FindPath(NPCActions.GetTargetPosition());
							}
							public virtual void SetNewTarget(Vector3 dest) {
								this.FindPath(dest);
							}

							public virtual void FindPath(Vector3 dest) {
								Debug.Log("find path "+dest);
								Vector3 start = transform.position;
								CallJSPath(start, dest);
							}

							public virtual bool CheckValidPath() {
								return Path.Length >= 1;
							}
							public virtual float GetSpeed() {
								return this.NPCActions.speed;
							}
							public virtual Vector3 GetNextPosition(Vector3 pos) {
								Vector3 nextPos;

								if(Index < Path.Length) {
									if(Vector3.Distance(pos, Path[Index]) <= minDist) {
										Index++;
										if(Index >= Path.Length)
											Index = Path.Length - 1;
									}
									nextPos = Path[Index];
								} else {
									nextPos = pos;
								}
								return nextPos;
							}

							public virtual void GetJSPath(Vector3[] path) {
								if(Path.Length > 0)
									this.Path = new Vector3[0];
								Index = 0;
								Path = path;
							}

							public virtual void CallJSPath(Vector3 start, Vector3 end) {
								var data = new Vector3[2];
								data[0] = start;
								data[1] = end;
								gameObject.SendMessage("FindJSPath",data);//Vector3[]
							}
						}
