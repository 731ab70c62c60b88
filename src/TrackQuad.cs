/*
 * Stores four UV corners for a road quad and fills them either with the fixed unit square or from
 * a pixel rect on a square texture.
 */
using UnityEngine;
										
[System.Serializable]
public class TrackQuad {
  
  public	Vector2 A = new Vector2(0,0);
	public	Vector2 B = new Vector2(0,0);
	public	Vector2 C = new Vector2(0,0);
	public	Vector2 D = new Vector2(0,0);
  
  public	float width;
  public	float height;
  
  public virtual void updateQuadFromUV( object ax, object ay, object w, object h) {
  	
  	// Writes the unit square (0,0), (1,0), (0,1) and (1,1) into A to D.
  	A.x = 0;
		A.y = 0;
		B.x = 1;
		B.y = 0;
		C.x = 0;
		C.y = 1;
		D.x = 1;
		D.y = 1;   
  
  }
  
  public virtual void updateQuadFromRect(Rect rt, float textureSize) {

  		// Converts a pixel rect to UVs with y flipped to count from the bottom, giving the right
  		// edge to A and C and the left edge to B and D, just as UVQuad does.
  		A.x = (rt.x + rt.width) / textureSize;
			A.y = (textureSize - ( rt.y + rt.height)) / textureSize;
			B.x = rt.x / textureSize;
			B.y = (textureSize - ( rt.y + rt.height)) / textureSize;
			C.x = (rt.x + rt.width) / textureSize;
			C.y = (textureSize - ( rt.y)) / textureSize;
			D.x = rt.x / textureSize;
			D.y = (textureSize - (rt.y)) / textureSize;
			
			width = B.x - A.x;
			height = C.y - A.y;
				
	}
  
}
