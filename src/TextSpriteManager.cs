/*
 * Fronts a TextSpriteOrganizor on the same object: each query first makes sure an organizor exists
 * and is initialised, then passes the lookup on. GenerateSpriteList turns the pipe-separated
 * factors string into one width factor per character of letters, matched by position. It then
 * hands the texture, letters, factors and space glyph to the organizor.
 */
using UnityEngine;
using System;

using System.Collections.Generic ;


public class TextSpriteManager : MonoBehaviour {
	public  TextSpriteOrganizor  spriteOrganizor;
	public  Texture  texture;
	public  string  letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@%?+=',." ;
	/// <summary>
	/// Names the glyph whose width is used for a space character.
	/// </summary>
	public  string  spaceWidth = "n" ;
	public  string  factors = "0.8|0.7|0.66|0.7|0.68|0.66|0.62|0.7|0.4|0.55|0.68|0.66|0.75|0.7|0.85|0.66|0.82|0.66|0.64|0.64|0.72|0.74|0.95|0.66|0.66|0.72|0.8|0.7|0.66|0.7|0.68|0.66|0.62|0.7|0.4|0.55|0.68|0.66|0.75|0.7|0.85|0.66|0.82|0.66|0.64|0.64|0.72|0.74|0.95|0.66|0.66|0.72|0.74|0.48|0.72|0.7|0.68|0.72|0.7|0.68|0.7|0.7|0.4|1|1|1|0.66|0.66|1|1|1" ;
	public  bool  useFullWidth;
	
	public  virtual  void  GenerateSpriteList (){
		CheckSpriteOrganizor ();
		int  N  = letters.Length ;
		string[]  factorStrings  = null;
		// Factors pair with letters by index; entries missing at the end default to 1.0 below, and
		// extra entries are ignored.
		if( !useFullWidth){
			factorStrings = factors.Split ("|" [0]);
		} else{
			factorStrings = new String[N];
			for(  int  i  =  0 ; i < N; i++ ) factorStrings[i] = "1.0" ;
		}
		List<float>  widthFactors  = new List<float> ();
		for(  int  j  =  0 ; j < N; j++ ){
			if( factorStrings.Length > j ){
				// Invariant culture makes "0.8" parse the same under every system locale; a
				// malformed entry throws.
				float  factor  = float.Parse (factorStrings[j] , System.Globalization.CultureInfo.InvariantCulture );
				widthFactors.Add(factor );
			} else{
				widthFactors.Add(1.0f );
			}
		}
	
		spriteOrganizor.GenerateSpriteList (texture , letters , widthFactors , spaceWidth );
	}
	
	public  virtual  void  init (){
		CheckSpriteOrganizor ();
		spriteOrganizor.BuildHash ();
	}
	
	public  virtual  bool  HasLetter ( String  letter ){
		CheckSpriteOrganizor ();
		return spriteOrganizor.HasLetter (letter );
	}
	
	public  virtual  float  GetSpaceWidth (){
		CheckSpriteOrganizor ();
		return spriteOrganizor.GetWidth (spaceWidth );
	}
	
	public  virtual  Sprite  GetSprite ( String  letter ){
		CheckSpriteOrganizor ();
		return spriteOrganizor.GetSprite (letter );
	}
	
	public  virtual  float  GetWidth ( String  letter ){
		CheckSpriteOrganizor ();
		return spriteOrganizor.GetWidth (letter );
	}
	
	/// <summary>
	/// Finds or adds the organizor on first use. Its init builds the letter lookup only once, so
	/// calling this on every query adds little work.
	/// </summary>
	public  virtual  void  CheckSpriteOrganizor (){
		if( !spriteOrganizor ){
			spriteOrganizor = gameObject.GetComponent (typeof(TextSpriteOrganizor)) as TextSpriteOrganizor;
			if( !spriteOrganizor ) spriteOrganizor = gameObject.AddComponent (typeof(TextSpriteOrganizor)) as TextSpriteOrganizor;
		}
		spriteOrganizor.init ();
	}
}
