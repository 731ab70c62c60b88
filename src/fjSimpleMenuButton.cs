/*
 * Drives one menu row with title, value and description text displays, each drawn with a sprite
 * font. SetUp binds an fjMenuItem and must run before any nudge, action or redraw, since all of
 * them switch on the item's source. Mouse events report to the parent fjSimpleMenuNav, and a click
 * acts only when released over the button. Nudges change a pending value, ActionButton applies it
 * or loads a scene, and DrawEntry shows the value with a trailing " ?" while it differs from the
 * live setting.
 */
using UnityEngine;
using System;

public class fjSimpleMenuButton : MonoBehaviour {
	
	public  TextDisplaySprites  titleDisplay;
	public  TextDisplaySprites  entryDisplay;
	public  TextDisplaySprites  descriptionDisplay;
	/// <summary>
	/// Font for the value text while selected; skinCopy is used otherwise, and skinCopy2 always
	/// draws the description.
	/// </summary>
	public  TextSpriteManager  skinSelected;
	public  TextSpriteManager  skinCopy;
	public  TextSpriteManager  skinCopy2;
	public  int  selectionId;
	
	protected  string  sourceCopy;
	protected  fjMenuItem  buttonItem;
	protected  string  description = "description" ;
	/// <summary>
	/// Must be set through SetParentMenu before any mouse event reaches this button.
	/// </summary>
	protected  fjSimpleMenuNav  menuController;
	protected  bool  isOver = false ;
	/// <summary>
	/// Pending vsync and quality choices. They start at 0 and 5 rather than at the live settings,
	/// and take effect only in ActionButton.
	/// </summary>
	protected  int  desiredVsync = 0 ;
	protected  int  desiredQuality = 5 ;
	protected  bool  isSelected = false ;
	
	public  virtual  void  OnMouseEnter (){
		isOver = true ;
		menuController.SelectButton (selectionId);
	}
	
	public  virtual  void  OnMouseDown (){
		menuController.SelectButton (selectionId);
	}
	
	public  virtual  void  OnMouseUp (){
		// Unity sends OnMouseUp to the object that was pressed, so this needs both the press and
		// the release on this button.
		if (isOver)ActionButton ();
	}
	
	public  virtual  void  OnMouseExit (){
		isOver = false ;
	}
	
	public  virtual  void  SetParentMenu ( fjSimpleMenuNav  _menu ){
		menuController = _menu;
	}
	
	public  virtual  void  NudgeRight (){
		SwitchContent (1 );
	}
	
	public  virtual  void  NudgeLeft (){
		SwitchContent (-1 );
	}
	
	public  virtual  void  SwitchContent ( int  _dir ){
		var  source  = buttonItem.source ;
		switch (source){
			case "resolution":
			// The stored index wraps at both ends; with four resolutions, index 3 plus 1 becomes
			// 0, and 0 minus 1 becomes 3.
			var  r  = PlayerPrefs.GetInt ("screenResolution" , 0 );
			Debug.Log ("cycle resolution" );
			var  resolutions  = Screen.resolutions ;
			r += _dir;
			if (r >= resolutions.Length)r = 0;
			if (r < 0)r = Math.Max (resolutions.Length - 1 , 0 );
			// The index is only saved here; ActionButton applies it.
			PlayerPrefs.SetInt ("screenResolution" , r );
			break;
			case "quality":
			var qualities  = QualitySettings.names ;
			var  q  = desiredQuality;
			// Quality clamps at both ends instead of wrapping.
			var  newQ  = q + _dir;
			Debug.Log ("next length " + qualities.Length + " " +q + " " +newQ );
			if (newQ >= qualities.Length)newQ = qualities.Length-1;
			if (newQ < 0)newQ = 0;
			desiredQuality = newQ;
			break;
			
			case "vsync":
			var  vs  = desiredVsync;
			vs += _dir;
			// The vsync count is kept within 0 to 2.
			if (vs > 2)vs = 2;
			if (vs < 0)vs = 0;
			desiredVsync = vs;
			break;
			
			case "mousesensitivity":
			// Sensitivity moves in steps of 1 within 1..100, defaults to 50, and is saved at once.
			var  sensitivity  = PlayerPrefs.GetInt ("mousesensitivity" , 50 );
			var  newSensitivity  = sensitivity + _dir;
			if (newSensitivity >= 100)newSensitivity = 100;
			if (newSensitivity <= 1)newSensitivity = 1;
			PlayerPrefs.SetInt ("mousesensitivity" , newSensitivity );
			break;
		}
		
		DrawEntry ();
	}
	
