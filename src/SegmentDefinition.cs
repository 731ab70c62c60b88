using UnityEngine;

/// <summary>
/// Default vertex ids 0 to 3 and UVs at the corners of the 0..1 square, in the same A, B, C, D
/// order as the quad classes.
/// </summary>
[System.Serializable]
public class SegmentDefinition {
  //entire numbering system
  public		int[]	normalids;
  
  //vert ids
  public		int	A;
  public		int	B = 1;
  public		int	C = 2;
  public		int	D = 3;
  
  //uv ids
  public		Vector2	UVA = new Vector2(0,0);
  public		Vector2	UVB = new Vector2(1,0);
  public		Vector2	UVC = new Vector2(0,1);
  public		Vector2	UVD = new Vector2(1,1);
  
  public		fjLetterController	letterController;
  
  public		Vector3	startCenter = new Vector3(0,0,0);
  public		Vector3	endCenter = new Vector3(0,0,0);
  
  //items sticking out the side of roads
  public		Vector3	startSide = new Vector3(0,0,0);
  public		Vector3	endSide = new Vector3(0,0,0);
  
}
