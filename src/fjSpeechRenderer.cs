/*
 * Records this object's screen position at each camera render while rendering is on, for callers
 * to read and clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class fjSpeechRenderer : MonoBehaviour
{
	public bool isRendering;
	public List<Vector3> screenPositionsToRender;
	protected Transform trackTransform;
	
	public fjSpeechRenderer()
	{
	}
	
	/// <summary>
	/// Only starts a new empty list when not already rendering, so repeat calls keep collected
	/// positions.
	/// </summary>
	public virtual void StartRendering()
	{
		if (!isRendering)
		{
			screenPositionsToRender = new List<Vector3>();
			isRendering = true;
		}
	}
	
	public virtual void OnDisable()
	{
		isRendering = false;
	}
	
	public virtual void ClearCache()
	{
		screenPositionsToRender.Clear();
	}
	
	public virtual List<Vector3> GetScreenRenderPositions()
	{
		return screenPositionsToRender;
	}
	
	/// <summary>
	/// Called once per camera about to render the object, so two cameras add two entries per frame.
	/// </summary>
	public virtual void OnWillRenderObject()
	{
		if (isRendering)
		{
			Camera cam = Camera.current;
			Vector3 screenPosition = 
				cam.WorldToScreenPoint(transform.position);
			screenPositionsToRender.Add(screenPosition);
		}
	}
	
	public virtual void Main()
	{
	}
}
