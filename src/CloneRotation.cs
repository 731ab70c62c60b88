using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CloneRotation : MonoBehaviour {

	public Transform target;

	//controls whether position is cloned in addition to rotation
	
	public bool clonePosition;
	
    public CloneRotation () {
		clonePosition=true;
    }

    /// <summary>
    /// Runs after Update so it copies the target's pose as of this frame.
    /// </summary>
    public void LateUpdate () {
		//clone position if the user asked us to
		if (clonePosition){
			transform.position=target.position;
		}
		transform.rotation=target.rotation;
		
    }

    public void Main () { }
}
