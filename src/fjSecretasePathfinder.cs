/*
 * Steers along waypoints projected onto a sphere of radius scanHeight around the world origin.
 * SetNewTarget projects the craft and the destination onto that sphere and sends both in a
 * "FindJSPath" message to the same GameObject. GetJSPath stores the returned path from its first
 * waypoint. GetMovement returns a unit direction, or a straight line to the destination when no
 * path is held.
 */
using UnityEngine;

[System.Serializable]
public class fjSecretasePathfinder : MonoBehaviour
{
	public Vector3[] Path = new Vector3[0];
	protected int Index;
	public float minDist = 2f;
	public float scanHeight = 9500f;
	public float flightHeight = 6000f;
	protected GameObject pathFindingObject;
	public Vector3 destinationLoc;
	public virtual Vector3 GetMovement()
	{
		Vector3 result;
		Vector3 planetPos;
		Vector3 scanPos;
		Vector3 nextPos;
		float dist;
		float destDist;
		float localTargetAngle;
		float targetShiftArea;
		Vector3 targetDeltaOffset;
		float dirDist;
		float flightWeight;
		if (!CheckValidPath())
		{
			result = (-transform.position + destinationLoc).normalized;
		}
		else
		{
			planetPos = transform.position.normalized;
			scanPos = planetPos * scanHeight;
			nextPos = GetNextPosition(scanPos);
			dist = destinationLoc.magnitude;
			destDist = Vector3.Angle(planetPos, destinationLoc.normalized);
			// Weight is 1 within 5 degrees between craft and destination as seen from the origin,
			// falling linearly to 0 at 30; for example, 17.5 gives 0.5.
			localTargetAngle = ((destDist <= 30) ? ((destDist <= 5) ? 1f : (1 - (destDist - 5) / 25f)) : 0);
			// Aim radius blends from flightHeight to the destination's radius: 6000, 8000 and
			// weight 0.5 give 7000.
			targetShiftArea = flightHeight + (-flightHeight + dist) * localTargetAngle;
			targetDeltaOffset = -transform.position + nextPos.normalized * targetShiftArea;
			dirDist = targetDeltaOffset.magnitude;
			flightWeight = dirDist / 2000f;
			flightWeight = (flightWeight >= 0.1f) ? ((flightWeight <= 1) ? flightWeight : 1f) : 0.1f;
			result = targetDeltaOffset.normalized;
		}
		return result;
	}

	public virtual bool CheckValidPath()
	{
		return Path.Length >= 1;
	}

	public virtual void SetNewTarget(Transform dest)
	{
		SetNewTarget(dest.position);
	}

	public virtual void SetNewTarget(Vector3 dest)
	{
		Vector3 scanPos;
		destinationLoc = dest;
		scanPos = ((dest.normalized) * scanHeight);
		FindPath(scanPos);
	}

	public virtual void FindPath(Vector3 dest)
	{
		Vector3 scanPos;
		scanPos = ((transform.position.normalized) * scanHeight);
		CallJSPath(scanPos, dest);
	}

	public virtual Vector3 GetNextPosition(Vector3 pos)
	{
		Vector3 result;
		result = new Vector3();
		float maxDist = 1000f;
		// Advances when within 1000 of the current waypoint, stopping at the last; Path must hold
		// at least one point.
		if (Vector3.Distance((pos.normalized) * scanHeight, (Path[Index].normalized) * scanHeight) <= maxDist)
		{
			Index++;
			if (Index >= Path.Length)
			{
				Index = Path.Length - 1;
			}
		}
		result = Path[Index];
		return result;
	}

	public virtual void GetJSPath(Vector3[] path)
	{
		if (Path.Length > 0)
		{
			Path = new Vector3[0];
		}
		Index = 0;
		Path = path;
	}

	public virtual void CallJSPath(Vector3 start, Vector3 end)
	{
		Vector3[] startEnd = new Vector3[2];
		startEnd[0] = start;
		startEnd[1] = end;
		gameObject.SendMessage("FindJSPath", startEnd);
	}
}
