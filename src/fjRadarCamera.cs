/*
 * Holds a transform to track; its Start and LateUpdate do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class fjRadarCamera : MonoBehaviour
{
	public Transform trackTransform;
	
	public virtual void Start()
	{
	}
	
	public virtual void LateUpdate()
	{
	}
}
