/*
 * An on-screen prompt that slides into view and reports when its bound button is pressed.
 * StartLabel sets the text and button letter, and ShowLabel tweens the label in and marks it as a
 * button. ActivateLabel then enables input, and CheckInput reports a press each time it is polled.
 * notInUse, set by CloseLabel or by an already unlocked "buytoilet" action, makes updatePosition,
 * ShowLabel, ActivateLabel and CheckInput do nothing until SetInUse clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class fjIntefaceLabel : MonoBehaviour
{
	public TextDisplay ouyaButton;
	
	public TextDisplay buttonDisplay;
	
	public string buttonAction = string.Empty;
	
	public string buttonLabel = "a";
	
	protected bool labelActive = false;
	
	protected float outX;
	
	protected float inX;
	
	protected bool isHanging = false;
	
	public bool isButton = false;
	
	private bool notInUse = false;
	
	public bool overrideInput = false;

	public virtual void Awake()
	{
		inX = -10;
		// The label is shown at x = -10 and hidden at x = 5; an active label sits one unit further
		// in, at -11.
		outX = inX + 15;
	}

	/// <summary>
	/// Only the immediate case moves the label; passing false does nothing.
	/// </summary>
	public virtual void RemoveLabel(bool immediate)
	{
		if (immediate)
		{
			Vector3 tPos = transform.localPosition;
			tPos.x = outX;
			transform.localPosition = tPos;
			isButton = false;
		}
	}
	
	public virtual void SetInUse(bool anim)
	{
		notInUse = false;
		if (anim)
		{
			ShowLabel(0);
		}
	}

	public virtual void updatePosition()
	{
		if (notInUse)
		{
			return;
		}
		if (isButton)
		{
			float localInX = inX;
			if (labelActive)
			{
				localInX -= 1;
			}
			Vector3 tPos = transform.localPosition;
			tPos.x = localInX;
			transform.localPosition = tPos;
		}
	}

	/// <summary>
	/// Slides the label to its shown spot after delay seconds and marks it as a button, which
	/// updatePosition and ActivateLabel require.
	/// </summary>
	public virtual void ShowLabel(float delay)
	{
		if (notInUse)
		{
			return;
		}
		float localInX = inX;
		if (labelActive)
		{
			localInX -= 1;
		}
		iTween.MoveTo(gameObject, new Hash {
		                              { "x", localInX },
		                              { "time", 0.4f },
		                              { "delay", delay },
		                              { "islocal", true }
		                              });
		isButton = true;
	}
	
	public virtual void ActivateLabel()
	{
		if (notInUse)
		{
			return;
		}
		if (isButton)
		{
			ouyaButton.DrawText(buttonLabel);
			labelActive = true;
		}
	}
	
	public virtual void DeActivateLabel()
	{
		ouyaButton.DrawText(string.Empty);
		labelActive = false;
	}

	public virtual void StopHanging(string label)
	{
		buttonDisplay.DrawText(label);
		isHanging = false;
	}

	public virtual IEnumerator MakeHang()
	{
		isHanging = true;
		// The dots run from three up to nine and then restart at one, redrawn every quarter second
		// until StopHanging clears isHanging.
		int myCount = 3;
	
		buttonDisplay.DrawText("...");
		while (isHanging)
		{
			if (isHanging)
			{
				string dots = string.Empty;
				for (int i = 0; i < myCount; i++)
				{
					dots = dots + ".";
				}
				myCount++;
				if (myCount > 9)
				{
					myCount = 1;
				}
				buttonDisplay.DrawText(dots);
			}
			yield return new WaitForSeconds(0.25f);
		}
	}

	public virtual void CloseLabel()
	{
		notInUse = true;
		RemoveLabel(true);
	}
	
	public virtual void StartLabel(string label, string button, string _buttonAction)
	{
		buttonAction = _buttonAction;
		buttonDisplay.DrawText(label);
		buttonLabel	= button;
		ouyaButton.DrawText(buttonLabel);
		// For "buytoilet", the label shows animated dots while the "toiletOpen" preference is not
		// "true", and retires itself once it is.
		if (_buttonAction == "buytoilet")
		{
			if (PlayerPrefs.GetString("toiletOpen", "false") != "true")
			{
				StartCoroutine(MakeHang());
			}
			else
			{
				notInUse = true;
				RemoveLabel(true);
			}
		}
	}

	public virtual void OnMouseDown()
	{
		overrideInput = true;
	}

	public virtual bool CheckInput()
	{
		if (notInUse)
		{
			return false;
		}
		if (!labelActive)
		{
			return false;
		}
		else
		{
			// A mouse click counts as a press; this class never clears overrideInput, so after one
			// click every poll returns true while the label is active.
			bool checkKey = overrideInput;
			// Letters map to buttons out of order: a to action 1, b to 3, c to 4, d to 2; any
			// other letter relies on the mouse alone.
			switch (buttonLabel)
			{
			case "a":
				if (fjButtonControls.GetInstance().GetAction1Down())
				{
					checkKey = true;
				}
				break;
			case "b":
				if (fjButtonControls.GetInstance().GetAction3Down())
				{
					checkKey = true;
				}
				break;
			case "c":
				if (fjButtonControls.GetInstance().GetAction4Down())
				{
					checkKey = true;
				}
				break;
			case "d":
				if (fjButtonControls.GetInstance().GetAction2Down())
				{
					checkKey = true;
				}
				break;
			}
			return checkKey;
		}
	}

	public virtual void Main()
	{
	}
}