	public  virtual  void  ActionButton (){
		var  str = "";
		var  source  = buttonItem.source ;
		switch(source){
			case "resolution":
			var  r  = PlayerPrefs.GetInt ("screenResolution" , 0);
			Debug.Log ("cycle resolution");
			var  resolutions  = Screen.resolutions;
			// An index past the end of this display's list falls back to the first resolution, and
			// fullscreen is always requested.
			if (r >= resolutions.Length) r = 0;
			Screen.SetResolution(resolutions[r].width, resolutions[r].height, true) ;
			break;
			case "quality":
			var  qualities  = QualitySettings.names ;
			var  q  = desiredQuality;
			if (q >= qualities.Length) q = 0;
			if (q < 0) q = qualities.Length-1;
			desiredQuality = q;
			// Applies the level only when it differs from the live one, with expensive changes
			// allowed.
			if (q != QualitySettings.GetQualityLevel ())QualitySettings.SetQualityLevel (q , true );
			break;
			
			case "vsync":
			var  vs  = desiredVsync;
			if (vs > 2)vs = 0;
			if (vs < 0)vs = 2;
			desiredVsync = vs;
			if (QualitySettings.vSyncCount != desiredVsync)QualitySettings.vSyncCount = vs;
			break;
			
			case "invert":
			var  invert  = PlayerPrefs.GetInt ("useInvert" , 0 );
			// Toggles between 1 and 0; any other stored value becomes 1.
			PlayerPrefs.SetInt("useInvert",(invert == 1 ? 0 : 1) );
			break;
			case "partymode":
			Application.LoadLevel ("partymode");
			break;
			
			case "testroom":
			Application.LoadLevel ("partymode");
			break;
			
			case "settings":
			Application.LoadLevel ("settings");
			break;
			
			case "menu":
			Application.LoadLevel ("navigation");
			break;
			
			case "quit":
			Application.Quit ();
			break;
			
			// "play" and "swindonshire" load the same scene.
			case "play":
			case "swindonshire":
			SceneNavigator.GetInstance ().loadScene ("AmazingFrog_SwindonShire" );
			break;
			
			case "hideout":
			SceneNavigator.GetInstance ().loadScene ("AmazingFrog_Hideout" );
			break;
			
			case "fartgym":
			SceneNavigator.GetInstance ().loadScene ("AmazingFrog_KissGyms" );
			break;
			
			case "sewer":
			SceneNavigator.GetInstance ().loadScene ("AmazingFrog_Sewer" );
			break;
			
			case "moon":
			SceneNavigator.GetInstance ().loadScene ("AmazingFrog_Moon" );
			break;
			
			case "testlab":
			SceneNavigator.GetInstance ().loadScene ("__testLab" );
			break;
			
			case "balanceroom":
			SceneNavigator.GetInstance ().loadScene ("balanceRoom" );
			break;
			
			case "sharkpool":
			SceneNavigator.GetInstance ().loadScene ("sharkPool" );
			break;
			
			case "jumproom":
			SceneNavigator.GetInstance ().loadScene ("jumpRoom" );
			break;
			
			case "vehiclelab":
			SceneNavigator.GetInstance ().loadScene ("raceTracksTest" );
			break;
			
			case "pigsumo":
			SceneNavigator.GetInstance ().loadScene ("Pig_Sumo_Lab" );
			break;
			
			case "windows95":
			SceneNavigator.GetInstance ().loadScene ("Lab_windows95" ); 
			break;
			
			case "moonroom":
			SceneNavigator.GetInstance ().loadScene ("moon_room" );
			break;
			
			case "celtic":
			SceneNavigator.GetInstance ().loadScene ("Sewer_celtic" );
			break;
			
			case "race":
			SceneNavigator.GetInstance ().loadScene ("sewer_straightishRace" );
			break;
			
			case "sewercross":
			SceneNavigator.GetInstance ().loadScene ("sewer_singleCrossRoom" );
			break;
			
		}
		// Redraws after every action so the value and its " ?" marker match the new state.
		DrawEntry ();
	}
	
