/*
 * Converts the pixel size of one atlas cell into a world size and hands out UVQuads by letter or
 * by numeric id. The id lookup builds the quad table lazily through forceUVRects and MakeUVRects.
 * UVQuad turns a pixel rect or a direct UV rect into four corner coordinates.
 */
using UnityEngine;

[System.Serializable]
public class QuadManager : MonoBehaviour {
	
	public float textureSize = 512;
	public float letterWidth = 50;
	public float letterHeight = 73;
	public int cols = 10;
	public int rows = 7;
	public float worldScale = 0.005f;
	
	protected bool madeRects = false;
	protected	UVQuad[] uvQuads;
	
	public virtual void Start() {
		
	}
	
	public virtual float getDisplayWidth() {
		return letterWidth * worldScale;
	}
	
	public virtual float getDisplayHeight() {
		return letterHeight * worldScale;
	}
	public virtual float getWidth(){
		return letterWidth;
	}
	
	public virtual float getHeight(){
		return letterHeight;
	}
	
	public virtual UVQuad getLetterQuad(string str) {
		return null;
	}
	
	public virtual UVQuad getIDQuad(int i) {
		forceUVRects();
		// Ids at or past the end of the table fall back to entry 0.
		if(i >= uvQuads.Length) i = 0;
		return uvQuads[i];
	}
	
	public virtual void forceUVRects() {
		// MakeUVRects is called only while madeRects is false.
		if( !madeRects) MakeUVRects();
	}
	
	public virtual void MakeUVRects() {
		
	}
	
	public virtual float getLetterPercent(string str) {
			return 0;
	}
	
	public virtual float getSpacePercent() {
			return 0;
	}
	
}

[System.Serializable]
public class UVQuad {
	
	public Vector2 A = new Vector2(0,0);
	public Vector2 B = new Vector2(0,0);
	public Vector2 C = new Vector2(0,0);
	public Vector2 D = new Vector2(0,0);
	
	public float width;
	public float height;
	
	/// <summary>
	/// Flips the pixel rect's y so that it counts from the bottom of the texture. For x=50, y=0,
	/// width=50 and height=73 on a 512 texture, A becomes (100/512, 439/512) and D becomes (50/512,
	/// 1). A and C take the right edge and B and D take the left.
	/// </summary>
	public virtual void updateQuadFromRect(Rect rt, float textureSize) {
		A.x = (rt.x + rt.width) / textureSize;
		A.y = (textureSize - (rt.y + rt.height)) / textureSize;
		B.x = rt.x / textureSize;
		B.y = (textureSize - (rt.y + rt.height)) / textureSize;
		C.x = (rt.x + rt.width) / textureSize;
		C.y = (textureSize - (rt.y)) / textureSize;
		D.x = rt.x / textureSize;
		D.y = (textureSize - (rt.y)) / textureSize;
		
		width = B.x - A.x;
		height = C.y - A.y;
				
	}
	/// <summary>
	/// Uses the same corner order as SpriteDefinition, starting at bottom-left A and ending at
	/// top-right D, with no pixel conversion.
	/// </summary>
	public virtual void fastMap(float ax, float ay, float awidth, float aheight) {
		A.x = ax;
		A.y = ay;
		B.x = ax + awidth;
		B.y = ay;
		C.x = ax;
		C.y = ay + aheight;
		D.x = ax + awidth;
		D.y = ay + aheight;
				
		width = B.x - A.x;
		height = C.y - A.y;
				
	}
	
}
