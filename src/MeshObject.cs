/*
 * Builds a single mesh that holds one textured quad per SpriteDefinition. Each quad has four
 * vertices and two triangles. The quads take their size and atlas UVs from the QuadManager, and
 * all lightmap UVs span the whole 0 to 1 square. Call init first, because it creates the renderer,
 * filter and mesh that the other methods use. populateMesh then lays out every sprite. Later, the
 * update methods can rewrite one sprite's block of vertices or UVs and optionally push the array
 * back into the mesh.
 */
using UnityEngine;

[System.Serializable]
public class MeshObject : MonoBehaviour {
	

	private MeshRenderer meshRenderer;
	private Mesh mesh;
	private MeshFilter meshFilter;
	
	protected Vector3 upVect = new Vector3(0,0,1);
	protected Vector3 xVect = new Vector3(1,0,0);
	protected Vector3 yVect = new Vector3(0,1,0);
	
	/// <summary>
	/// Each entry owns four consecutive vertex slots once populateMesh has run; entry i uses slots
	/// 4i to 4i+3.
	/// </summary>
	public SpriteDefinition[] letters;
	
	protected Vector3[] displayVertices;
	protected Vector2[] displayUV;
	protected Vector2[] lightMapUV;
	protected int[] displaytriangles;
	
	public QuadManager quadManager;
	
	/// <summary>
	/// Reuses an existing MeshRenderer or MeshFilter when one is present and adds one only when it
	/// is missing. It then assigns a new empty mesh, which populateMesh fills.
	/// </summary>
	public virtual void init () {
		
		if(gameObject.GetComponent(typeof(MeshRenderer)) == null)
				meshRenderer = (MeshRenderer) gameObject.AddComponent(typeof(MeshRenderer));
		else
			meshRenderer = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		if(gameObject.GetComponent(typeof(MeshFilter)) == null)
			meshFilter = (MeshFilter) gameObject.AddComponent(typeof(MeshFilter));
		else
			meshFilter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		mesh = new Mesh();
		meshFilter.mesh = mesh;
	
	}
	
	public virtual bool hasMesh(){
		return 	mesh != null;
	}
	
	public virtual void DestroyObjects () {
	
	}
	
	// material can be applied by controller or by this script as default
	public virtual void setMaterial( Material material){
		meshRenderer.material = material;
	}
 	
	/// <summary>
	/// Rebuilds every array from scratch, so it must run again whenever letters are added or
	/// removed. For three letters it makes 12 vertices and 18 triangle indices.
	/// </summary>
	public virtual void populateMesh() {
		
		int	letterCount = letters.Length;
		int	numVerts = letterCount * 4;
		
		displayVertices = new Vector3[numVerts];
		int index = 0;
		int triindex = 0;
		
		displayUV = new Vector2[numVerts];
		lightMapUV = new Vector2[numVerts];
		int	tri = letterCount * (2 * 3);
		
		int[] displaytriangles = new int[tri];
		
		Vector3[] normals = new Vector3[numVerts];
		for( int i = 0; i < letterCount; i++) {
			SpriteDefinition	letter = letters[i];
			
			// Sprites that use letter width take the manager's display size. With the manager's
			// default values that is 50 times 0.005, or 0.25 wide, and 73 times 0.005, or 0.365
			// high.
			if(letter.useLetterWidth){
				letter.aWidth = quadManager.getDisplayWidth();
				letter.aHeight = quadManager.getDisplayHeight();
			}
			
			// These indices tie the sprite to its slots in the shared arrays, so the second sprite
			// gets A=4 through D=7.
			letter.A = index;
			letter.B = index + 1;
			letter.C = index + 2;
			letter.D = index + 3;
			
			// The update methods below write only when isInited is true, so it has to be set
			// before they are called.
			letter.isInited = true;
			
			// Sprites made with createShapeSprite look up their UVs by id; the others look them up
			// by their letter string.
			if( !letter.updateById)
				updateSpriteLetter(letter,false);
			else
				updateSpriteID(letter,false);
				
			// The update calls pass false because the arrays are handed to the mesh all together
			// after the loop.
			updateLightMap(letter,false);
			
			updateSpritePosition(letter,false);
			
			normals[index] = letter.upVector;
			normals[index + 1] = letter.upVector;
			normals[index + 2] = letter.upVector;
			normals[index + 3] = letter.upVector;
			
			index += 4;
			
			// The quad is split into triangles A,B,C and C,B,D, which share the B to C diagonal. A
			// is the bottom-left corner, B bottom-right, C top-left and D top-right.
			displaytriangles[triindex] = letter.A;
			triindex++;
			displaytriangles[triindex] = letter.B;
			triindex++;
			displaytriangles[triindex] = letter.C;
			triindex++;
			displaytriangles[triindex] = letter.C;
			triindex++;
			displaytriangles[triindex] = letter.B;
			triindex++;
			displaytriangles[triindex] = letter.D;
			triindex++;
			
			letter.isInited = true;
		}
		
		Color[] color = new Color[numVerts];
		for( int i = 0; i < numVerts; i++)
				color[i] = Color.white;
		
		if(mesh == null)
			mesh = new Mesh();
			
		// Clear comes before assignment so that new arrays of a different length do not clash with
		// the old triangles.
		mesh.Clear();
		mesh.vertices = displayVertices;
		mesh.uv = displayUV;
		mesh.uv2 = lightMapUV;
		mesh.triangles = displaytriangles;
		mesh.normals = normals;
		mesh.colors = color;
		mesh.RecalculateBounds();
		
		meshFilter.mesh = mesh;
		
	}
	
