/*
 * Splits a string into lines of similar width and draws each through a TextDisplay: myText draws
 * the first line and clones of its GameObject, each lineSpacing lower, draw the rest. Widths are
 * measured with myText's word and space widths at drawScale. If the widest line exceeds a limit
 * taken from the horizontal distance between bottomLeft and topRight, scaleTarget is shrunk
 * uniformly to fit; otherwise it is reset to unit scale. Clones from the previous split are
 * destroyed before new ones are made.
 */
using UnityEngine;
using System.Collections.Generic;
 
[System.Serializable]
public class TextDisplayParagraph : MonoBehaviour
{
 
	public TextDisplay myText;
	public Transform bottomLeft;  
	public Transform topRight;
 
	public float maxDrawSize=0.2f;
	public float minDrawSize=0.1f;
 
	public int maxLines = 3;
	public float lineSpacing = 1.6f;
	float maximumWidth;
	float cropWidth = 11.0f;
	public float drawScale = 0.035f;
	public float maxCropWidth = 21;
	public string displayText = "some example text that is descriptive about something";
	public float lineWidth=1;
	public Transform scaleTarget;
 
	public bool forceDraw = false;

	// the line copies made by the last split, destroyed before the next one makes its own
	List<GameObject> lineCopies = new List<GameObject>();
 
	public virtual void Start()
	{
 
		 // The limit is 1.8 times the corner distance with height ignored; e.g. corners (0,0,0)
		 // and (3,2,4) are 5 apart, giving 9.
		 maximumWidth = 1.8f*Vector3.Distance(
		 				new Vector3(bottomLeft.position.x, 0, bottomLeft.position.z),
		 				new Vector3(topRight.position.x, 0, topRight.position.z));
 
		 if(forceDraw) updateText(displayText);
	}
 
 
 
	public virtual void updateText(string txt)
	{
		maximumWidth = 1.8f*Vector3.Distance(
		 				new Vector3(bottomLeft.position.x, 0, bottomLeft.position.z),
		 				new Vector3(topRight.position.x, 0, topRight.position.z));
 
		// The line count passed in is only capped by the number of words; the actual number of
		// lines comes from the width below.
		SplitToLines(txt, 3) ;
	}
 
	/** split to chunks by space ' ' */
	public virtual void SplitToLines(string text, int lines)
	{
		var text_seg  = text.Split(new char[]{ ' ' });
 
		// There are no more lines than words, so a single word still gives one line.
		if(lines > text_seg.Length) lines = text_seg.Length;
 
		if(lines <1) return;
 
		float length = 0;
 
		var i = 0;
		for(i = 0; i < text_seg.Length; ++i)
		{
			length+=myText.GetWordWidth(text_seg[i], drawScale)+myText.getSpaceWidth(drawScale);
		}
 
		// break into thirds if > crop
		cropWidth = length/3.0f;	
 
 
		if(cropWidth > maxCropWidth ) cropWidth = maxCropWidth;
 
		myText.transform.localScale = new Vector3(1,1,1);
		var maxSegmentWidth = length;		
 
		// The target width is a third of the total, capped at maxCropWidth; e.g. a total of 30
		// with a cap of 8 gives cropWidth 8 and ceil(3.75) = 4 lines.
		int segments = (int)Mathf.Ceil(length/cropWidth);
		var cropMaxWidth = length/(segments*1.0f);
 
		var charCount = 0;		
		float totalWidth = 0;
 
		var segmentCount =1;
 
		var addString = string.Empty;
		var array_of_lines = new string[segments];
		for(i =0; i < segments; ++i) array_of_lines[i] = "";
 
 
		maxSegmentWidth =0;
 
		for(i = 0;i  < text_seg.Length; ++i)
		{
 
			var next_width = myText.GetWordWidth(text_seg[ i], drawScale);
 
			// A word opens a new line once it would push the current one past 1.2 times cropWidth,
			// except on the last line, which takes every remaining word.
			if(totalWidth+next_width > cropWidth*1.2f && segmentCount!=segments) {
				addString = "";
				segmentCount ++;
				totalWidth = 0;
			}
 
			// add the next word in
			addString+=text_seg[ i]+" ";
			// Each line holds its words, each followed by a space.
			array_of_lines[segmentCount-1]= addString;
 
			totalWidth += next_width+ myText.getSpaceWidth(drawScale);
			if(totalWidth > maxSegmentWidth ) maxSegmentWidth = totalWidth;
		} 
 
		foreach(var copy in lineCopies) Destroy(copy);
		lineCopies.Clear();

		for( i =0; i < segments; ++i)
		{
 
			TextDisplay lineText = null;
			if(i!=0) {	
				// Each copy sits i*lineSpacing lower in world y, under the same parent and with
				// the original's name.
				var lineObject = Instantiate(myText.gameObject, myText.gameObject.transform.position+ new Vector3(0,-i*lineSpacing,0), myText.gameObject.transform.rotation ) as GameObject;
				lineObject.name = myText.gameObject.name;
				lineObject.transform.parent = myText.gameObject.transform.parent;
				lineCopies.Add(lineObject);
				lineText = lineObject.GetComponent(typeof(TextDisplay)) as TextDisplay;
				lineText.displayText=array_of_lines[i];
				lineText.init();
			}
			else lineText = myText;
 
			lineText.DrawText(array_of_lines[i]);
 
		}
 
		// Scales the whole target so the widest line fits; e.g. widest 12 against a limit of 9
		// gives 0.75.
		if(maxSegmentWidth  > maximumWidth ) {
			var percent = maximumWidth/maxSegmentWidth;
			scaleTarget.localScale = new Vector3(percent,percent,percent) ;
		}
		else scaleTarget.localScale = new Vector3(1,1,1);
	}
 
 
}
