/*
 * Result of a nearest-frog search; fjScan stores squared distance here.
 */
using UnityEngine;

[System.Serializable]
public class TrackPlayer
{
	public bool inRange;
	public float distance;
	public Transform target;
	public float angle;
}
