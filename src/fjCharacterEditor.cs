/*
 * Shows an in-game window for editing the inputs of a ProceduralMaterial and can serialize those
 * inputs to JSON. SwitchOn stores the material and arms the toggle. While the toggle is set and
 * the material is non-null, OnGUI opens a window whose callback, ProceduralPropertiesGUI, draws
 * one control per input, writes back only the values that changed, and rebuilds the textures.
 * Edits therefore apply live, and SwitchOff only hides the window. SaveWindowGUI encodes the
 * current inputs with MiniJSON. DeactivatePlayerControls and AllowPlayerControls reach every
 * fjFrogData in the scene.
 */
using System.Collections;
using UnityEngine;
using Hash = Boo.Lang.Hash;


[System.Serializable]
public class fjCharacterEditor : MonoBehaviour
{
	/// <summary>
	/// Written back from GUILayout.BeginScrollView on each draw, so the scroll position survives
	/// between OnGUI calls.
	/// </summary>
	public Vector2 scrolling;
	/// <summary>
	/// Gates OnGUI; only SwitchOn sets it and only SwitchOff clears it.
	/// </summary>
	bool toggle =false;
	/// <summary>
	/// Set only by SwitchOn; ProceduralPropertiesGUI dereferences it unchecked and relies on
	/// OnGUI's null test before it is called.
	/// </summary>
	protected ProceduralMaterial substance;

	public virtual void DeactivatePlayerControls(){

		// Searches the whole scene on each call, so every frog's controls are switched, not just
		// one player's.
		fjFrogData[] frogs = FindObjectsOfType(typeof(fjFrogData)) as fjFrogData[];

		foreach(fjFrogData frog in frogs){
			frog.DeactivateControls();
		}
	}

	public virtual void AllowPlayerControls(){
		fjFrogData[] frogs = FindObjectsOfType(typeof(fjFrogData)) as fjFrogData[];
		foreach(fjFrogData frog in frogs){
			frog.ActivateControls();
		}
		
		
	}

   

	/// <summary>
	/// A null material still overwrites the stored one but leaves toggle as it was, so OnGUI's null
	/// check is what then hides the window.
	/// </summary>
	public virtual void SwitchOn(ProceduralMaterial _substance){
		substance = _substance;
        if(substance != null)toggle = true;
	}

	public virtual void SwitchOff(){
		// Edits were already pushed to the material while editing, so nothing is applied here; the
		// log fires only if the window was open.
		if(toggle)Debug.Log("commit changes");
		toggle = false;
	}

