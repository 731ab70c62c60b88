using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class fjTongueTrail : MonoBehaviour
{
	/// <summary>
	/// Number of quads in the segment ring. Each quad owns 4 vertices and 6 triangle indices.
	/// </summary>
	public int drawElements;

	public float lazerWidth;

	public float maxdrawDistance;

	private int currentDrawId;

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
	/// Builds the buffers once. With 30 elements that is 120 vertices and 180 indices. All vertices
	/// start at the origin, so undrawn quads are degenerate and invisible.
	/// </summary>
	public virtual void populateMesh()
	{
		int num = drawElements;
		int num2 = num * 4;
		displayVertices = new Vector3[num2];
		int num4 = 0;
		int num5 = 0;
		displayUV = new Vector2[num2];
		int num6 = num * 2 * 3;
		int[] array = new int[num6];
		normals = new Vector3[num2];
		segments = new SegmentDefinition[num];
		TrackQuad trackQuad = new TrackQuad();
		trackQuad.updateQuadFromUV(0, 0, 1, 1);
		for (int i = 0; i < num; i++)
		{
			segments[i] = new SegmentDefinition();
			int num7 = num4;
			int num8 = num4 + 1;
			int num9 = num4 + 2;
			int num10 = num4 + 3;
			Vector3 up = new Vector3(0f, 1f, 0f);
			normals[num4] = up;
			normals[num4 + 1] = up;
			normals[num4 + 2] = up;
			normals[num4 + 3] = up;
			segments[i].A = num7;
			segments[i].B = num8;
			segments[i].C = num9;
			segments[i].D = num10;
			segments[i].normalids = new int[4];
			segments[i].normalids[0] = num4;
			segments[i].normalids[1] = num4 + 1;
			segments[i].normalids[2] = num4 + 2;
			segments[i].normalids[3] = num4 + 3;
			num4 += 4;
			// Triangles are B-A-D and D-A-C. C and D sit at the segment start, A and B at its end.
			array[num5] = num8;
			num5++;
			array[num5] = num7;
			num5++;
			array[num5] = num10;
			num5++;
			array[num5] = num10;
			num5++;
			array[num5] = num7;
			num5++;
			array[num5] = num9;
			num5++;
			displayUV[num7] = trackQuad.A;
			displayUV[num8] = trackQuad.B;
			displayUV[num9] = trackQuad.C;
			displayUV[num10] = trackQuad.D;
		}
		Color[] array2 = new Color[num2];
		for (int j = 0; j < num2; j++)
		{
			array2[j] = Color.white;
		}
		if (mesh == null)
		{
			mesh = new Mesh();
		}
		mesh.Clear();
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		mesh.triangles = array;
		mesh.normals = normals;
		mesh.colors = array2;
		mesh.RecalculateBounds();
		if (material != null)
		{
			meshRenderer.material = material;
		}
		meshFilter.mesh = mesh;
		// segments is used as a ring: currentDrawId is the quad being written and lastDrawId the
		// oldest one.
		lastDrawId = segments.Length - 1;
	}

	public virtual void closeDraw()
	{
		// The guard makes repeated calls advance only once. The next updateVerts then starts the
		// new quad at its own location, leaving a gap instead of bridging the jump.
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

	/// <summary>
	/// Tapers from the oldest quad every 0.05 s until it meets currentDrawId. With 30 quads that is
	/// 29 steps, about 1.45 s. The loop never exits on its own; it stops when the object is
	/// destroyed.
	/// </summary>
	public virtual IEnumerator Finish()
	{
		lifeTime = 0f;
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
		// The first call only sets up the mesh and the start point, so nothing is drawn for it.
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
		// The Vector3 arguments convert to Vector4 with w = 0, so this is the ordinary 3D
		// distance.
		float num5 = Vector4.Distance(loc, lastDrawLoc);
		segmentDefinition.startCenter = lastDrawLoc;
		segmentDefinition.endCenter = loc;
		segmentDefinition.startSide = lastXvect * lazerWidth / 2f;
		segmentDefinition.endSide = xvect * lazerWidth / 2f;
		displayVertices[segmentDefinition.C] = segmentDefinition.startCenter + segmentDefinition.startSide;
		displayVertices[segmentDefinition.D] = segmentDefinition.startCenter - segmentDefinition.startSide;
		displayVertices[segmentDefinition.A] = segmentDefinition.endCenter + segmentDefinition.endSide;
		displayVertices[segmentDefinition.B] = segmentDefinition.endCenter - segmentDefinition.endSide;
		// Only a move opens the next quad. While the point is stationary, the same quad is
		// rewritten in place.
		if (num5 > 0f)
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

	/// <summary>
	/// Scales six quads from the oldest onward so the tail narrows to a point. Start/end widths run
	/// 0/0, 0/0.2, 0.2/0.4 up to 0.8/1, so shared edges still meet.
	/// </summary>
	public virtual void taperEnd()
	{
		int num5 = lastDrawId;
		int num6 = 5;
		for (int i = 0; i <= num6; i++)
		{
			SegmentDefinition segmentDefinition = segments[num5];
			int num7 = ((i - 1 >= 0) ? (i - 1) : 0);
			float num8 = num7 * 1f / (num6 * 1f);
			float num9 = i * 1f / (num6 * 1f);
			displayVertices[segmentDefinition.C] = segmentDefinition.startCenter + segmentDefinition.startSide * num8;
			displayVertices[segmentDefinition.D] = segmentDefinition.startCenter - segmentDefinition.startSide * num8;
			displayVertices[segmentDefinition.A] = segmentDefinition.endCenter + segmentDefinition.endSide * num9;
			displayVertices[segmentDefinition.B] = segmentDefinition.endCenter - segmentDefinition.endSide * num9;
			num5++;
			if (num5 >= segments.Length)
			{
				num5 = 0;
			}
		}
	}
}
