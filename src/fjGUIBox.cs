/*
 * Builds a flat nine-slice box mesh. It is a 4 by 4 grid of vertices forming 3 by 3 cells, where
 * the corner cells keep a fixed world size and fixed texture borders and the middle cells stretch.
 * Awake runs initialize, which sets up the renderer, filter and mesh and then calls populateMesh.
 * populateMesh can be called again after margins, insets or worldSize change. The second UV set
 * follows world size divided by uvScale, so it repeats every uvScale units instead of stretching.
 */
using UnityEngine;

[System.Serializable]
public class fjGUIBox : MonoBehaviour{
	
	private MeshRenderer meshRenderer;
	private MeshFilter meshFilter;
	
	protected Mesh mesh;
	protected Vector3[] displayVertices;
	protected Vector2[] displayUV;
	protected Vector2[] displayUV2;
	protected int[] displaytriangles;
	protected Vector3[] normals;
	
	public Material material;
	
	public fjGUIBoxDefinition pixelInset;
	public float marginScale = 0.1f;
	public fjGUIBoxDefinition margin;
	public Rect worldSize;
	public float uvScale = 2;
	
	public Vector3 xVect = new Vector3(1,0,0);
	public Vector3 zVect = new Vector3(0,0,1);
	public Vector3 upVector = new Vector3(0,1,0);
	
	public	bool	useUV2 = true;
	
	public virtual void Awake() {
		initialize();
	}
	/// <summary>
	/// Reuses an existing MeshRenderer or MeshFilter and adds one only when it is missing.
	/// </summary>
	public virtual void initialize() {
		if( gameObject.GetComponent<MeshRenderer>() == null)
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
		else
			meshRenderer = gameObject.GetComponent<MeshRenderer>();
		
		if( gameObject.GetComponent<MeshFilter>() == null)
			meshFilter = gameObject.AddComponent<MeshFilter>();
		else
			meshFilter = gameObject.GetComponent<MeshFilter>();
		
		mesh = new Mesh();
		meshFilter.mesh = mesh;
		
		populateMesh();
	}
	