	public virtual void updateSpriteLetter( SpriteDefinition letter){
		updateSpriteLetter(letter, true);
	}
	
	/// <summary>
	/// With the default rect each sprite gets lightmap UVs (0,0), (1,0), (0,1) and (1,1) at A, B, C
	/// and D.
	/// </summary>
	public virtual void updateLightMap(SpriteDefinition letter, Rect arect, bool forceMeshUpdate) {
		//places a spritedef's light map onto the lightmap UV's
		if(letter.isInited){
			UVQuad	quad = new UVQuad();
			quad.fastMap(arect.x, arect.y, arect.width, arect.height);
			if( quad != null) {
				lightMapUV[letter.A] = quad.A;
				lightMapUV[letter.B] = quad.B;
				lightMapUV[letter.C] = quad.C;
				lightMapUV[letter.D] = quad.D;
				if(forceMeshUpdate)
					mesh.uv2 = lightMapUV;
			}
		}
	}
	
	public virtual void updateLightMap(SpriteDefinition letter, bool forceMeshUpdate) {
	
		updateLightMap(letter, new Rect(0,0,1,1), forceMeshUpdate);
	
	}
	
	/// <summary>
	/// Writes nothing until populateMesh has run for this sprite, or when the manager returns no
	/// quad for the letter. The base QuadManager always returns null here.
	/// </summary>
	public virtual void updateSpriteLetter( SpriteDefinition letter, bool forceMeshUpdate) {
		
		if(letter.isInited){
			
			UVQuad	quad = quadManager.getLetterQuad(letter.letter);
			
			if( quad != null) {
				
				displayUV[letter.A] = quad.A;
				displayUV[letter.B] = quad.B;
				displayUV[letter.C] = quad.C;
				displayUV[letter.D] = quad.D;
				
				if(forceMeshUpdate)
					mesh.uv = displayUV;
					
			}
		}
	
	}
	
	public virtual void updateSpriteID( SpriteDefinition letter){
		updateSpriteID(letter, true);
	}
 	
	/// <summary>
	/// With forceMeshUpdate true, this pushes the whole UV array into the mesh. The id is resolved
	/// by QuadManager.getIDQuad, which falls back to entry 0 for ids that are too large.
	/// </summary>
	public virtual void updateSpriteID( SpriteDefinition letter, bool forceMeshUpdate) {
		
		if(letter.isInited){
			
			UVQuad	quad = quadManager.getIDQuad(letter.id);
			
			if( quad != null) {
				
				displayUV[letter.A] = quad.A;
				displayUV[letter.B] = quad.B;
				displayUV[letter.C] = quad.C;
				displayUV[letter.D] = quad.D;
				
				if(forceMeshUpdate)
					mesh.uv = displayUV;
					
			}
		}
	
	}
	