	public  virtual  void  DrawEntry (){
		var  str  = "";
		// This marker stays on the value until the pending choice matches the live setting.
		var  check  = " ?";
		var  source  = buttonItem.source ;
		switch(source){
			case "mousesensitivity":
			var  sensitivity  = PlayerPrefs.GetInt ("mousesensitivity" , 50 );
			// Shown as a fraction; for example, 50 becomes 0.5.
			str = ""+ sensitivity /100f ;
			break;
			case "resolution":
			var  r  = PlayerPrefs.GetInt ("screenResolution" , 0 );
			var  resolutions  = Screen.resolutions ;
			if (r >= resolutions.Length || r < 0) r = 0;
			Resolution  res  = resolutions[r];
			// The marker clears when the screen already matches the chosen resolution.
			if (Screen.width == res.width && Screen.height == res.height) check= ""; 
			str = ""+res.width+" x "+res.height + check;
			break;
			
			case "quality":
			var  qualities  = QualitySettings.names ;
			if (QualitySettings.GetQualityLevel() == desiredQuality) check = "";
			var  q  = desiredQuality;
			str = ""+qualities[q] + check;
			break;
			
			case "vsync":
			if (QualitySettings.vSyncCount == desiredVsync) check = "";
			str = ""+desiredVsync + check;
			break;
			
			case "invert":
			var  invert  = PlayerPrefs.GetInt("useInvert" , 0 );
			str =   invert != 1 ? "No" : "Yes";
			break;
			case "play":
			str = "Play";
			break;
			case "swindonshire":
			str = "Swindon";
			break;
			case "hideout":
			str = "Play";
			break;
			
			case "fartgym":
			str = "Fart Gyms";
			break;
			
			case "sewer":
			str = "The Sewer";
			break;
			
			case "moon":
			str = "The Moon";
			break;
			
			case "partymode":
			str = "Party Mode";
			break;
			
			case "testroom":
			str = "Test Rooms";
			break;
			
			case "settings":
			str = "Settings";
			break;
			
			case "quit":
			str = "Quit";
			break;
			
			case "menu":
			str = "Back To Menu";
			break;
			
			case "testlab":
			str = "Test Lab";
			break;
			
			case "vehiclelab":
			str = "Test drive some vehicles";
			break;
			
			case "balanceroom":
			str = "Shark Balance Room";
			break;
			
			case "sharkpool":
			str = "Shark Pool";
			break;
			
			case "jumproom":
			str = "Trampoline Challenge";
			break;
			
			case "pigsumo":
			str = "Pig on Pig Testing";
			break;
			
			case "windows95":
			str = "Weapon Development Offices";
			break;
			
			case "moonroom":
			str = "Future Battle Room Test";
			break;
			
			case "celtic":
			str = "Underground Zombie Testing";
			break;
			
			case "race":
			str = "Super Turbo Drag Racing";
			break;
			
			case "sewercross":
			str = "CQC Crown";
			break;
		}
		// A source with no case here draws an empty value.
		entryDisplay.DrawText (str);
	}
	
	public  virtual  void  SetUp ( fjMenuItem  mItem ){
		buttonItem = mItem;
		UpdateSkin ();
		titleDisplay.DrawText (mItem.title );
		description = mItem.description;
		// The description stays blank until Select shows it.
		descriptionDisplay.DrawText ("");
		DrawEntry ();
	}
	
	public  virtual  void  DeSelect (){
		// The isSelected guard makes a repeated Select or DeSelect do nothing, so the value text
		// is not rebuilt.
		if (isSelected) {
			// SetTextManager redraws the current value in the unselected font.
			entryDisplay.SetTextManager (skinCopy );
			descriptionDisplay.DrawText (""); 
			isSelected = false ;
		}
	}
	
	public  virtual  void  Select (){
		if (!isSelected) {
			entryDisplay.SetTextManager (skinSelected );
			descriptionDisplay.DrawText (description );
			isSelected = true ;
		}
	}
	
	/// <summary>
	/// Sets all three displays to their unselected fonts, and each redraws its current text.
	/// </summary>
	public  virtual  void  UpdateSkin (){
		titleDisplay.SetTextManager (skinCopy );
		entryDisplay.SetTextManager (skinCopy );
		descriptionDisplay.SetTextManager (skinCopy2 );
	}
}
