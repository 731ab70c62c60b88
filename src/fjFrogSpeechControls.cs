/*
 * Component whose constructor, Start, Update and Main are all empty.
 */
using System;
using UnityEngine;

[Serializable]
public class fjFrogSpeechControls : MonoBehaviour
{
	
		public fjFrogSpeechControls()
		{
		}
	
		public virtual void Start()
		{
		}
	
		public virtual void Update()
		{
		}
	
		public virtual void Main()
		{
		}
}
