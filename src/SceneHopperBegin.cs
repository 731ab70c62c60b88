/*
 * Loads the scene named by loadFirstLevel 0.3 seconds after this component starts.
 */
using UnityEngine;

[System.Serializable]
public class SceneHopperBegin : MonoBehaviour {
  public string loadFirstLevel = "HWFirstPersistent";
  
	public virtual void Start () {
    Invoke("goStart", 0.3f);		
	}


  public virtual void goStart() {
    Application.LoadLevel(loadFirstLevel);
  }
}
