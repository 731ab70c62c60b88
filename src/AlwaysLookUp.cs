/*
 * Each frame points the object's forward axis straight up, then spins it about that axis to line
 * up with the main camera's forward direction.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AlwaysLookUp : MonoBehaviour {

	public Transform target;
    public void Start () {
		GameObject go= GameObject.FindWithTag("MainCamera");
		target=go.transform;
    }

    public void Update () {
		
		transform.rotation = Quaternion.LookRotation (new Vector3(0,1,0));
		Vector3 camVec=target.forward;
		Vector3 upVec=transform.up;
		float ang=Vector3.Angle(camVec,upVec);
		// Turning by 360-ang equals turning back by ang: with ang 30, a 330-degree turn.
		transform.RotateAround(transform.position,transform.forward,360-ang);
    }
    public void Main () { }

}
