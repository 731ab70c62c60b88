/*
 * Two-state button that shows either the onState or the offState renderer, keeping isOn and
 * isSelected equal to the visible state; Start resets it to off.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ButtonToggleControl : MonoBehaviour {

	public bool isSelected;
	
	public Renderer onState;
	public Renderer offState;

	public bool isOn=false;

    public ButtonToggleControl () {
		
    }

    public void Start () {
		setOff();
    }

    public void setOn () {
		isOn=true;
		isSelected=true;
		onState.enabled=true;
		offState.enabled=false;
    }

    public void setOff () {
		isOn=false;
		isSelected=false;
		onState.enabled=false;
		offState.enabled=true;
    }

}
