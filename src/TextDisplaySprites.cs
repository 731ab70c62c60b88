/*
 * Lays out a string as a row of sprite objects under one child named "phrase", taking each glyph's
 * sprite and width from a TextSpriteManager. DrawText rebuilds that phrase from scratch: it places
 * letters left to right by their accumulated widths plus kerning, then shifts the whole row for
 * right or centre alignment. Runtime clears use Destroy, while the Editor variants use
 * DestroyImmediate and also rebuild the manager's letter lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextDisplaySprites : MonoBehaviour {
	
	public  SpriteRenderer  letterImage;
	
	public  FJTextChunkAlign  align = FJTextChunkAlign.LEFT ;
	
	public  string  displayText = "text" ;
	public  float  drawScale = 1.0f ;
	public  float  kerning = 0.0f ;
	public  Vector3  relativeLoc = new Vector3 (0 , 0 , 0 );
	public  TextSpriteManager  textSpriteManager;
	public  int  sortOrder;
	public  bool  drawOnAwake;
	
	private  Transform  phrase;
	private  bool  isStarted;
	
	/// <summary>
	/// Holds the text of the last finished layout; DrawText compares against it before creating
	/// letters.
	/// </summary>
	private  string  drawnText = string.Empty ;
	
	public  virtual  void  Awake (){
		CheckForPhrase ();
		if( !textSpriteManager ) return ;
		drawnText = string.Empty ;
	}
	
	/// <summary>
	/// Picks up a "phrase" child left by an earlier layout so it can be cleared later. If several
	/// children match, the last one found is kept.
	/// </summary>
	public  virtual  void  CheckForPhrase (){
		Transform[]  allTransforms  = gameObject.GetComponentsInChildren<Transform> ();
		foreach( Transform trans  in  allTransforms){
			if( trans.gameObject.name == "phrase" ) phrase = trans;
		}
	}
	
	public  virtual  void  Start (){
		if (drawOnAwake)	DrawText (displayText );
	}
	
	public  virtual  void  SetTextManager ( TextSpriteManager  tm ){
		textSpriteManager = tm;
		ClearText ();
		DrawText (displayText );
	}
	
	public  virtual  void  init (){
		ClearText ();
	}
	
	public  virtual  void  SearchForPhrase (){
		Transform[]  allTransforms  = gameObject.GetComponentsInChildren<Transform> ();
		foreach( Transform trans  in  allTransforms){
			if( trans.gameObject.name == "phrase" ) phrase = trans;
		}
	}
	
	public  virtual  void  ClearTextEditor (){
		// Searches the children again when the field is null, so an Editor redraw still removes a
		// phrase left from before.
		if (phrase == null) SearchForPhrase ();
		if (phrase != null)DestroyImmediate (phrase.gameObject);
		if (textSpriteManager) textSpriteManager.init ();
		drawnText = string.Empty ;
	}
	
	public  virtual  void  ClearText (){
		if (phrase != null)Destroy (phrase.gameObject);
		drawnText = string.Empty ;
	}
	
	public  virtual  void  DrawTextEditor ( string  text ){
		ClearTextEditor ();
		DrawText (text );
	}
	
	public  virtual  float  getSpaceWidth ( float  scale ){
		return 1.0f ;
	}
	
	public  virtual  void  DrawText ( string  text ){
		if( !textSpriteManager ) {
			Debug.Log ("WARNING NO textSpriteManager" );
			return ;
		}
		// Clearing this stops Start from drawing displayText over text that was already set
		// through this call.
		drawOnAwake = false ;
		ClearText ();
		displayText = text;
		GameObject  go  = new GameObject ("phrase" );
		go.layer = gameObject.layer ;
		phrase = go.transform;
		phrase.parent = transform;
		phrase.localPosition = new Vector3 (0 , 0 , 0 );
		phrase.rotation = transform.rotation;
		phrase.localScale = new Vector3 (1 , 1 , 1 );
		// ClearText has just reset drawnText to empty, so this returns only for an empty string,
		// which leaves an empty phrase object.
		if (displayText == drawnText) return ;
		List<SpriteRenderer>  letters  = new List<SpriteRenderer> ();
		int  chunkLength  = displayText.Length ;
		int  len  = 0 ;
		float  offset  = 0 ;
		// For example, "ab c" at drawScale 1 with zero kerning puts a at 0 and b at width(a); the
		// space then adds the space width, and c lands after that.
		for(  int  i  =  0 ; i < chunkLength; i++ ){
			string  character  = "" + displayText [i];
			if (character != " ") {
				len++;
				GameObject  letterObject  = new GameObject ("letter " + i );
				letterObject.transform.position = phrase.transform.position ;
				letterObject.transform.rotation = phrase.transform.rotation ;
				letterObject.gameObject.name = character ;
				letterObject.transform.parent = phrase;
				letterObject.layer = go.layer ;
				letterObject.transform.localScale = new Vector3 (drawScale , drawScale , drawScale );
				SpriteRenderer  lsprite  = letterObject.GetComponent<SpriteRenderer> ();
				if (!lsprite) lsprite = letterObject.AddComponent<SpriteRenderer> ();
				lsprite.sortingOrder = sortOrder;
				lsprite.sprite = textSpriteManager.GetSprite (character );
				Vector3  letterPos  = letterObject.transform.localPosition;
				letterPos.x = offset;
				letterObject.transform.localPosition = letterPos;
				// The advance is the glyph's width factor times drawScale, plus kerning; a letter
				// the manager lacks adds only kerning.
				offset += textSpriteManager.GetWidth (character ) * drawScale + kerning;
				letters.Add (lsprite );
			} else {
				offset += (textSpriteManager.GetSpaceWidth () * drawScale) + kerning;
			}
		
		}
		// offset now holds the full row width. RIGHT shifts the phrase by -offset so the text ends
		// at the origin, and CENTER shifts it by half that width.
		switch (align) {
	    case FJTextChunkAlign.LEFT:
			break;
	    case FJTextChunkAlign.RIGHT:
			Vector3  rightPos  = phrase.transform.localPosition;
			rightPos.x = -offset;
			phrase.transform.localPosition = rightPos;
			break;
	    case FJTextChunkAlign.CENTER:
			Vector3  centerPos  = phrase.transform.localPosition;
			centerPos.x = -offset/2;
			phrase.transform.localPosition = centerPos;
			 break;
		}
		drawnText = displayText;
	}
	
	public  virtual  float  GetWordWidth ( string  word , float  scale ){
		return 1.0f ;
	}
}
