using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjLoadingScene : MonoBehaviour
{
	/// <summary>
	/// A scene left in "NextScene" by fjSceneJumper is taken (and the key cleared) and loaded after the
	/// four frame waits; otherwise SceneNavigator is told loading is done.
	/// </summary>
	public virtual IEnumerator Start()
	{
		bool isJump = PlayerPrefs.HasKey("NextScene");
		string scene = PlayerPrefs.GetString("NextScene", "navigation");
		PlayerPrefs.DeleteKey("NextScene");
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (isJump) Application.LoadLevel(scene);
		else SceneNavigator.GetInstance().loadingSceneComplete();
	}

	public virtual void Main()
	{
	}
}
