/*
 * Slides a title-and-description panel in and out along its local x axis. GetInstance finds and
 * keeps the one panel in the scene. Start parks the panel off to the side after the first frame.
 * UpdateMessage hides the panel, draws the new text, waits a frame and then eases it back to
 * localX with iTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjDescriptionBox : MonoBehaviour
{
	public float localX;

	public TextDisplay title;

	public TextDisplay description;

	public bool onDisplay;

	[NonSerialized]
	private static fjDescriptionBox instance;

	public static fjDescriptionBox GetInstance()
	{
		if (!instance)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(fjDescriptionBox)) as fjDescriptionBox;
		}
		return instance;
	}

	public virtual IEnumerator Start()
	{
		localX = 5.75f;
		yield return new WaitForEndOfFrame();
		hideMe();
	}

	public virtual void hideMe()
	{
		iTween.Stop(gameObject, false);
		onDisplay = false;
		Vector3 tPos = transform.localPosition;
		// With localX at 5.75, the hidden position is x = -19.25.
		tPos.x = localX - 25f;
		transform.localPosition = tPos;
	}

	public virtual IEnumerator UpdateMessage(string _title, string _description)
	{
		hideMe();
		title.DrawText(_title);
		description.DrawText(_description);
		yield return new WaitForEndOfFrame();
		iTween.MoveTo(gameObject, new Hash {
		                              { "x", localX },
		                              { "time", 0.7f },
		                              { "islocal", true },
		                              { "easetype", "easeOutElastic" }
		                              });
	}

	public virtual void Main()
	{
	}
}
