/*
 * Keeps the glyph list and a Hashtable that maps each letter string to its index in spriteLetters.
 * The table is built by init, or on the first lookup if it is still null. A lookup for an absent
 * letter returns a null sprite and zero width.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TextSpriteOrganizor : MonoBehaviour {
  
  
   public  List<fjSpriteLetter> spriteLetters;
   public  float spaceWidth = 1.0f;
   public  string letters;
   /// <summary>
   /// Set after the first init so later calls skip the rebuild; calling BuildHash directly still
   /// rebuilds.
   /// </summary>
   public  bool isInited;
   public  Hashtable letterSet;
   
   public  virtual  void  GenerateSpriteList ( Texture  texture , String  _letters , List<float > factors , String  _spaceWidth ){

   }
   
   public  virtual  void  init (){
       if (isInited) return ;
       BuildHash ();
       isInited = true;
   }
   
   public  virtual  void  BuildHash (){
      Debug.Log("build");
      int i = 0;
      letterSet = new Hashtable();
      // With no list, the table stays empty, so every lookup misses.
      if (spriteLetters == null) return;
      foreach(fjSpriteLetter ss in spriteLetters){
        // A duplicate letter overwrites the earlier one, so the later entry's index wins.
        letterSet[ss.letter] = i;
        i++;
      }
   }
   
   public  virtual  bool  HasLetter ( String  letter ){
      if (letterSet == null) BuildHash ();
      return letterSet.ContainsKey(letter) ;    
   }
   
   public  virtual  Sprite  GetSprite ( String  letter ){
      if (letterSet == null) BuildHash ();

      // A letter that is not in the set has no sprite.
      if (!letterSet.ContainsKey(letter)) return null;
      return spriteLetters[(int)letterSet[letter]].sprite ;
   }
   
   public  virtual  float  GetWidth ( String  letter ){
      if (letterSet == null) BuildHash ();
      // A letter that is not in the set takes no width.
      if (!letterSet.ContainsKey(letter)) return 0;
      return spriteLetters[(int)letterSet[letter]].widthFactor ;
   }
   
   public  virtual  List<Sprite>  MakeSpriteList ( Texture  texture ){
      return null ;
   }
  
}
