/*
 * Lays out a string as letter sprites through a TextModel on the same object, whose glyph sizes
 * come from the TextManager on resourceDefinition. Awake picks a resource prefab by material name
 * when none is set, or else creates the model at once; Start then draws either unconditionally or
 * only when the model has no mesh yet. DrawText places visible characters one after another along
 * negative x from relativeLoc, treats spaces as gaps, shifts the run for alignment and fills the
 * mesh. GetWordWidth and getSpaceWidth measure text with the same widths and kerning, and
 * TextDisplayParagraph uses them to break lines.
 */
using UnityEngine;
 
[System.Serializable]
public class TextDisplay : MonoBehaviour
{
	/// <summary>
	/// Set by makeTextModel; GetWordWidth, getSpaceWidth and setLightUV use it without a null
	/// check, so makeTextModel must have run first.
	/// </summary>
	TextModel textModel;
	public TextChunkAlign align = TextChunkAlign.LEFT;
	public Material material;
 
	public string displayText = "text";
	public float drawScale=1.0f;
 
	public float kerning;
	public Vector3 relativeLoc = new Vector3(0,0,0);
 
	public GameObject resourceDefinition;
 
	public bool drawOnAwake = false;
 
	Vector3 xVect = new Vector3(1, 0, 0);
	Vector3 yVect = new Vector3(0, 1, 0);
	Vector3 zVect = new Vector3(0, 0, 1);
 
	bool isStarted = false;
 
	/// <summary>
	/// Last string drawn; init and makeTextModel empty it.
	/// </summary>
	string drawnText = string.Empty;
 
	public virtual void Awake()
	{ 
		// Without a material no prefab is looked up and no model is made, and DrawText returns
		// early as well.
		if( material==null) return;
 
		// When the prefab is loaded here no model is made yet; Start or DrawText creates it later.
		if(resourceDefinition==null)
		{ 
			string matName = material.name;
			if(matName=="MyriadPro" || matName == "MyriadGoldMaterial")
			{	resourceDefinition = Resources.Load("_textDisplayMyriadPro") as GameObject; } 
			else if(matName=="bombasticMaterial")
			{	resourceDefinition = Resources.Load("_textDisplayBombastic") as GameObject; 	} 
			else if(matName=="ScoreNumberMaterial")
			{ resourceDefinition = Resources.Load("_textDisplayScoreNumbers") as GameObject; } 
			else if(matName=="monsterTokenText")
			{ resourceDefinition = Resources.Load("_textDisplayTokens") as GameObject; } 
			else if(matName=="appleNumbersMat")
			{ resourceDefinition = Resources.Load("_textDisplayAppleNumbers") as GameObject; } 
		} else {
			drawnText = string.Empty;
			makeTextModel( );
		}
	}
 
 
 
	public virtual void makeTextModel()
	{
		// Reuses a TextModel already on the object rather than adding a second one.
		if( gameObject.GetComponent(typeof(TextModel)) ==null) textModel = gameObject.AddComponent(typeof(TextModel)) as TextModel;
		else textModel = gameObject.GetComponent(typeof(TextModel)) as TextModel;	
 
		// The model takes the TextManager from this prefab in its init, but only if it has no quad
		// manager yet.
		textModel.resourceGameObject = resourceDefinition;		
		drawnText = string.Empty;
	}
 
	public virtual void Start()
	{ 	
		// drawOnAwake forces a draw; otherwise the text is drawn only when hasMesh reports false,
		// so a model that already has a mesh is left as it is.
		if(drawOnAwake) {
			init();
			DrawText(displayText);
		} 
		else { // hers is for asynchronously loading objects	
 
			if( textModel == null)
				makeTextModel();
 
			if(!textModel.hasMesh() ) {
				init();
				DrawText(displayText);
			}
		}
 
	}
 
	/** call to update the font information if added after text has already happened/ initted */
	public virtual void resetModel() {
		// Clears the manager's built rects and removes the old model so the next init reads glyph
		// data from the current resourceDefinition and material.
		isStarted =false;
 
		if(resourceDefinition==null) return;
		if(material==null) return;
 
		if( gameObject.GetComponent(typeof(TextModel)) !=null) {
			TextManager tm = resourceDefinition.GetComponent(typeof(TextManager)) as TextManager;
			tm.unMakeRects();
 
			textModel = gameObject.GetComponent(typeof(TextModel)) as TextModel;
			textModel.DestroyObjects();
 
			// DestroyImmediate removes the component at once, so makeTextModel below adds a new
			// TextModel instead of finding the old one.
			DestroyImmediate(textModel);
		}	
 
		makeTextModel();
		init();
	}
 
	public virtual void init()
	{
		drawnText =string.Empty;
 
		if(textModel!=null) {			
			textModel.init();
			textModel.setMaterial(material);
		}
	}
 
