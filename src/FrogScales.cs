/*
 * Serializable head and body scale factors, each starting at 1.
 */
using System;
using UnityEngine;

[Serializable]
public class FrogScales
{
	public float headScale;
	public float bodyScale;
	
	public FrogScales()
	{
		headScale = 1f;
		bodyScale = 1f;
	}
}
