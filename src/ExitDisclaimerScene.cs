/*
 * For player one only, Start looks up the scene object named "OutPutText" and keeps its GUIText,
 * leaving guiDebug null if there is none; Update polls the fourth action button through
 * fjButtonControls.
 */
using System;
using UnityEngine;

[Serializable]
public class ExitDisclaimerScene : MonoBehaviour
{
	public Renderer rnd;

	public int playerNum = 1;

	protected GUIText guiDebug;

	public string startScene = "swindonIsland";

	public virtual void Start()
	{
		if (playerNum == 1)
		{
			GameObject outputTextObject = GameObject.Find("OutPutText");
			if (outputTextObject != null)
			{
				guiDebug = outputTextObject.GetComponent(typeof(GUIText)) as GUIText;
			}
		}
	}

	public virtual void Update()
	{
		if (fjButtonControls.GetInstance().GetAction4())
		{
		}
	}

	public virtual void Main()
	{
	}
}
