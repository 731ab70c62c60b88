/*
 * Holds references to an audio object and two transforms; its Update and Main are empty.
 */
using System;
using UnityEngine;

[System.Serializable]
public class fjEnvironmentSound : MonoBehaviour
{
	public GameObject audioObject;
	public Transform sourceTransform;
	public Transform musicTransform;
	public virtual void  Update()
	{
	}
	public virtual void  Main()
	{
	}
}