	/// <summary>
	/// Needs textModel to exist already.
	/// </summary>
	public virtual void setLightUV(Rect arect) {
 
	 	if(textModel.letters != null && textModel.letters.Length > 0) { 
		 	// Only the first letter's sprite is passed with the light-map rect; a text with no
		 	// letters has none to pass.
		 	SpriteDefinition sprite = textModel.letters[0];
		 	textModel.updateLightMap(sprite, arect, true);
		}
	}
 
	public virtual void DrawTextEditor(string text)
	{
		drawnText =string.Empty;
		DrawText(text);
	}
 
	/* predicts width of a word before printing it to screen */
	public virtual float GetWordWidth(string word, float scale)
	{
		float returnWidth=0.0f;
		int l = word.Length;
 
		// Every letter adds kerning plus its scaled width, the last one included; e.g. "ab" with
		// kerning 0.1 and scaled widths 0.5 and 0.4 gives 1.1.
		for(int i=0; i < l; ++i)
		{
			string letter = "" + word[i];			
 
			returnWidth+=kerning;		
			returnWidth+=scale*textModel.getWidth(letter);	
		}
 
 
		return returnWidth;
	}
	public virtual float getSpaceWidth(float scale)
	{
		// One space plus one kerning step, the gap SplitToLines counts after each word.
		return scale*textModel.getSpaceWidth()+kerning;
	}
 
	public virtual void DrawText(string text)
	{ 
 
		// Nothing is drawn without a prefab, a material or a quad manager on the model.
		if(resourceDefinition==null) return;
		if(material==null) return;
 
		if(textModel==null ) makeTextModel();
		if(textModel.quadManager==null) return;
 
		// Cleared so a later Start no longer draws unconditionally but only when the model has no
		// mesh.
		drawOnAwake = false;
 
		init();
 
		displayText = text;
 
		// init above has just emptied drawnText, so this test passes on every call and each
		// DrawText rebuilds the letters.
		if(displayText != drawnText || drawnText==string.Empty) {
			int length = displayText.Length;
			int total = 0;
			int i =0;
 
			// Only non-space characters get a sprite, so letters has one slot per visible
			// character.
			for(i=0; i < length; ++i)
			{
				if( ("" + displayText[i]) != " ") total ++;
			}
 
			string first = "i";
			string last = "i";
			string currChar = string.Empty;
 
			int actualIndex = 0;
 
			float scaleWidth = 0.0f;
 
			textModel.letters = new SpriteDefinition[total];
 
			Vector3 drawLoc = this.relativeLoc;
			// The first letter starts half a scaled glyph display width along negative x from
			// relativeLoc; each later one moves further along negative x.
			drawLoc -= drawScale*xVect*0.5f*textModel.quadManager.getDisplayWidth();
 
			float kernPer=0; 
			for(i = 0;i  < length; ++i)
			{
				currChar = "" + displayText[i];
 
				if(i==0) first = currChar;
 
				// The last character adds no kerning, so "ab" advances widthA + kerning + widthB.
				kernPer  = kerning;
				if(i == 0 && length <=1) kernPer=0;
				if(i == length-1) {
					kernPer =0;
					last=currChar;
				}
 
				// A space makes no sprite but still advances drawLoc and counts toward scaleWidth.
				if( currChar == " "){
					drawLoc = drawLoc - xVect*drawScale*textModel.getSpaceWidth() - xVect*kernPer;
					scaleWidth+=drawScale*textModel.getSpaceWidth()+kernPer;
				}
				else {
 
					float shift =  textModel.getLetterShift(currChar)*drawScale;
 
					textModel.letters[actualIndex] = textModel.createLetterSprite(currChar, drawLoc, drawScale);
					drawLoc = drawLoc - xVect*drawScale*textModel.getWidth(currChar)- xVect*kernPer;
					scaleWidth+=drawScale*textModel.getWidth(currChar)+kernPer;
					actualIndex++;
 
				}
			}
 
			// scaleWidth is the run's full advance; since letters ran along negative x, RIGHT
			// shifts them back by all of it and CENTER by half, e.g. 2 and 1 for a width of 2.
			switch(align)
			{
			case TextChunkAlign.LEFT:
					//  do nothing
					break;
			case TextChunkAlign.RIGHT:
					// move right
					for(i = 0; i < textModel.letters.Length; ++i)
					{
						textModel.letters[i].position += scaleWidth*xVect;
					} 
					break;
			case TextChunkAlign.CENTER:
					for(i = 0; i < textModel.letters.Length; ++i)
					{
						textModel.letters[i].position += scaleWidth*xVect*0.5f;
					}
					break;
			}
 
			textModel.populateMesh();
			drawnText = displayText;
		}
	}
}
