using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjLoadingScene : MonoBehaviour
{
	/// <summary>
	/// The scene name is read but unused; the four frame waits let the loading screen draw before
	/// SceneNavigator is told loading is done.
	/// </summary>
	public virtual IEnumerator Start()
	{
		string scene = PlayerPrefs.GetString("NextScene", "navigation");
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		SceneNavigator.GetInstance().loadingSceneComplete();
	}

	public virtual void Main()
	{
	}
}