	public virtual void OnGUI () 
	{
		if ( toggle ) 
		{
			if ( substance != null )
			{
                
				// A 220-wide panel whose right edge sits 30 px from the screen edge, with 30 px
				// margins top and bottom; at 1920x1080 it is x=1670, height 1020.
				Rect aRect = new Rect(Screen.width-250, 30, 220, Screen.height-60);
				GUI.Window (0, aRect, ProceduralPropertiesGUI, "Skin Properties");
			}
		}
	}
 
 
	/// <summary>
	/// Builds one JSON entry per material input, with each entry taking a shape that depends on its
	/// type, and logs the encoded string.
	/// </summary>
	public virtual void SaveWindowGUI (int windowId)
	{
		GUILayout.Label("Save Name");
		string saveName = GUILayout.TextField("costume", 20);

		if(GUILayout.Button("SaveCostume")){
			
            
			Debug.Log("Clicked the image");
			//get all properties
			ProceduralPropertyDescription[] properties = substance.GetProceduralPropertyDescriptions();
			
			// Each input becomes its own single-key Hash, so the output is an array of objects
			// such as [{"name": value}, ...].
			ArrayList entriesArray = new ArrayList();
			
			//loop through and create json entries
			for(int m= 0; m < properties.Length; m++){
				ProceduralPropertyDescription p = properties[m];
				
				ProceduralPropertyType pType = p.type;
				
				Debug.Log( p.name + " " + p.type );
				//boolean
				if(pType == ProceduralPropertyType.Boolean){
					bool val = substance.GetProceduralBoolean(p.name);

					entriesArray.Add(new Hash{
						{p.name, val}
					});
				}
				//float
				else if(pType == ProceduralPropertyType.Float){
					float val = substance.GetProceduralFloat(p.name);
					
					entriesArray.Add(new Hash{
						{p.name, val}
					});
				}
				//vector and color
				else if(pType == ProceduralPropertyType.Vector2|| pType ==ProceduralPropertyType.Vector3 || pType ==ProceduralPropertyType.Vector4){

					// GetProceduralVector always returns a Vector4, so only the first 2, 3 or 4
					// components are kept; a Vector3 input of (1,2,3,0) saves as [1,2,3].
					int totalChannel = 4;
					if(pType == ProceduralPropertyType.Vector2 )totalChannel = 2;
					if(pType == ProceduralPropertyType.Vector3 )totalChannel = 3;
					
					Vector4 vec4 = substance.GetProceduralVector(p.name);
                    ArrayList vArray = new ArrayList();
					
					for(int j =0; j < totalChannel; j++)vArray.Add(vec4[j]);
					
					// Vectors are nested one level deeper than the other types: {"name":
					// {"vector": [...]}}.
					entriesArray.Add(new Hash{
						{p.name, new Hash{
							{"vector", vArray}
						}}
					});
				}
				else if(pType == ProceduralPropertyType.Color3|| pType ==ProceduralPropertyType.Color4){
					
					
					int totalChannel = 4;
					
					if(pType == ProceduralPropertyType.Color3 )totalChannel = 3;
					
					Color color = substance.GetProceduralColor(p.name);
					
					// The Color value itself is stored, with no per-channel list as vectors get.
					entriesArray.Add(new Hash{
						{p.name, color}
					});
				}
				else if(pType == ProceduralPropertyType.Enum){
                    
					// The enum is saved by its option label rather than its index, under an "enum"
					// key; index 2 of ["a","b","c"] saves "c".
					int val = substance.GetProceduralEnum(p.name);
					string[] enumValues = p.enumOptions;
					
					entriesArray.Add(new Hash{
						{p.name, new Hash(){
							{"enum", enumValues[val]}
						}}
					});
				}
				
				
			}
			string jsonString = MiniJSON.jsonEncode(entriesArray);
			Debug.Log("out put" + jsonString);
		
			TextAsset fileObject = null;
		}
		
		if(GUILayout.Button("LoadCostume")){
			// Resources paths omit the extension; if nothing is found, Resources.Load returns null
			// and reading text on the next lines throws.
			string fpath = "_costume_profiles/frogs/_template";

			TextAsset fileObject = (TextAsset)Resources.Load(fpath);

			string stringData = fileObject.text;

			// The cast expects a top-level JSON array, the same shape that the save branch
			// produces.
			ArrayList allData = (ArrayList)MiniJSON.jsonDecode(stringData);
		}
		
	}
	
	
	/// <summary>
	/// Window callback run on each GUI pass; it re-reads every input from the material, so outside
	/// changes show up immediately.
	/// </summary>
	public virtual void ProceduralPropertiesGUI (int windowId)
	{
		scrolling = GUILayout.BeginScrollView(scrolling);
		
		
		Debug.Log("all ths");
		
		ProceduralPropertyDescription[] properties = substance.GetProceduralPropertyDescriptions();
		
		for ( int i = 0; i < properties.Length; i++ )
		{
			ProceduralPropertyDescription anInput = properties[i];
			ProceduralPropertyType type = anInput.type;
			//handle boolean
			if ( type == ProceduralPropertyType.Boolean )
			{
				bool value = substance.GetProceduralBoolean(anInput.name);
				// A snapshot of the current value, compared after the control runs to detect user
				// edits.
				bool actualValue = value;
				
				
				value = GUILayout.Toggle(value, anInput.name);
				
				
				//protect the user from setting the input unnecessarily
				if(value != actualValue)substance.SetProceduralBoolean(anInput.name, value);
                
			}
			else if ( type == ProceduralPropertyType.Float )
			{   
                float maximum = 0.5f;
                float minimum = 0.0f;
				// Ranged floats use the material's own limits.
				if ( anInput.hasRange )
				{
					 maximum = anInput.maximum;
					 minimum = anInput.minimum;
					GUILayout.Label(anInput.name);
				}
				else{
					// Unranged floats get a fixed 0 to 9999 slider.
					minimum = 0;
					maximum = 9999;
					GUILayout.Label(anInput.name);
				}
				float value = substance.GetProceduralFloat(anInput.name);
                
				float actualValue = value;
				value = GUILayout.HorizontalSlider(value, minimum, maximum);
				if(value != actualValue)substance.SetProceduralFloat(anInput.name, value);
            }
            else if (type == ProceduralPropertyType.Vector2 || type == ProceduralPropertyType.Vector3 || type == ProceduralPropertyType.Vector4)
            {
				// Vector inputs without a range draw no controls at all.
				if ( anInput.hasRange )
				{
                    GUILayout.Label(anInput.name);
                    
                    int totalChannel = 4;
					if ( type == ProceduralPropertyType.Vector2 )totalChannel = 2;
					if ( type == ProceduralPropertyType.Vector3 )totalChannel = 3;
					
					Vector4 vec4 = substance.GetProceduralVector(anInput.name);
					Vector4 actualvec4 = vec4;
					// One slider per used channel, all sharing the input's single min/max; unused
					// trailing components keep their values.
					for(int j =0; j < totalChannel; j++)vec4[j] = GUILayout.HorizontalSlider(vec4[j], anInput.minimum, anInput.maximum);
					
					if(vec4 != actualvec4)substance.SetProceduralVector(anInput.name, vec4);
                    
                    
                    
                    
				}
				
            }
            else if (type == ProceduralPropertyType.Color3 || type == ProceduralPropertyType.Color4)
            {
				GUILayout.Label(anInput.name);
                
                int totalChannel = 4;
					
				if ( type == ProceduralPropertyType.Color3 )totalChannel = 3;
				
				Color color = substance.GetProceduralColor(anInput.name);
				Color actual_color = color;
					// Channels run 0 to 1; for Color3 the loop stops before index 3, so alpha is
					// never shown.
					for(int j =0; j < totalChannel; j++)color[j] = GUILayout.HorizontalSlider(color[j], 0, 1);
				if(color != actual_color)substance.SetProceduralColor(anInput.name, color);
            }
            else if (type == ProceduralPropertyType.Enum)
            {
				GUILayout.Label(anInput.name);
                
				int value = substance.GetProceduralEnum(anInput.name);
				int actualValue = value;
				string[] strings = anInput.enumOptions;
                // A single column lays the options out vertically; the returned value is the
                // chosen index.
                value = GUILayout.SelectionGrid(value, strings, 1);
				if(value != actualValue)substance.SetProceduralEnum(anInput.name, value);
            }
			
		}

		// Regenerates the textures so edits made above become visible; it runs on every window
		// draw.
		substance.RebuildTextures();

		
		GUILayout.EndScrollView();
	}

	public virtual void Main(){}
}
