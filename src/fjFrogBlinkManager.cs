/*
 * Component with a protected frog data field and an empty Main.
 */
using System;
using UnityEngine;

[Serializable]
public class fjFrogBlinkManager : MonoBehaviour
{
	protected fjFrogData frogData;
	
	public fjFrogBlinkManager()
	{
	}
	
	public virtual void Main()
	{
	}
}
