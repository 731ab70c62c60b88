/*
 * Makes a rigidbody float by sampling its collider volume as local-space points and pushing up at
 * each submerged one. Start finds the water height and moves the object to the origin, unrotated,
 * to grid its collider bounds. It then merges the closest points until at most voxelsLimit remain
 * and splits the total buoyant force evenly among them. Update toggles isFloating as the body
 * crosses the water line and damps its velocity on entry. While floating, FixedUpdate applies
 * buoyancy and drag at each wet point and records the forces for OnDrawGizmos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjBuoyancy : MonoBehaviour
{
	public float density = 500;
	public int slicesPerAxis = 2;
	public bool isConcave;
	public int voxelsLimit = 16;
	/// <summary>
	/// Used as the water height when no object tagged WaterSurface is found.
	/// </summary>
	protected float baseWaterLevel = -10000;
	float DAMPFER = 0.1f;
	float WATER_DENSITY = 1000;
	float voxelHalfHeight;
	Vector3 localArchimedesForce;
	List<Vector3> voxels;
	bool isMeshCollider;
	List<Vector3[]> forces;
	public Collider targetCollider;
	public bool isFloating;
	public float submergeOffset;
	public bool setCenterOfMass = true;
	public bool considerWaves = true;
	public bool usesProxy;

	public virtual void Start()
	{
		GameObject waterObj = GameObject.FindWithTag("WaterSurface");
		if (waterObj != null)
			baseWaterLevel = waterObj.transform.position.y - 0.3f;
		forces = new List<Vector3[]>();
		// The pose is saved and reset so the world bounds line up with the object's own axes while
		// the grid is built; it is restored right after slicing.
		Quaternion tempLocalRotation = transform.rotation;
		Vector3 tempLocalPosition = transform.position;
		transform.rotation = Quaternion.identity;
		transform.position = Vector3.zero;
		if (targetCollider == null)
			targetCollider = gameObject.GetComponent<Collider>();
		isMeshCollider = GetComponent<MeshCollider>() != null;
		if (targetCollider == null)
		{
			targetCollider = gameObject.AddComponent<MeshCollider>();
			Debug.Log("fjBuoyancy:: meshcollider created");
			isMeshCollider = GetComponent<MeshCollider>() != null;
		}
		Bounds bounds = targetCollider.bounds;
		// voxelHalfHeight is half of one slice along the smallest bounds axis: bounds 4×2×6 with 2
		// slices give 2 / (2·2) = 0.5.
		voxelHalfHeight = bounds.size.x >= bounds.size.y ? bounds.size.y : bounds.size.x;
		voxelHalfHeight = bounds.size.z >= voxelHalfHeight ? voxelHalfHeight : bounds.size.z;
		voxelHalfHeight /= (2 * slicesPerAxis);
		if (rigidbody == null)
			Debug.Log("No rigid body");
		if (setCenterOfMass)
			rigidbody.centerOfMass = new Vector3(0, -bounds.extents.y * 0, 0) + transform.InverseTransformPoint(bounds.center);
		voxels = SliceIntoVoxels(isMeshCollider && isConcave);
		transform.rotation = tempLocalRotation;
		transform.position = tempLocalPosition;
		// Volume comes from mass and the density field, not from the mesh. With density 500
		// against WATER_DENSITY 1000, full submersion lifts twice the body's weight.
		float volume = rigidbody.mass / density;
		// With the default 2 slices there are at most 8 points, below the default limit of 16, so
		// nothing is merged.
		WeldPoints(voxels, voxelsLimit);
		float totalArchimedesForceMagnitude = WATER_DENSITY * Mathf.Abs(Physics.gravity.y) * volume;
		// Each point gets an equal share, so all points fully wet together give the whole buoyant
		// force.
		localArchimedesForce = new Vector3(0, totalArchimedesForceMagnitude, 0) / voxels.Count;
		if (usesProxy)
			targetCollider.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Points sit at the centres of a slicesPerAxis-cubed grid over the bounds: min.x 0, size.x 4
	/// and 2 slices give x of 1 and 3. For concave mesh colliders only points that pass the inside
	/// test are kept, and the bounds centre is the fallback when none pass. The collider's convex
	/// flag is turned off for the test and then put back.
	/// </summary>
	List<Vector3> SliceIntoVoxels(bool concave)
	{
		List<Vector3> voxels = new List<Vector3>(slicesPerAxis * slicesPerAxis * slicesPerAxis);
		
		Bounds bounds = new Bounds();
		int i, j, k;
		float x, y, z;
		Vector3 point = new Vector3();

		if (concave)
		{
			MeshCollider meshCollider = GetComponent<MeshCollider>();
			bool convex = meshCollider.convex;
			meshCollider.convex = false;
			
			bounds = targetCollider.bounds;

			for(i = 0; i < slicesPerAxis; i++)
			{
				for(j = 0; j < slicesPerAxis; j++)
				{
					for(k = 0; k < slicesPerAxis; k++)
					{
						x = bounds.min.x + (bounds.size.x / slicesPerAxis) * (0.5f + i);
						y = bounds.min.y + (bounds.size.y / slicesPerAxis) * (0.5f + j);
						z = bounds.min.z + (bounds.size.z / slicesPerAxis) * (0.5f + k);

						point = transform.InverseTransformPoint(new Vector3(x, y, z));
						if (PointIsInsideMeshCollider(meshCollider, point))
							voxels.Add(point);
					}
				}
			}
			
			if (voxels.Count == 0) voxels.Add(bounds.center);
			
			meshCollider.convex = convex;
		}
		else
		{
			Collider _collider = targetCollider;
			if (!_collider)
				Debug.Log("No Collider found");

			bounds = _collider.bounds;

			for(i = 0; i < slicesPerAxis; i++)
			{
				for(j = 0; j < slicesPerAxis; j++)
				{
					for(k = 0; k < slicesPerAxis; k++)
					{
						x = bounds.min.x + (bounds.size.x / slicesPerAxis) * (0.5f + i);
						y = bounds.min.y + (bounds.size.y / slicesPerAxis) * (0.5f + j);
						z = bounds.min.z + (bounds.size.z / slicesPerAxis) * (0.5f + k);

						point = transform.InverseTransformPoint(new Vector3(x, y, z));

						voxels.Add(point);
					}
				}
			}
		}

		return voxels;
	}

	/// <summary>
	/// A point counts as inside only if rays aimed at it from 1000 units away along all six axis
	/// directions each hit the collider; one miss returns false.
	/// </summary>
	public static bool PointIsInsideMeshCollider(Collider c, Vector3 p)
	{
		Vector3[] testDirections = new Vector3[6];
		testDirections[0] = Vector3.up;
		testDirections[1] = Vector3.down;
		testDirections[2] = Vector3.left;
		testDirections[3] = Vector3.right;
		testDirections[4] = Vector3.forward;
		testDirections[5] = Vector3.back;
		
		foreach (Vector3 dir in testDirections)
		{
			RaycastHit hit = new RaycastHit();
			if (!c.Raycast(new Ray(p - dir * 1000, dir), out hit, 1000))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Checks every pair and leaves the indices of the closest pair in the static firstIndex and
	/// secondIndex, with firstIndex always the smaller.
	/// </summary>
	public static void FindClosestPoints(List<Vector3> list)
	{
		float closestDistance = float.MaxValue;
		float furthestDistance = float.MinValue;
		firstIndex = 0;
		secondIndex = 1;
		
		for(int i = 0; i < list.Count - 1; i++)
		{
			for(int j = i + 1; j < list.Count; j++)
			{
				float distance = Vector3.Distance(list[i], list[j]);
	
				if (distance < closestDistance)
				{
					closestDistance = distance;
					firstIndex = i;
					secondIndex = j;
				}
				if (distance > furthestDistance) furthestDistance = distance;
			}
		}
	}

	[NonSerialized]
	protected static int firstIndex;

	[NonSerialized]
	protected static int secondIndex;

	/// <summary>
	/// Each pass replaces the closest pair with its midpoint, so the list shrinks by one until it
	/// has at most targetCount points. Lists of two or fewer points, or targets below 2, are left
	/// alone.
	/// </summary>
	public static void WeldPoints(List<Vector3> list, int targetCount)
	{
		if (list.Count <= 2 || targetCount < 2) return;
		while (list.Count > targetCount)
		{
			FindClosestPoints(list);
			
			Vector3 newItem = (list[firstIndex] + list[secondIndex]) * 0.5f;
			
			// The larger index is removed first so the smaller index still points at the right
			// element.
			list.RemoveAt(secondIndex);
			list.RemoveAt(firstIndex);
			list.Add(newItem);
		}
	}

	float GetWaterLevel(float x, float z)
	{
		// With waves on, the level is the height of one Gerstner wave at this x, z and the current
		// time, added to the base level and offset.
		return considerWaves
			? GerstnerOffsets(new Vector2(x, z), 0.2f, 0.4f, 3.8f, 0.9f, new Vector2(0.4f, 0.35f)).y + baseWaterLevel + submergeOffset
			: baseWaterLevel + submergeOffset;
	}

	/// <summary>
	/// The phase is freq times the point's projection onto dir, plus speed times time. x and z move
	/// by steepness·amp along dir times the cosine, and y by amp times the sine. The Vector2
	/// arguments become Vector3 with z 0 for the dot product.
	/// </summary>
	public virtual Vector3 GerstnerOffsets(Vector2 xzVtx, float steepness, float amp, float freq, float speed, Vector2 dir) 
	{
		return new Vector3()
		{
			x = steepness * amp * dir.x * Mathf.Cos(freq * Vector3.Dot(dir, xzVtx) + speed * Time.time),
			z = steepness * amp * dir.y * Mathf.Cos(freq * Vector3.Dot(dir, xzVtx) + speed * Time.time),
			y = amp * Mathf.Sin(freq * Vector3.Dot(dir, xzVtx) + speed * Time.time)
		};
	}
	
	/// <summary>
	/// The floating state depends only on the body's origin against the flat level (base plus
	/// offset), ignoring waves.
	/// </summary>
	public virtual void Update()
	{
		if (!isFloating)
		{
			if (rigidbody.position.y < baseWaterLevel + submergeOffset)
			{
				RemoveForce();
				isFloating = true;
			}
		}
		else if (rigidbody.position.y > baseWaterLevel + submergeOffset)
		{
			isFloating = false;
		}
	}

	public virtual void RemoveForce()
	{
		if (rigidbody.isKinematic)
			return;
		Vector3 velocity = rigidbody.velocity;
		// On entering the water, horizontal speed drops to 30%, vertical speed to 70% and spin to
		// 80%; kinematic bodies are left untouched.
		rigidbody.velocity = new Vector3(velocity.x * 0.3f, velocity.y * 0.7f, velocity.z * 0.3f);
		rigidbody.angularVelocity = rigidbody.angularVelocity * 0.8f;
	}

	public virtual void FixedUpdate()
	{

		if (!isFloating)
			return;

		if (rigidbody.isKinematic)
			return;

		if (forces == null)
			return;

		forces.Clear();
		
		Vector3 posVoxel, posWorld;

		foreach(Vector3 voxel in voxels)
		{
			posVoxel = voxel;

			posWorld = transform.TransformPoint(posVoxel);
			
			float waterLevel = GetWaterLevel(posWorld.x, posWorld.z);
			
			// A point counts as wet once the bottom of its half-height is below the local water
			// level.
			if (posWorld.y - voxelHalfHeight < waterLevel)
			{
				// This is 0 with the point's bottom at the surface and 1 with its top there.
				// Half-height 0.5 with the centre 0.25 under water gives 0.25 / 1 + 0.5 = 0.75.
				float wetPercentage = (waterLevel - posWorld.y) / (2 * voxelHalfHeight) + 0.5f;
				
				if (wetPercentage > 1)
					wetPercentage = 1;
				else if (wetPercentage < 0)
					wetPercentage = 0;
				
				Vector3 velocity = rigidbody.GetPointVelocity(posWorld);
				// Drag opposes the point's own velocity, scaled by mass, and is applied together
				// with the lift at the same point.
				Vector3 dampedVelocity = - velocity * DAMPFER * rigidbody.mass;
				
				// The square root favours partial submersion: a point a quarter wet gets half its
				// share of lift.
				Vector3 forceArchimedes = dampedVelocity + Mathf.Sqrt(wetPercentage) * localArchimedesForce;
				
				rigidbody.AddForceAtPosition(forceArchimedes, posWorld);
				
				forces.Add(new Vector3[2] {posWorld, forceArchimedes});
			}
		}
	}

	public virtual void OnDrawGizmos()
	{
		if (!isFloating) return;
		if (voxels == null || forces == null) return;

		float size = 0.05f;
		Gizmos.color = Color.yellow;
		Vector3 posVoxel;

		foreach(Vector3 voxel in voxels)
		{
			posVoxel = voxel;

			Gizmos.DrawCube(transform.TransformPoint(posVoxel), new Vector3(size, size, size));			
		}
		
		Gizmos.color = Color.cyan;
		foreach(Vector3[] forcePair in forces)
		{
			Gizmos.DrawCube(forcePair[0], new Vector3(size, size, size));			
			// Dividing by mass makes each line's length show acceleration rather than force.
			Gizmos.DrawLine(forcePair[0], forcePair[0] + forcePair[1] / rigidbody.mass);
		}
	}
}
