/*
 * Builds a flat ribbon mesh of drawElements segments at Start and animates it as a travelling
 * ripple. populateMesh lays out vertex pairs across the strip, spaced gap apart along zVect.
 * Update rewrites only the vertex heights each frame, from a phase advancing 100 degrees per
 * second.
 */
using UnityEngine;

[System.Serializable]
public class fjWaveStrip : MonoBehaviour
{
	
	private MeshRenderer meshRenderer;
	private Mesh mesh;
	private MeshFilter meshFilter;
	public Material material;
	protected Vector3[] displayVertices;
	protected Vector2[] displayUV;
	protected int[] displaytriangles; 
	public int drawElements = 10;
	protected Vector3[] normals;
	public Vector3 xVect = new Vector3(1,0,0);
	public Vector3 zVect = new Vector3(0,0,1);
	public Vector3 upVector = new Vector3(0,1,0);
	public float drawWidth = 0.2f; 
	public float gap = 0.2f;
	public float sinH;
	
	public virtual void Start () {
		// Reuses an existing MeshRenderer or MeshFilter rather than adding a duplicate.
		if(gameObject.GetComponent("MeshRenderer")==null)
			meshRenderer = (MeshRenderer)gameObject.AddComponent("MeshRenderer");
		else
			meshRenderer = (MeshRenderer)gameObject.GetComponent("MeshRenderer");
		
		if(gameObject.GetComponent("MeshFilter")==null)
			meshFilter = (MeshFilter)gameObject.AddComponent("MeshFilter");
		else
			meshFilter = (MeshFilter)gameObject.GetComponent("MeshFilter");
		
		
		mesh = new Mesh();
		
		populateMesh();
	}
	
	public virtual void Update () {
		sinH += Time.deltaTime * 100;
		if (sinH>360) sinH -= 360;
		
		int row = 0;
		
		for(int i=0; i<displayVertices.Length; i++) {
			// Both vertices of a row share one row index, so amplitude grows along the strip and the
			// far end ripples most.
			row = (int) Mathf.Floor(i/2f); 
			// The phase also depends on z and row, so points along the strip move out of step and
			// the wave travels.
			displayVertices[i].y = row * 0.01f * Mathf.Sin((sinH + displayVertices[i].z * 540 * row ) * Mathf.Deg2Rad);
		}
		
		mesh.vertices = displayVertices;
	}
	
	public virtual void populateMesh() {
		int number = drawElements;
		// Adjacent segments share an edge, so n segments need 2n+2 vertices and 6n triangle
		// indices: 10 gives 22 and 60.
		int vertSize = number*2+2;
		int c =0;
		Vector3 pos = new Vector3(0,0,0);
		displayVertices = new Vector3[vertSize];
		int vc =0; 
		int tc =0;
		displayUV = new Vector2[vertSize];
		int ttr = (vertSize-2)*3;
		int[] displaytriangles = new int[ttr];
		normals = new Vector3[vertSize];
		for(int i=0; i<number; i++) {  //for each split of the strip, add 4 vertices and 2 triangles
			
			int l1 = vc, n1 = vc+1, p1 = vc+2, q1 = vc+3;
			
			normals[vc] = upVector;
			normals[vc+1] = upVector;
			normals[vc+2] = upVector;
			normals[vc+3] = upVector;
			
			// vc advances by only 2, so each segment's far pair is rewritten at the same positions
			// by the next segment; only the last far pair keeps v = 1.
			displayVertices[vc] = pos - xVect * drawWidth/2 + zVect * i * gap;
			displayVertices[vc+1] = pos + xVect * drawWidth/2 + zVect * i * gap;
			displayVertices[vc+2] = pos - xVect * drawWidth/2 + zVect * (i+1) * gap;
			displayVertices[vc+3] = pos + xVect * drawWidth/2 + zVect * (i+1) * gap;
			
			
			displaytriangles[tc] = n1;
			tc++;
			displaytriangles[tc] = l1;
			tc++;
			displaytriangles[tc] = q1;
			tc++;
			displaytriangles[tc] = q1;
			tc++;
			displaytriangles[tc] = l1;
			tc++;
			displaytriangles[tc] = p1;
			tc++;
			
			
			
			float p = (float) i/number;
			
			displayUV[l1] = new Vector2(0,p);
			displayUV[n1] = new Vector2(1,p);
			displayUV[p1] = new Vector2(0,1);
			displayUV[q1] = new Vector2(1,1);
			
			vc+=2;
		}
		
		
		Color[] colors = new Color[vertSize];
		
		for (int i=0; i<vertSize; i++) {
			colors[i] = Color.white;
		}
		
		if(mesh == null)
			mesh = new Mesh();
		
		// Clearing first keeps the new vertex count from clashing with old triangle indices.
		mesh.Clear();
		
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		mesh.triangles = displaytriangles;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.RecalculateBounds();
		
		if(material!=null) 
			meshRenderer.material = material;
		
		meshFilter.mesh = mesh;
		
	}
	
	
}
