/*
 * Maps each character of letters to a grid cell of a font texture and to a width factor.
 * MakeUVRects walks the grid row by row, making a rect and UVQuad per cell, so the k-th character
 * of letters uses the k-th cell and the k-th factor. Factors come from the '|' separated factors
 * string, parsed with the invariant culture, or are all 1.0 when useFullWidth is set. Characters
 * not in letters get width 0, a null quad or index -1.
 */
using UnityEngine;
 
[System.Serializable]
public class TextManager : QuadManager {
  private Rect[] uvRects;
 
  private float[] widthPer;
  public string letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@%?+=',.";
  public string spaceWidth = "n";
	public string factors = "0.8|0.7|0.66|0.7|0.68|0.66|0.62|0.7|0.4|0.55|0.68|0.66|0.75|0.7|0.85|0.66|0.82|0.66|0.64|0.64|0.72|0.74|0.95|0.66|0.66|0.72|0.8|0.7|0.66|0.7|0.68|0.66|0.62|0.7|0.4|0.55|0.68|0.66|0.75|0.7|0.85|0.66|0.82|0.66|0.64|0.64|0.72|0.74|0.95|0.66|0.66|0.72|0.74|0.48|0.72|0.7|0.68|0.72|0.7|0.68|0.7|0.7|0.4|1|1|1|0.66|0.66|1|1|1"; 
  private string[] widthFactors;
  public bool useFullWidth=false;
 
 
  public virtual void Awake()
  {
	// Falls back to the first listed character when spaceWidth names none in letters.
	int index = letters.IndexOf(spaceWidth);
	if (index <0) spaceWidth = ""+letters[0];
  }
 
  public override void Start()
  {
	base.Start();
  }
 
	public virtual void unMakeRects() {
		madeRects = false;
	}
 
  public override void MakeUVRects()
  {
	var len = letters.Length;
 
	if(!useFullWidth)	widthFactors = factors.Split(new char[]{ '|' });
	else {
		widthFactors = new string[len];
		for(var k =0; k < len; ++k) widthFactors[k] = "1.0";
	}
 
	uvRects = new Rect[len];
	uvQuads = new UVQuad[len];
	widthPer = new float[len];
 
	var count = 0;
	var realx = 0;
	var realy = 0;
 
	for(var x=0; x < rows; ++x)
	{
		for (var y=0; y <cols; ++y)
		{
			// Column y gives the horizontal offset and row x the vertical, truncated to whole
			// pixels; e.g. row 1, column 2 starts at (2*letterWidth, letterHeight).
			realx = (int)(y*letterWidth);
			realy = (int)(x*letterHeight);
			uvRects[count] = new Rect(realx,realy, letterWidth, letterHeight);
			uvQuads[count] = new UVQuad();
			uvQuads[count].updateQuadFromRect(uvRects[count], textureSize); 
			count ++;
		}
	}
 
	madeRects = true;
  }
 
  public virtual float letterSpace(int id)
  {
	  // E.g. factor 0.5 with letterWidth 64 gives 32.
	  var factor = float.Parse(widthFactors[id], System.Globalization.CultureInfo.InvariantCulture);
	  return letterWidth*factor;
  }
 
  public override float getSpacePercent()
  { 
    return getLetterPercent(spaceWidth);
  }
 
	public override float getLetterPercent(string str)
	{
		// Only the first character of str is looked up; the factor returned is a fraction of the
		// full glyph width, and 0 for a character not in letters.
		forceUVRects();
 
		int i=0;
 
	 	var index = letters.IndexOf(str[i]);
		if(index<0) return 0;
		else {
			var factor = float.Parse(widthFactors[index], System.Globalization.CultureInfo.InvariantCulture);
		    return factor;
		}
  	}
 
 
  public virtual float[] getRectUV(int id)
  {
	 var returnArr = new float[4];
	 var aRect = uvRects[id];
 
		returnArr[0]=aRect.x;
		returnArr[1]=aRect.y;
		returnArr[2]=aRect.width;
		returnArr[3]=aRect.height;				
 
	 return returnArr;
  }
 
 
  public virtual int[] getUVArray(string str)
  {
	 var len = str.Length;
 
	 var returnArr = new int[len];
 
	for(var i=0; i < len;++i)
	{
 		// -1 for characters not in letters.
 		var id = letters.IndexOf(str[i]);
		returnArr[i]=id;		
	}
 
    return returnArr;
  }
 
 
  public override UVQuad getLetterQuad(string str)
	{
		int len = str.Length;
 
		UVQuad returnQuad = null;
		int i=0;
 
		var index = letters.IndexOf(str[i]);
 
		if(index >-1) {
			returnQuad = uvQuads[index];
		}
		else return null;
 
		return returnQuad;
	}
 
  public virtual UVQuad[] getLetterQuads(string str)
	{
		int len = str.Length; 
		var returnArr = new UVQuad[len];
 
		for(var i=0; i < len;++i)
		{
 			var index = letters.IndexOf(str[i]);
			// Characters not in letters leave null in their slot.
			if(index > -1) returnArr[i]= uvQuads[index];
		}
 
		return returnArr;
	}
 
 
  public virtual UVQuad getQuad(int id)
  {
	 forceUVRects();
    return uvQuads[id];
  }
 
  public virtual bool isValid(int i)
  {
    return (i>=0 && i < letters.Length);
  }
}