	public virtual void populateMesh() {
		
		Texture texture = null;
		
		if(material)
				texture = material.mainTexture;
		
		// With no material or texture, the size stays at 1 so the pixel-inset divisions below
		// never divide by zero.
		int	textureWidth = 1;
		int	textureHeight = 1;
		if(texture) {
			textureWidth = texture.width;
			textureHeight = texture.height;
		}
		if(textureHeight < 1)
			textureHeight = 1;
		if(textureWidth < 1)
			textureWidth = 1;
		
		// A 4 by 4 grid of vertices has the index y*4+x, so the corners are 0, 3, 12 and 15.
		int numVerts = 16;
		
		displayVertices = new Vector3[numVerts];
		
		displayUV = new Vector2[numVerts];
		displayUV2 = new Vector2[numVerts];
		normals = new Vector3[numVerts];
		
		// Nine cells with two triangles each need 54 indices.
		int	tri = 6 * (3 * 3);
		
		int[] displaytriangles = new int[tri];
		int index = 0;
		
		Vector3	worldVertex = new Vector3(0,0,0);
		Vector2	px = new Vector2(0,0);
		
		//X values
		float[] widths = new float[3];
		float[] heights = new float[3];
		
		// With margins of 5, a marginScale of 0.1 and a worldSize width of 4, the column widths
		// are 0.5, 3 and 0.5.
		widths[0] = margin.left * marginScale;
		widths[1] = worldSize.width - (margin.left + margin.right) * marginScale;
		widths[2] = margin.right * marginScale;
		
		heights[0] = margin.top * marginScale;
		heights[1] = worldSize.height - (margin.top + margin.bottom) * marginScale;
		heights[2] = margin.bottom * marginScale;
		
		//UV values
		float[] uvxs = new float[3];
		float[] uvys = new float[3];
		
		// The inset pixels become UV fractions. On a 64-pixel texture with insets of 5, the
		// fractions are about 0.078, 0.844 and 0.078.
		uvxs[0] = pixelInset.left / textureWidth;
		uvxs[1] = (textureWidth - pixelInset.left - pixelInset.right) / textureWidth;
		uvxs[2] = pixelInset.right / textureWidth;
		uvys[0] = pixelInset.top / textureHeight;
		uvys[1] = (textureHeight - pixelInset.top - pixelInset.bottom) / textureHeight;
		uvys[2] = pixelInset.bottom / textureHeight;
		
		//UV2 values
		Vector2	puv2 = new Vector2(0,0);
		float[] uv2widths = new float[3];
		float[] uv2heights = new float[3];
		// With the widths 0.5, 3 and 0.5 and a uvScale of 2, the second UV widths are 0.25, 1.5
		// and 0.25.
		uv2widths[0] = (margin.left * marginScale) / uvScale;
		uv2widths[1] = (worldSize.width - (margin.left + margin.right) * marginScale) / uvScale;
		uv2widths[2] = (margin.right * marginScale) / uvScale;
		uv2heights[0] = (margin.top * marginScale) / uvScale;
		uv2heights[1] = (worldSize.height - (margin.top + margin.bottom) * marginScale) / uvScale;
		uv2heights[2] = (margin.bottom * marginScale) / uvScale;
		
		
		for (int y = 0; y < 3; y++)
		{
			// Each row starts again at the left edge. Only the x component is reset, so the
			// accumulated height is kept.
			worldVertex.x = 0;
			px.x = 0;
			puv2.x = 0;
			for (int x = 0; x < 3; x++)
			{
				// These are the cell's bottom-left, bottom-right, top-left and top-right vertices.
				// Corners shared with a neighbouring cell are written twice with equal values.
				int aa = y * 4 + x + 0;
				int ab = y * 4 + x + 1;
				int ac = (y + 1) * 4 + x + 0;
				int ad = (y + 1) * 4 + x + 1;
				
				normals[aa] = zVect;
				normals[ab] = zVect;
				normals[ac] = zVect;
				normals[ad] = zVect;
				
				float aw = widths[x];
				float ah = heights[y];
				float uvw = uvxs[x];
				float uvh = uvys[y];
				float uv2w = uv2widths[x];
				float uv2h = uv2heights[y];
				
				displayVertices[aa] = worldVertex;
				displayVertices[ab] = worldVertex + (xVect * aw);
				displayVertices[ac] = worldVertex + (upVector * ah);
				displayVertices[ad] = worldVertex + (xVect * aw) + (upVector * ah);
				
				displayUV[aa] = px;
				displayUV[ab] = px + (new Vector2(1,0) * uvw);
				displayUV[ac] = px + (new Vector2(0,1) * uvh);
				displayUV[ad] = px + (new Vector2(1,0) * uvw) + (new Vector2(0,1) * uvh);
				
				displayUV2[aa] = puv2;
				displayUV2[ab] = puv2 + (new Vector2(1,0) * uv2w);
				displayUV2[ac] = puv2 + (new Vector2(0,1) * uv2h);
				displayUV2[ad] = puv2 + (new Vector2(1,0) * uv2w) + (new Vector2(0,1) * uv2h);
				
				// The two triangles ab,aa,ad and ad,aa,ac split the cell along its aa to ad
				// diagonal.
				displaytriangles[index] = ab;
				index++;
				displaytriangles[index] = aa;
				index++;
				displaytriangles[index] = ad;
				index++;
				displaytriangles[index] = ad;
				index++;
				displaytriangles[index] = aa;
				index++;
				displaytriangles[index] = ac;
				index++;
				
				// Moves the running position to the start of the next column in all three
				// coordinate spaces.
				px.x = px.x + uvxs[x];
				puv2.x = puv2.x + uv2widths[x];
				worldVertex += (xVect * widths[x]);
			}
			px.y = px.y + uvys[y];
			puv2.y = puv2.y + uv2heights[y];
			worldVertex += (upVector * heights[y]);
		}
		
		Color[] color = new Color[numVerts];
		for( int i = 0; i < numVerts; i++)
				color[i] = Color.white;
		
		mesh.Clear();
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		if(useUV2)
			mesh.uv2 = displayUV2;
		mesh.triangles = displaytriangles;
		mesh.normals = normals;
		mesh.colors = color;
		mesh.RecalculateBounds();
		
		// Keeps whatever material the renderer already has when none is assigned here.
		if(material != null)
				meshRenderer.material = material;
		meshFilter.mesh = mesh;
		
	}

}

/// <summary>
/// Gives four edge amounts that fjGUIBox uses both as pixel insets into the texture and, multiplied
/// by marginScale, as world-space margins.
/// </summary>
[System.Serializable]
public class fjGUIBoxDefinition {
	public float left = 5;
	public float right = 5;
	public float top = 5;
	public float bottom = 5;
}
