/*
 * Serializable data holder with an int array, four ints defaulting to 0 through 3, and four
 * Vector3 fields defaulting to zero.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class SegmentDefinitionOld
{
	public int[] normalids;
	public int A = 0;
	public int B = 1;
	public int C = 2;
	public int D = 3;
	public Vector3 startCenter = new Vector3(0, 0, 0);
	public Vector3 endCenter = new Vector3(0, 0, 0);
	public Vector3 startSide = new Vector3(0, 0, 0);
	public Vector3 endSide = new Vector3(0, 0, 0);
}
