/*
 * Marker whose targetId is the exact string that FindTarget compares names against.
 */
using System;
using UnityEngine;
						[Serializable]
						public class fjNPCTarget:MonoBehaviour {
							public string targetId;
							public fjNPCTarget () {
								this.targetId = "gallery";
							}
						}
