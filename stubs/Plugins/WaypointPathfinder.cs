// Replacement for the game's outside waypoint pathfinder script (answers "FindJSPath"): written from its callers. Not the original code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Answers FindJSPath({start, end}) with GetJSPath(path) on its own object: the shortest route over the
/// scene's waypoints (the children of the object named "WaypointPathfinder"), two waypoints being linked when
/// Physics.Linecast finds nothing between them. The path is start's nearest waypoint, ..., end's nearest
/// waypoint, end; with no waypoints or no route, the straight path {start, end}.</summary>
public class WaypointPathfinder : MonoBehaviour
{
	/// <summary>Name of the object whose children are the waypoints.</summary>
	public const string WaypointRoot = "WaypointPathfinder";

	/// <summary>Finds the path for startEnd = {start, end} and sends it back as "GetJSPath".</summary>
	public void FindJSPath(Vector3[] startEnd)
	{
		if (startEnd == null || startEnd.Length < 2) return;
		SendMessage("GetJSPath", FindPath(startEnd[0], startEnd[1]));
	}

	/// <summary>The route from start to end (see the class summary).</summary>
	public static Vector3[] FindPath(Vector3 start, Vector3 end)
	{
		List<Vector3> points = Waypoints();
		if (points.Count == 0) return new[] { start, end };
		List<Vector3> route = Route(points, Nearest(points, start), Nearest(points, end), Physics.Linecast);
		if (route == null) return new[] { start, end };
		route.Add(end);
		return route.ToArray();
	}

	/// <summary>Shortest waypoint chain from points[from] to points[to]; null when there is none.</summary>
	static List<Vector3> Route(List<Vector3> points, int from, int to, System.Func<Vector3, Vector3, bool> blocked)
	{
		// Dijkstra; a link is tested for a blocker only when it would shorten a route.
		int n = points.Count;
		var dist = new float[n];
		var prev = new int[n];
		var done = new bool[n];
		for (int i = 0; i < n; i++) { dist[i] = float.PositiveInfinity; prev[i] = -1; }
		dist[from] = 0f;
		while (true)
		{
			int u = -1;
			for (int i = 0; i < n; i++) if (!done[i] && (u < 0 || dist[i] < dist[u])) u = i;
			if (u < 0 || float.IsPositiveInfinity(dist[u]) || u == to) break;
			done[u] = true;
			for (int v = 0; v < n; v++)
			{
				if (done[v]) continue;
				float d = dist[u] + Vector3.Distance(points[u], points[v]);
				if (d < dist[v] && !blocked(points[u], points[v])) { dist[v] = d; prev[v] = u; }
			}
		}
		if (float.IsPositiveInfinity(dist[to])) return null;
		var path = new List<Vector3>();
		for (int i = to; i >= 0; i = prev[i]) path.Add(points[i]);
		path.Reverse();
		return path;
	}

	static List<Vector3> Waypoints()
	{
		var list = new List<Vector3>();
		GameObject root = GameObject.Find(WaypointRoot);
		if (root) foreach (Transform child in root.transform) list.Add(child.position);
		return list;
	}

	static int Nearest(List<Vector3> points, Vector3 p)
	{
		int best = 0;
		for (int i = 1; i < points.Count; i++)
			if ((points[i] - p).sqrMagnitude < (points[best] - p).sqrMagnitude) best = i;
		return best;
	}
}
