/*
 * Holds a target id, defaulting to the same "gallery" value fjNPCTarget uses, and a walk speed of
 * 1.
 */
using System;
using UnityEngine;
						[Serializable]
						public class fjNPCTargetingProfile:MonoBehaviour {
							public string targetId;
							public float walkSpeed;
							public fjNPCTargetingProfile () {
								this.targetId = "gallery";
								this.walkSpeed = 1;
							}
						}
