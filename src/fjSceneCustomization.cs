/*
 * Loads the scene settings as JSON, using the player's saved copy from PlayerPrefs or, when that
 * is empty, the bundled default resource, and applies each entry to the NPC, camera and vehicle
 * systems. Loading runs at Start and again after each level load. Both paths wait for the end of
 * the frame first, so that frame's Start calls have already run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class fjSceneCustomization : MonoBehaviour {
	
	public virtual IEnumerator Start(){
		// Resumes after the frame has rendered, later than every Start call in that frame.
		yield return new WaitForEndOfFrame();
		LoadSettings();
	}
	
	public virtual IEnumerator OnLevelWasLoaded( int level )
	{
		yield return new WaitForEndOfFrame();

		LoadSettings();
	}
    
    public virtual void LoadSettings()
    {
        // The PlayerPrefs key for the player's saved settings.
        string saveSettingSlot = "ingamesettings_021";
        string presetFile = "settings/default";
        
        // The default is loaded even when a saved copy exists, so a missing resource fails here
        // either way.
        TextAsset asset = Resources.Load(presetFile) as TextAsset;

        string data = asset.text;
        
        string ingameData = PlayerPrefs.GetString(saveSettingSlot, string.Empty);
        // A missing key and a stored empty string are treated the same, both falling back to the
        // default.
        if(ingameData == string.Empty)ingameData = data;
        
        // The expected shape is an object whose "settings" array holds objects with name, value
        // and description.
        Hashtable settings = MiniJSON.jsonDecode(ingameData) as Hashtable;
        
        
        ApplySceneSettings(settings);
    }
    
    /// <summary>
    /// Walks the settings array and routes each entry by its name; unknown names are ignored.
    /// </summary>
    public virtual void ApplySceneSettings(Hashtable config)
    {
        if(config["settings"] != null){
            ArrayList settings = config["settings"] as ArrayList;
            
            if(settings != null && settings.Count > 0){
                for(int i =0; i < settings.Count; i++){
                    Hashtable setting = settings[i] as Hashtable;
                    
                    
                    // Entries lacking a value or description are skipped; name is not checked and
                    // is read unconditionally.
                    if(setting["value"] != null && setting["description"] != null){
                        
                        string cname = setting["name"].ToString();
                        if( cname == "usenpc"){
                            // The flag is passed straight to DisableNPCs, whose argument enables
                            // NPCs: "usenpc" false kills them and blocks spawning.
                            fjNPCManager.GetInstance().DisableNPCs(System.Convert.ToBoolean(setting["value"]));
                        }else if( cname == "renderwater"){
                            // Convert.ToBoolean accepts either a JSON bool or the strings
                            // "true"/"false".
                            fjCameraManager.GetInstance().ShowWater(System.Convert.ToBoolean(setting["value"]));
                        }else if( cname == "drawdistance"){
                            // Convert.ToSingle narrows the decoded JSON number to a float.
                            fjCameraManager.GetInstance().SetDrawDepth(System.Convert.ToSingle(setting["value"]));
                        }else if(cname == "standardcars"){
                            // All vehicle groups pass their setting name through, so the name must
                            // match what fjBoatController expects.
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "tinypoopers"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "campervans"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "buses"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "mobility"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "trucks"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "constructionvehicles"){
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                        else if(cname == "extravehicles"){
                            // Every vehicle category takes this same path, forwarding its own name
                            // and flag.
                            fjBoatController.SetActivated(setting["name"].ToString(), System.Convert.ToBoolean(setting["value"]));
                        }
                    }
                }
            }
        }
    }

	public virtual void Main(){}
}
