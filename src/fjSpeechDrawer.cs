/*
 * Holds references to dialogue and button text displays and small and large renderers; every
 * method is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class fjSpeechDrawer : MonoBehaviour
{
	public TextDisplay dialogue1;
	public TextDisplay dialogue2;
	public TextDisplay ouyaButton;
	public Renderer smallRenderer;
	public Renderer largeRenderer;
	
	public fjSpeechDrawer()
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
