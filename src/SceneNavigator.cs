using System.Collections;
using System.Collections.Generic;
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SceneNavigator : MonoBehaviour {

	/// <summary>
	/// One shared navigator, kept across scene loads.
	/// </summary>
	[NonSerialized]
	static private SceneNavigator instance; //Static instance. = 1 instance of the object when the game starts
	/**
	 * This script/prefab has a couple of functions. It keeps track of the last scene at startup.
	 * it can return to the last scene , can can show you a loadingscene while it loads a new scene.
	 * 
	 * */
	
	private string lastSceneSelected;
	private string sceneToLoad;
	private string loadingScreen;
	
	private bool isLoadingScene;

    public SceneNavigator () {
		lastSceneSelected=string.Empty;
		sceneToLoad="LoadingScene";
		loadingScreen="LoadingScene";
    }
    /// <summary>
    /// Reuses an object named "Default Scene Navigator" if the scene has one, and creates it
    /// otherwise.
    /// </summary>
    static public SceneNavigator GetInstance () {
		if (!instance) {
			GameObject gameObject = GameObject.Find("Default Scene Navigator");
			if (!gameObject) gameObject = new GameObject("Default Scene Navigator");
			instance = gameObject.GetComponent(typeof(SceneNavigator)) as SceneNavigator;
			if (!instance)instance = gameObject.AddComponent(typeof(SceneNavigator)) as SceneNavigator;
			// Without this the navigator and its recorded scenes would be lost on the next
			// LoadLevel.
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		return instance;
    }
    
    
    
    

	public void loadScene (string scene) {
		loadScene(scene, 0f);
    }

	/// <summary>
	/// Only one load at a time; further calls are logged and dropped until isLoadingScene is
	/// cleared.
	/// </summary>
	public void loadScene (string scene, float delay) {
		if (!isLoadingScene) {
			isLoadingScene=true;
			// Recorded here so loadPreviousScene can return to the scene we are leaving.
			lastSceneSelected=Application.loadedLevelName;//the current scene
			sceneToLoad=scene;
			if(delay>0){
				// Invoke calls by method name, so renaming goLoadingScene breaks delayed loads.
				Invoke("goLoadingScene", delay);
            } else {
                goLoadingScene();
            }
		}else{
			UnityEngine.Debug.Log("you can only load one scene at a time ... chill "+scene +" "+sceneToLoad);
			return;
		}
    }

    public void loadPreviousScene() {
		// Does nothing until some scene has been loaded through this navigator.
		if(lastSceneSelected!=string.Empty){
			loadScene(lastSceneSelected);
		}
    }

    public void goLoadingScene () {
		UnityEngine.Debug.Log("scene hopper "+sceneToLoad +" "+lastSceneSelected +" "+loadingScreen +" "+ Application.loadedLevelName);
		Application.LoadLevel(loadingScreen); //goes to the loading screen so we can keep the scene transition dynamic rather than having to add them all to the scene manager where it takes more ram than is ideal

    }
	
	//loadingscreens over
	public void loadingSceneComplete(){
			// Stays on the loading screen for 0.4 s before moving on.
			Invoke("loadSelectedScene", 0.4f);
    }
	public IEnumerator loadSelectedScene(){
		fjBoatController.WipeData();
		Application.LoadLevel(sceneToLoad);
		// Clears the guard right away, so a new load may start during this transition.
		isLoadingScene=false;
		
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }
	
	public void sceneLoadingComplete(){
		isLoadingScene=false;
    }
}
