/*
 * Routes scene changes through the loading scene: GoToScene stores the target under "NextScene" in
 * PlayerPrefs and loads "LoadingScene", which reads that key. GetInstance finds or creates a
 * single "Default Scene Jumper" object that survives level loads.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjSceneJumper : MonoBehaviour
{
	[NonSerialized]
	private static fjSceneJumper instance;

	public static fjSceneJumper GetInstance()
	{
		if (!instance)
		{
			GameObject tSceneJumper = GameObject.Find("Default Scene Jumper");
			if (!tSceneJumper)
			{
				tSceneJumper = new GameObject("Default Scene Jumper");
			}
			instance = tSceneJumper.GetComponent(typeof(fjSceneJumper)) as fjSceneJumper;
			if (!instance)
			{
				instance = tSceneJumper.AddComponent(typeof(fjSceneJumper)) as fjSceneJumper;
			}
			UnityEngine.Object.DontDestroyOnLoad(tSceneJumper);
		}
		return instance;
	}

	public virtual void GoToScene(string scene)
	{
		PlayerPrefs.SetString("NextScene", scene);
		Application.LoadLevel("LoadingScene");
	}
}
