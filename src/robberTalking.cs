/*
 * Holds a tracking camera and speech state; only OnDisable does anything, clearing isTalking,
 * while Start and startSpeech are empty.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class robberTalking : MonoBehaviour
{
	public Camera trackCamera;

	protected int currentSpeach = 0;

	protected ArrayList speach;

	protected bool isTalking = false;

	public virtual void Start()
	{
	}

	public virtual void OnDisable()
	{
		isTalking = false;
	}

	public virtual void startSpeech()
	{
	}

	public virtual void Main()
	{
	}
}