	public virtual void updateSpritePosition(SpriteDefinition letter) {
		updateSpritePosition(letter, true);
	}
	
	/// <summary>
	/// Use this after changing a sprite's position, scale or size; the corners are recalculated
	/// from those fields.
	/// </summary>
	public virtual void updateSpritePosition(SpriteDefinition letter, bool forceMeshUpdate) {
		
		if(letter.isInited){
			
			displayVertices[letter.A] = letter.getAPos();
			displayVertices[letter.B] = letter.getBPos();
			displayVertices[letter.C] = letter.getCPos();
			displayVertices[letter.D] = letter.getDPos();
			
			if(forceMeshUpdate)
				mesh.vertices = displayVertices;
				
		}
	
	}
	
	/// <summary>
	/// Makes a sprite with an explicit size whose UVs come from its id. The returned sprite is not
	/// added to letters; it is placed in the mesh only once it is in that array and populateMesh
	/// runs.
	/// </summary>
	public virtual	SpriteDefinition createShapeSprite(int id, Vector3 pos, float scale, float tWidth, float tHeight) {
		
		SpriteDefinition	newLetter = new SpriteDefinition();
		newLetter.id = id;
		newLetter.scale = scale;
		newLetter.position = pos;
		newLetter.aWidth = tWidth;
		newLetter.aHeight = tHeight;
		newLetter.updateById = true;
		newLetter.useLetterWidth = false;
		return newLetter;
		
	}
		
	/// <summary>
	/// Keeps the default flags, so the size comes from the manager and the UVs come from the
	/// letter.
	/// </summary>
	public virtual	SpriteDefinition createLetterSprite(string letter, Vector3 pos, float scale) {
	
		SpriteDefinition	newLetter = new SpriteDefinition();
		newLetter.letter = letter;
		newLetter.scale = scale;
		newLetter.position = pos;
		return newLetter;
	
	}
	
}

/// <summary>
/// Holds one quad's placement and its four vertex indices into the owning MeshObject's arrays. The
/// default indices 0 to 3 are overwritten by populateMesh.
/// </summary>
[System.Serializable]
public class SpriteDefinition {
	
	public	int	A;
	public	int	B = 1;
	public	int	C = 2;
	public	int	D = 3;
	
	public	string	letter = "a";
	
	public	int 	id;
	public 	bool	updateById;
	
	public	float	scale = 1;
	
	public	Vector3	position = new Vector3(0,0,0);
	
	/// <summary>
	/// This is copied into all four normals. It points along z while the corners spread along
	/// xVector and yVector.
	/// </summary>
	public Vector3	upVector = new Vector3(0,0,1);
	public Vector3 	xVector = new Vector3(1,0,0);
	public Vector3 	yVector = new Vector3(0,1,0);
	
	public	float	aWidth;
	public	float	aHeight;
	
	public	bool	isInited = false;
	
	public	bool	useLetterWidth = true;
	
	/// <summary>
	/// Returns the bottom-left corner, half the scaled size away from the centre on each axis. With
	/// position at the origin, a width of 0.25, a height of 0.365 and a scale of 1, this gives
	/// (-0.125, -0.1825, 0).
	/// </summary>
	public virtual Vector3 getAPos(){
		return position - (xVector * aWidth * scale * 0.5f) - (yVector * aHeight * scale * 0.5f);
	}
	
	public virtual Vector3 getBPos(){
		return position + (xVector * aWidth * scale * 0.5f) - (yVector * aHeight * scale * 0.5f);
	}
	
	public virtual Vector3 getCPos(){
		return position - (xVector * aWidth * scale * 0.5f) + (yVector * aHeight * scale * 0.5f);
	}
	
	public virtual Vector3 getDPos(){
		return position + (xVector * aWidth * scale * 0.5f) + (yVector * aHeight * scale * 0.5f);
	}
	
}
