/*
 * Keeps one persistent SceneHopper that routes scene changes through a loading scene.
 * QueueNextScene stores the target, remembers the current scene and loads the loading screen. A
 * caller there then invokes TimeToGo, which schedules GoSelected to load the stored target. The
 * delay flag set while queuing decides both the wait and what showTip reports.
 */
using UnityEngine;



[System.Serializable]
public class SceneHopper : MonoBehaviour {
  [System.NonSerialized]
  static SceneHopper defaultCenter;
  private float myDelay = 0.4f;
  private bool useDelay;
  public string lastSceneSelected = "MiniBeastSplash";
  public string nextScene = "FirstLoadScene";
  public string loadingScreen = "LoadingScene";
  public static SceneHopper DefaultCenter() {
    if (!defaultCenter) {
      GameObject gameObject =  new GameObject("Scene Hopper");
      defaultCenter = (SceneHopper)gameObject.AddComponent(typeof(SceneHopper));
      DontDestroyOnLoad(gameObject);
    }
    return defaultCenter;
  }

	public virtual void Awake () {
    if (defaultCenter == null) {
      defaultCenter = this;
      DontDestroyOnLoad(gameObject);
    }
  }

  public virtual void QueueNextScene(string scene, float delay) {
    // The one-argument overload resets useDelay to false, so the flag must be set after this call.
    QueueNextScene(scene);
    useDelay = true;
    myDelay = delay;
  }

  public virtual bool showTip() {
    return useDelay;
  }

  public virtual void QueueNextScene(string scene) {
    useDelay = false;
    nextScene = scene;
    lastSceneSelected = Application.loadedLevelName;
    Application.LoadLevel(loadingScreen);
  }

	public virtual void TimeToGo() {
    if (useDelay)
      Invoke("GoSelected", myDelay);
    else
      Invoke("GoSelected", 0.4f);
	}

  public virtual void GoSelected() {
    Application.LoadLevel(nextScene);
  }
}
