/*
 * Collects the positions of all Waypoint-tagged objects once in Awake and hands them out one at a
 * time, picked at random and removed so none is reused. Each drop casts a ray from the waypoint
 * toward the world origin against the terrain layer. It then moves the given transform to the hit
 * point with a random spin about its up axis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjScatterObjects : MonoBehaviour
{
	public LayerMask terrainLayer;
	protected GameObject[] wayPointObjects;
	protected List<Vector3> wayPointList;

	public virtual void Awake()
	{
		wayPointObjects = GameObject.FindGameObjectsWithTag("Waypoint");
		wayPointList = new List<Vector3>();
		float count = 0;
		for(int i = 0; i < wayPointObjects.Length; i++)
		{
			wayPointList.Add(wayPointObjects[i].transform.position);
			count += wayPointObjects[i].transform.position.magnitude;
		}
	
		// With no waypoints this is 0/0, so NaN is logged; the average is only printed.
		count = count/((float)wayPointObjects.Length);
		Debug.Log("waypoints " + wayPointObjects.Length + " av mag " + count);
	}
	
	public virtual bool DropObject(Transform trans, bool orientateToLandscape)
	{
		if (wayPointList.Count <= 0)
			return false;
		int r = UnityEngine.Random.Range(0, wayPointList.Count);
		
		Vector3 pointOnCircle = wayPointList[r];
		wayPointList.RemoveAt(r);
		
		// The negated, normalized position points from the waypoint straight at the origin.
		Vector3 castRay = pointOnCircle.normalized;
		return LockToSphericalFloor(pointOnCircle, trans, 10000, terrainLayer, -castRay, orientateToLandscape);//overrides target coords
	}
	
	public virtual bool LockToSphericalFloor(Vector3 pos, Transform t, float nearestDistance, int layerMask, Vector3 castRay, bool orientateToLandscape)
	{
		float feetFromFloor = 0;
		RaycastHit hitInfo = default(RaycastHit);
		Ray ray = new Ray(pos, castRay);
		if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask))
		{
			// A hit farther than nearestDistance fails the drop after logging the distance, and
			// the waypoint is still used up.
			if (hitInfo.distance <= nearestDistance)
			{
				t.position = hitInfo.point - hitInfo.normal * feetFromFloor;
				Vector3 forward2 = default(Vector3);
				if (!orientateToLandscape)
				{
					// Without landscape orientation, the object's up is the direction back out
					// from the origin rather than the surface normal.
					forward2 = Vector3.Cross(-castRay, new Vector3(0, 1, 0));
					t.rotation = Quaternion.LookRotation(forward2, -castRay);
					t.RotateAround(t.position, -castRay, UnityEngine.Random.Range(0f, 360f));
				}
				else
				{
					Vector3 forward = Vector3.Cross(hitInfo.normal, new Vector3(0, 1, 0));
					t.rotation = Quaternion.LookRotation(forward, hitInfo.normal);
					t.RotateAround(t.position, hitInfo.normal, UnityEngine.Random.Range(0f, 360f));
				}
				return true;
			}
			Debug.Log("distance " + hitInfo.distance);
			return false;
		} 
		return false;
	}	
}
