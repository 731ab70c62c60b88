/*
 * Draws a ribbon trail as a ring of drawElements quads in one mesh, each quad running from the
 * previous drawn point to the new one, with a side vector setting its width. updateVerts writes
 * the quad at currentDrawId and moves to the next slot whenever the point moved, overwriting the
 * oldest quad once the ring wraps. closeDraw breaks the ribbon, and Finish shrinks the trail from
 * its oldest end before destroying the object. The first updateVerts call only builds the
 * components and mesh.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class fjTongueTrail : MonoBehaviour
{
	public int drawElements;

	public float lazerWidth;

	public float maxdrawDistance;

	/// <summary>
	/// Slot updateVerts writes next; wraps to 0 at segments.Length.
	/// </summary>
	private int currentDrawId;

	/// <summary>
	/// Oldest slot, one past currentDrawId in ring order.
	/// </summary>
	private int lastDrawId;

	private MeshRenderer meshRenderer;

	private Mesh mesh;

	private MeshFilter meshFilter;

	protected Vector3 upVect;

	protected Vector3 xVect;

	protected Vector3 yVect;

	public SegmentDefinition[] segments;

	protected Vector3[] displayVertices;

	protected Vector2[] displayUV;

	protected int[] displaytriangles;

	protected Vector3[] normals;

	private bool isInited;

	public Material material;

	private Vector3 lastDrawLoc;

	private Vector3 lastXvect;

	/// <summary>
	/// Set by closeDraw so the next updateVerts starts from its own point instead of joining the
	/// previous one.
	/// </summary>
	private bool resetLoc;

	private bool taper;

	protected float lifeTime;

	protected bool finished;

	public fjTongueTrail()
	{
		drawElements = 30;
		lazerWidth = 1f;
		maxdrawDistance = 2f;
		upVect = new Vector3(0f, 0f, 1f);
		xVect = new Vector3(1f, 0f, 0f);
		yVect = new Vector3(0f, 1f, 0f);
		taper = true;
	}

	public virtual void init(Vector3 startLoc, Vector3 xvect)
	{
		if (gameObject.GetComponent("MeshRenderer") == null)
		{
			meshRenderer = (MeshRenderer)gameObject.AddComponent("MeshRenderer");
		}
		else
		{
			meshRenderer = (MeshRenderer)gameObject.GetComponent("MeshRenderer");
		}
		if (gameObject.GetComponent("MeshFilter") == null)
		{
			meshFilter = (MeshFilter)gameObject.AddComponent("MeshFilter");
		}
		else
		{
			meshFilter = (MeshFilter)gameObject.GetComponent("MeshFilter");
		}
		mesh = new Mesh();
		populateMesh();
		lastDrawLoc = startLoc;
		lastXvect = xvect;
		isInited = true;
	}

	/// <summary>
	/// Builds a fixed layout of four vertices and two triangles per segment, with all vertices at
	/// the origin, so nothing shows until updateVerts places them. With 30 elements that is 120
	/// vertices and 180 triangle indices.
	/// </summary>
	public virtual void populateMesh()
	{
		int elementCount = drawElements;
		int vertexCount = elementCount * 4;
		displayVertices = new Vector3[vertexCount];
		int vertexId = 0;
		int triangleId = 0;
		displayUV = new Vector2[vertexCount];
		int triangleIdCount = elementCount * 2 * 3;
		int[] triangles = new int[triangleIdCount];
		normals = new Vector3[vertexCount];
		segments = new SegmentDefinition[elementCount];
		TrackQuad trackQuad = new TrackQuad();
		trackQuad.updateQuadFromUV(0, 0, 1, 1);
		for (int i = 0; i < elementCount; i++)
		{
			segments[i] = new SegmentDefinition();
			int idA = vertexId;
			int idB = vertexId + 1;
			int idC = vertexId + 2;
			int idD = vertexId + 3;
			Vector3 up = new Vector3(0f, 1f, 0f);
			normals[vertexId] = up;
			normals[vertexId + 1] = up;
			normals[vertexId + 2] = up;
			normals[vertexId + 3] = up;
			segments[i].A = idA;
			segments[i].B = idB;
			segments[i].C = idC;
			segments[i].D = idD;
			segments[i].normalids = new int[4];
			segments[i].normalids[0] = vertexId;
			segments[i].normalids[1] = vertexId + 1;
			segments[i].normalids[2] = vertexId + 2;
			segments[i].normalids[3] = vertexId + 3;
			vertexId += 4;
			// Triangles B-A-D and D-A-C; updateVerts puts A and B on the end edge and C and D on
			// the start edge.
			triangles[triangleId] = idB;
			triangleId++;
			triangles[triangleId] = idA;
			triangleId++;
			triangles[triangleId] = idD;
			triangleId++;
			triangles[triangleId] = idD;
			triangleId++;
			triangles[triangleId] = idA;
			triangleId++;
			triangles[triangleId] = idC;
			triangleId++;
			displayUV[idA] = trackQuad.A;
			displayUV[idB] = trackQuad.B;
			displayUV[idC] = trackQuad.C;
			displayUV[idD] = trackQuad.D;
		}
		Color[] colors = new Color[vertexCount];
		for (int j = 0; j < vertexCount; j++)
		{
			colors[j] = Color.white;
		}
		if (mesh == null)
		{
			mesh = new Mesh();
		}
		mesh.Clear();
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		mesh.triangles = triangles;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.RecalculateBounds();
		if (material != null)
		{
			meshRenderer.material = material;
		}
		meshFilter.mesh = mesh;
		lastDrawId = segments.Length - 1;
	}

	public virtual void closeDraw()
	{
		// The guard keeps repeated calls from skipping more than one slot before the next update.
		if (!resetLoc)
		{
			currentDrawId++;
			if (currentDrawId >= segments.Length)
			{
				currentDrawId = 0;
			}
			resetLoc = true;
		}
	}

	public virtual IEnumerator Finish()
	{
		lifeTime = 0f;
		// Each pass tapers six slots from lastDrawId, the first to zero width, then moves one slot
		// on; slots left behind keep that zero width, so the trail vanishes from its tail.
		lastDrawId = currentDrawId + 1;
		if (lastDrawId >= segments.Length)
		{
			lastDrawId = 0;
		}
		while (true)
		{
			taperEnd();
			mesh.vertices = displayVertices;
			lastDrawId++;
			if (lastDrawId >= segments.Length)
			{
				lastDrawId = 0;
			}
			// With 30 segments lastDrawId reaches currentDrawId on the 29th pass, about 1.4
			// seconds after Finish starts.
			if (lastDrawId == currentDrawId)
			{
				finished = true;
				Destroy(gameObject, 0.1f);
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	public virtual void reset()
	{
		closeDraw();
		currentDrawId = 0;
		lastDrawId = 0;
	}

	public virtual void hide()
	{
		meshRenderer.enabled = false;
	}

	public virtual void updateVerts(Vector3 loc, Vector3 xvect)
	{
		if (!isInited)
		{
			init(loc, xvect);
			return;
		}
		meshRenderer.enabled = true;
		SegmentDefinition segmentDefinition = segments[currentDrawId];
		if (resetLoc)
		{
			lastXvect = xvect;
			lastDrawLoc = loc;
			resetLoc = false;
		}
		float moveDistance = Vector4.Distance(loc, lastDrawLoc);
		segmentDefinition.startCenter = lastDrawLoc;
		segmentDefinition.endCenter = loc;
		// Half widths: with lazerWidth 1 and a unit xvect, the edges sit 0.5 either side of the
		// center.
		segmentDefinition.startSide = lastXvect * lazerWidth / 2f;
		segmentDefinition.endSide = xvect * lazerWidth / 2f;
		displayVertices[segmentDefinition.C] = segmentDefinition.startCenter + segmentDefinition.startSide;
		displayVertices[segmentDefinition.D] = segmentDefinition.startCenter - segmentDefinition.startSide;
		displayVertices[segmentDefinition.A] = segmentDefinition.endCenter + segmentDefinition.endSide;
		displayVertices[segmentDefinition.B] = segmentDefinition.endCenter - segmentDefinition.endSide;
		// If the point has not moved, the next call overwrites the same slot instead of leaving a
		// zero-length quad.
		if (moveDistance > 0f)
		{
			lastXvect = xvect;
			lastDrawLoc = loc;
			currentDrawId++;
			if (currentDrawId >= segments.Length)
			{
				currentDrawId = 0;
			}
			lastDrawId = currentDrawId + 1;
			if (lastDrawId >= segments.Length)
			{
				lastDrawId = 0;
			}
		}
		mesh.vertices = displayVertices;
		mesh.RecalculateBounds();
	}

	public virtual void taperEnd()
	{
		int segmentId = lastDrawId;
		int lastStep = 5;
		for (int i = 0; i <= lastStep; i++)
		{
			SegmentDefinition segmentDefinition = segments[segmentId];
			// For i from 0 to 5 the start scales are 0, 0, 0.2, 0.4, 0.6, 0.8 and the end scales
			// 0, 0.2, 0.4, 0.6, 0.8, 1, so the width ramps up linearly and each quad's start edge
			// matches the previous quad's end edge.
			int startStep = ((i - 1 >= 0) ? (i - 1) : 0);
			float startScale = startStep * 1f / (lastStep * 1f);
			float endScale = i * 1f / (lastStep * 1f);
			displayVertices[segmentDefinition.C] = segmentDefinition.startCenter + segmentDefinition.startSide * startScale;
			displayVertices[segmentDefinition.D] = segmentDefinition.startCenter - segmentDefinition.startSide * startScale;
			displayVertices[segmentDefinition.A] = segmentDefinition.endCenter + segmentDefinition.endSide * endScale;
			displayVertices[segmentDefinition.B] = segmentDefinition.endCenter - segmentDefinition.endSide * endScale;
			segmentId++;
			if (segmentId >= segments.Length)
			{
				segmentId = 0;
			}
		}
	}
}
