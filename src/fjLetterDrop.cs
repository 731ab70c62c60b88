/*
 * Keeps a fixed pool of letter quads in one dynamic mesh on this object and reuses its slots in
 * round-robin order. dropLetter builds the mesh on first use and maps a character to a cell of a
 * grid texture. It writes that cell's UVs into the next slot and attaches a new
 * fjLetterController, destroying the slot's previous one. On each camera render,
 * OnWillRenderObject turns every unfinished controller toward the camera and copies its corners
 * and normal into the shared arrays. updateVerts and closeDraw instead lay the slots out as a
 * ribbon between successive positions.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjLetterDrop : MonoBehaviour {
	
	/// <summary>
	/// This is the number of quads in the pool, and so the most letters visible at once; the letter
	/// after the last slot reuses slot 0.
	/// </summary>
	public int drawElements = 30;
	
	public string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
	private Hashtable letterTargets = new Hashtable();
	private int totalLetters ;
	
	public bool forceOneCase = true;
	public float spriteWidth = 1;
	public float maxdrawDistance = 2 ;
	
	/// <summary>
	/// With these defaults each cell covers 170/1024 ≈ 0.166 of the texture in both directions, in
	/// a 6 by 6 grid.
	/// </summary>
	public float uvWidth = 1024.0f;
	public float uvHeight = 1024.0f;
	public float letterUVWidth = 170.0f;
	public float letterUVHeight = 170.0f;
	public int letterCols = 6;
	public int letterRows = 6;
	private Vector2 uvSize;
	
	private int currentDrawId;
	
	MeshRenderer meshRenderer;
	Mesh mesh ;
	
	MeshFilter meshFilter;
	
	protected Vector3 upVect = new Vector3(0,0,1);
	protected Vector3 xVect = new Vector3(1,0,0);
	protected Vector3 yVect = new Vector3(0,1,0);
	
	public SegmentDefinition [] segments ;
	
	protected  Vector3 [] displayVertices ;
	protected Vector2[] displayUV ;
	protected int[] displaytriangles ;
	protected Vector3[] normals ;
	
	private bool isInited;
	
	public Material material ;
	
	
	
	private Vector3 lastDrawLoc;
	private Vector3 lastXvect;
	
	private bool resetLoc = false ;
	public bool isRendering;
	//------------------------------------------------
	//------------------------------------------------

	public virtual void SetUpMesh()
	{
		// Letter UVs and the renderer and filter components must exist before populateMesh, which
		// assigns the material and mesh to them.
		setUpLetterTargets();
		
		if(gameObject.GetComponent("MeshRenderer") == null) meshRenderer = gameObject.AddComponent("MeshRenderer") as MeshRenderer;
		else meshRenderer = gameObject.GetComponent("MeshRenderer") as MeshRenderer ;
		
		if(gameObject.GetComponent("MeshFilter")== null) meshFilter = gameObject.AddComponent("MeshFilter") as MeshFilter;
		else  meshFilter = gameObject.GetComponent("MeshFilter") as MeshFilter;
		
		mesh = new Mesh();
		
		populateMesh();
		
		isInited = true;
		
	}
	
	public virtual void RenderLetters()
	{ }
	
	
	
	public virtual void setUpLetterTargets()
	{
		totalLetters = letters.Length;
		int xx = 0;
		int yy = 0;
		uvSize = new Vector2(letterUVWidth/uvWidth, letterUVHeight/uvHeight);
		
		for(int i = 0; i < totalLetters; i ++)
		{
			string letter = "" + letters[i];
			Hashtable hsh = new Hashtable ();
			// Cells fill row by row. With 6 columns, index 7 ('H' in the default letters) lands at
			// column 1, row 1, giving uv (0.166, 0.166).
			hsh["uv"] = new Vector2( (letterUVWidth * xx)/uvWidth  ,  (letterUVHeight*yy)/uvHeight   );
			letterTargets[letter] = hsh ;
			xx ++ ;
			if(xx >= letterCols)
			{
				xx = 0 ;
				yy ++ ;
			}
		}
	}
	
	
	public virtual void segmentUpdate(SegmentDefinition seg)
	{
		seg.letterController.updateVerts();
		
		displayVertices[seg.A] = seg.letterController.A;
		displayVertices[seg.B] = seg.letterController.B;
		displayVertices[seg.C] = seg.letterController.C;
		displayVertices[seg.D] = seg.letterController.D;
		
		
	}
	
	
		public virtual void OnWillRenderObject() {

		Transform targetT = Camera.current.transform;	
		if(!isInited) 
		{
			return ;
		}
		// Finished letters are skipped, so their quads keep the vertices from the last frame they
		// were updated.
		for(int i = 0; i < segments.Length ; i ++)
		{
			if(segments[i].letterController != null)
			{
				fjLetterController letter = segments[i].letterController;
				
				if(!letter.isFinished)
				{
					letter.UpdatePosition(targetT);
					
					Vector3 n = letter.transform.forward ;
					normals[segments[i].normalids[0]] = n;
					normals[segments[i].normalids[1]] = n;
					normals[segments[i].normalids[2]] = n;
					normals[segments[i].normalids[3]] = n;
					
					segmentUpdate(segments[i]);
				}
			}
		}
		mesh.normals = normals ;
		mesh.vertices = displayVertices;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();	
			
		
		
	}
	
	//------------------------------------------------
	public virtual void dropWord(string aWord, Vector3 pos, float aspeed)
	{
		int letterCount = aWord.Length;
		for(int i= 0; i < letterCount; i ++)
		{
			string aLetter = "" + aWord[i];
			// Score letters take sequence letterCount - i, so the first letter gets the largest offset;
			// score placement subtracts that offset.
			dropLetter(aLetter,pos,aspeed , letterCount - i, 1);
		}
	}
	
	//------------------------------------------------
	public virtual void dropLetter(string aLetter, Transform t, float speed, int id)
	{
		dropLetter(aLetter, t.position, speed, id, 0);
	}
	
	//------------------------------------------------
	public virtual void dropLetter(string aLetter, Vector3 pos, float speed, int id, int type)
	{
		if(!isInited) SetUpMesh();
		
		if(forceOneCase) aLetter = aLetter.ToUpper();
		// Characters absent from the table, after the optional upper-casing, are ignored without
		// using a slot.
		if(letterTargets.ContainsKey(aLetter))
		{
			Hashtable targets = letterTargets[aLetter] as Hashtable;
			
			SegmentDefinition  seg = segments[currentDrawId] ;
			
			Vector2 uv = (Vector2)targets["uv"];
			
			// Rows are counted from the top, so v is flipped with 1 - y. For 'A' at uv (0,0) the
			// corners get A (0.166, 1), B (0, 1), C (0.166, 0.834) and D (0, 0.834).
			displayUV[seg.A].x =  uv.x + uvSize.x ;
			displayUV[seg.A].y =  1-uv.y;
			
			displayUV[seg.B].x =  uv.x ;
			displayUV[seg.B].y =  1-uv.y;
			
			displayUV[seg.C].x = uv.x + uvSize.x;
			displayUV[seg.C].y = 1- (uv.y+uvSize.y);
			
			displayUV[seg.D].x =  uv.x;
			displayUV[seg.D].y =  1-(uv.y+uvSize.y);
			
			mesh.uv  = displayUV ;
			
			GameObject aObject = new GameObject("letterController");
			fjLetterController letterControl = (fjLetterController)aObject.AddComponent(typeof(fjLetterController));
			
			letterControl.transform.position = pos ;		
			// A slot that still holds an older letter loses it here, so once more than
			// drawElements letters are live, each new one replaces the oldest.
			if(seg.letterController != null) Destroy(seg.letterController.gameObject);
			seg.letterController = letterControl;
			
			switch(type)
			{
			case 0:
				letterControl.startController(speed);
				break ;
			case 1:
				letterControl.startControllerScore(speed);			
				break ;
			default:
				break ;
			}
			
			
			letterControl.sequence = id;
			// Writes the corners at once, so the new quad has a position before the next render.
			segmentUpdate(seg);
			
			mesh.vertices = displayVertices;
			mesh.RecalculateBounds();
			mesh.RecalculateNormals();		
			currentDrawId = currentDrawId + 1 ;
			if(currentDrawId >= segments.Length) currentDrawId = 0 ;
			
			
		}
	}
	
	//------------------------------------------------
	public virtual void updateVerts(Vector3 loc, Vector3 xvect)
	{
		
		if(isInited)
		{
			SegmentDefinition seg = segments[currentDrawId];
			// After closeDraw, the first call anchors at the current point, so the new slot does
			// not bridge back to the previous stroke.
			if(resetLoc)
			{
				
				lastXvect = xvect;
				lastDrawLoc = loc;
				resetLoc = false ;
			}
			
			// The Vector3 values convert to Vector4 with w set to 0, so this is the ordinary 3D
			// distance.
			float dist = Vector4.Distance(loc , lastDrawLoc);
			
			// The slot stretches from the last anchor (C, D) to the current point (A, B), with
			// each edge spriteWidth wide along its x vector. Once the gap exceeds maxdrawDistance,
			// the current point becomes the new anchor and the next slot starts there.
			displayVertices[seg.C]  = lastDrawLoc + lastXvect * spriteWidth/2.0f;
			displayVertices[seg.D]  = lastDrawLoc - lastXvect * spriteWidth/2.0f;
			
			displayVertices[seg.A] = loc + xvect * spriteWidth/2.0f;
			displayVertices[seg.B] = loc - xvect * spriteWidth/2.0f;	
			
			if(dist > maxdrawDistance)
			{
				lastXvect = xvect;
				lastDrawLoc = loc;
				currentDrawId = currentDrawId + 1 ;
				if(currentDrawId >= segments.Length) currentDrawId = 0 ;
			}
			
			mesh.vertices = displayVertices;
			mesh.RecalculateBounds();
			
		}
	}
	
	public virtual void populateMesh()
	{	
		int quadCount = drawElements;
		int totalVerts = quadCount * 4;
		
		int vertID = 0 ; 
		
		Vector3 aVert = new Vector3(0,0,0);
		
		// Vertices start at the origin, so unused slots are zero-size quads until a letter or
		// trail fills them.
		displayVertices = new Vector3[totalVerts]; 
		int vert_id = 0;
		int tri_ID = 0;
		
		displayUV = new Vector2[totalVerts];
		// Each quad uses two triangles, (B, A, D) and (D, A, C), which share the A-D diagonal.
		// With 30 quads that makes 120 vertices and 180 indices.
		int totalIndices = quadCount * 2 * 3 ;
		int [] tris = new int[ totalIndices ];
		
		normals = new Vector3[totalVerts];
		
		segments = new SegmentDefinition[quadCount];
		TrackQuad aQuad = new TrackQuad();
		aQuad.updateQuadFromUV( 0 , 0 , 1 , 1 );
		
		for(int i = 0 ; i < quadCount; i++)
		{
		
			segments[i] = new SegmentDefinition();
			int ida = vert_id;
			int idb = vert_id + 1 ;
			int idc = vert_id + 2 ;
			int idd = vert_id + 3 ;
			Vector3 aNorm = new Vector3(0,1,0);
			normals[vert_id] = aNorm;
			normals[vert_id+1] = aNorm;
			normals[vert_id+2] = aNorm;
			normals[vert_id+3] = aNorm;
			
			segments[i].A = ida;
			segments[ i ].B = idb;
			segments[ i ].C = idc;
			segments[ i ].D = idd;
			segments[i].normalids = new int[4] ;
			segments[i].normalids[0] =  vert_id;
			segments[i].normalids[1] =  vert_id +1 ;
			segments[i].normalids[2] =  vert_id +2;
			segments[i].normalids[3] =  vert_id +3 ;
			
			vert_id += 4; //go up to next vs id
			
			//setup indices for pulling together triangles
			tris[tri_ID] =  idb;
			tri_ID ++ ;
			tris[tri_ID] =  ida;
			tri_ID ++ ;
			tris[tri_ID] =  idd;
			tri_ID ++ ;
			tris[tri_ID] =  idd;
			tri_ID ++ ;
			tris[tri_ID] =  ida;
			tri_ID ++ ;
			tris[tri_ID] =  idc;
			tri_ID ++ ;
			
			
			
			
			displayUV[ida] = aQuad.A ;
			displayUV[idb] = aQuad.B ;
			displayUV[idc] = aQuad.C;
			displayUV[idd] = aQuad.D ;
			
		}
		
		
		
		Color[] vertcolors = new Color[totalVerts];
		for(int i = 0; i < totalVerts; i++)
		{
			vertcolors[i] = Color.white ;
		}
		
		
		
		if(mesh == null) mesh = new Mesh();
		mesh.Clear();
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		mesh.triangles = (tris);
		mesh.normals = normals ;
		mesh.colors = vertcolors;
		mesh.RecalculateBounds();
		// MarkDynamic suits the repeated vertex rewrites done in OnWillRenderObject, dropLetter
		// and updateVerts.
		mesh.MarkDynamic();
		
		if(material != null) meshRenderer.material = material ;///load the material if set
		
		meshFilter.mesh = mesh;	
	}
	
	
    public virtual void  closeDraw (){
        // Moves to a fresh slot only once. Further calls before the next updateVerts do nothing,
        // because resetLoc stays true until that call clears it.
        if (resetLoc == false)
        {
            currentDrawId = currentDrawId + 1;
            if (currentDrawId >= segments.Length)
            {
                currentDrawId = 0;
            }
            resetLoc = true;
        }
    }}
