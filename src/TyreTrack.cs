/*
 * Draws a tyre track as a ring of drawElements quads in one mesh on this object. The first
 * updateVerts call only runs init, which attaches a MeshRenderer and MeshFilter and builds the
 * mesh with every vertex at the origin. Later calls stretch the current quad from an anchor point
 * to the given location, tyreWidth wide across xvect; once the location is farther than
 * maxdrawDistance from the anchor, the anchor moves there and the next quad becomes current,
 * wrapping to the first after the last. closeDraw ends a stroke so the next update starts a new
 * quad at its own location.
 */
using UnityEngine;
 
[System.Serializable]
public class TyreTrack: MonoBehaviour
{
 
	public int drawElements = 30;
	public float tyreWidth = 1.0f;
	public float maxdrawDistance = 2.0f;
	/// <summary>
	/// Index of the quad being stretched; wrapping to 0 reuses the oldest quad.
	/// </summary>
	int currentDrawId = 0;
 
	MeshRenderer meshRenderer;	
	Mesh mesh;
	MeshFilter meshFilter;
	protected Vector3 upVect = new Vector3(0, 0, 1);
	protected Vector3 xVect = new Vector3(1, 0, 0);
	protected Vector3 yVect = new Vector3(0, 1, 0);
	public SegmentDefinition[] segments;
 
	protected Vector3[] displayVertices;
	protected Vector2[] displayUV;
	protected int[] displaytriangles;
	protected Vector3[] normals;
	bool isInited = false;
 
	public Material material;
 
	Vector3 lastDrawLoc;
	Vector3 lastXvect;
	/// <summary>
	/// Set by closeDraw; the next updateVerts takes its location as the new anchor instead of
	/// joining the previous quad.
	/// </summary>
	bool resetLoc;
 
	public TyreTrack() {
 
	}
 
	public virtual void init(Vector3 startLoc, Vector3 xvect) {
 
	 	// Reuses the renderer and filter already on the object, adding them only when missing.
	 	if( gameObject.GetComponent("MeshRenderer") == null) meshRenderer = gameObject.AddComponent("MeshRenderer") as MeshRenderer;
	 	else meshRenderer = gameObject.GetComponent("MeshRenderer") as MeshRenderer;
 
	 	if(gameObject.GetComponent("MeshFilter") == null) meshFilter = gameObject.AddComponent("MeshFilter") as MeshFilter;
	 	else meshFilter = gameObject.GetComponent("MeshFilter") as MeshFilter;
 
		mesh=new Mesh();
		populateMesh();
		lastDrawLoc = startLoc;
		lastXvect = xvect;
		isInited = true;
	}
 
 
	public virtual void populateMesh()
	{
		int num_bones = drawElements;
		// 4 vertices per segments
		int num_verts = num_bones * 4;
 
		int numVerts = 0;
		Vector3 vertShift = new Vector3(0,0,0);
 
		// populate mesh data
		displayVertices = new Vector3[num_verts];
		int displayV=0;
		int curV = 0;
 
		displayUV = new Vector2[num_verts];
		// 2 triangles per segment, 3 indices each
		int num_triangles = num_bones*2*3;
 
		int[] displayTriangles = new int[num_triangles];		
 
		normals = new Vector3[num_verts];
 
		segments = new SegmentDefinition[num_bones];
		int i=0;
 
		TrackQuad tq = new TrackQuad();
		tq.updateQuadFromUV(0,0,1,1);
 
		for(i=0; i < num_bones; ++i)
		{
			segments[i] = new SegmentDefinition();
			segments[i].A = displayV;
			segments[i].B = displayV+1;
			segments[i].C = displayV+2;
			segments[i].D = displayV+3;
 
			int a,b,c,d;
			a =segments[i].A;
			b= segments[i].B;
			c =segments[i].C;
			d= segments[i].D;
 
			Vector3 normal = new Vector3(0,1,0);			
			normals[displayV] = normal;
			normals[displayV+1] = normal;						
			normals[displayV+2] = normal;						
			normals[displayV+3] = normal;						
 
			segments[i].normalids = new int[4];
			segments[i].normalids[0]=displayV;
			segments[i].normalids[1]=displayV+1;
			segments[i].normalids[2]=displayV+2 ;	
			segments[i].normalids[3]=displayV+3;						
 
			displayV +=4;
 
			// Triangles B-A-D and D-A-C cover the quad; updateVerts puts A and B on the front edge
			// and C and D on the back.
			displayTriangles[curV] = b; ++curV;
			displayTriangles[curV] = a; ++curV;
			displayTriangles[curV] = d; ++curV;
 
			displayTriangles[curV] = d; ++curV;
			displayTriangles[curV] = a; ++curV;
			displayTriangles[curV] = c; ++curV;
 
			displayUV[a].x = tq.A.x;
			displayUV[a].y = tq.A.y;			
 
			displayUV[b].x = tq.B.x;
			displayUV[b].y = tq.B.y;			
 
			displayUV[c].x = tq.C.x;
			displayUV[c].y = tq.C.y;			
 
			displayUV[d].x = tq.D.x;
			displayUV[d].y = tq.D.y;			
		}
		Color[] colors = new Color[num_verts];
		for(i =0; i < num_verts;++i)
		{
			colors[i] = Color.white;
		}
 
		if(mesh==null) mesh =  new Mesh();
		// Clearing first lets the arrays be assigned fresh even if drawElements changed since the
		// last build.
		mesh.Clear();
 
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
 
		mesh.triangles = displayTriangles;
 
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.RecalculateBounds();
 
		// The material is applied only when set; otherwise the renderer keeps its own.
		if(material!=null) meshRenderer.material = material;
		meshFilter.mesh = mesh;
	}
 
 
	public virtual void closeDraw() {
		// Guarded by resetLoc so repeated closeDraw calls advance only one quad.
		if(!resetLoc ) {
			currentDrawId++;
			if(currentDrawId>=segments.Length ) currentDrawId=0;
			resetLoc = true;
		}
	}
 
	public virtual void updateVerts(Vector3 loc, Vector3 xvect) 
	{
 
		if(isInited ) {
			SegmentDefinition seg = segments[currentDrawId];
 
			if(resetLoc) {				 
 
				lastXvect = xvect;
				lastDrawLoc = loc;
				resetLoc = false;
 
			}
 
			// C and D sit at the anchor and A and B at loc, each half tyreWidth either side along
			// its own xvect; e.g. tyreWidth 1 and xvect (1,0,0) put them 0.5 either side.
			float dist = Vector4.Distance(loc, lastDrawLoc);
 
			// update verts on segment
			// back
			displayVertices[seg.C] = lastDrawLoc+ (lastXvect* tyreWidth/2.0f);
			displayVertices[seg.D] = lastDrawLoc - (lastXvect* tyreWidth/2.0f);
			// front
			displayVertices[seg.A] = loc + (xvect* tyreWidth/2.0f);
			displayVertices[seg.B] = loc - (xvect* tyreWidth/2.0f);
 
			// update to next draw location 
			if(dist > maxdrawDistance ) {
				// The finished quad's front becomes the next one's back, so quads join edge to
				// edge; e.g. with maxdrawDistance 2, steps of 0.5 stretch one quad until it is
				// longer than 2.
				lastXvect = xvect;
				lastDrawLoc = loc;
				currentDrawId++;
				if(currentDrawId>=segments.Length ) currentDrawId=0;
 
			}
 
			// Only positions change per update; triangles, UVs, normals and colours stay as
			// populateMesh built them.
			mesh.vertices = displayVertices;
			 mesh.RecalculateBounds();
		}
		else init(loc, xvect);
	}
 
}
