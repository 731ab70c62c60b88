/*
 * On start, tells the shared SceneHopper to load its queued scene.
 */
using UnityEngine;

[System.Serializable]
public class SceneHopperHelper : MonoBehaviour {

	public virtual void Start () {
    SceneHopper.DefaultCenter().TimeToGo();
	}
	
	public virtual void Update () {
	
	}
}
