/*
 * Startup driver that finds the fjPixelOrganizor on this object or its children, calls init, and
 * then either puts it into edit mode or loads sprites for play, drawing targetLevel if drawOnLoad
 * is set. The other methods look the organizor up themselves, so they also work before Start.
 */
using System;
using UnityEngine;

[Serializable]
public class fjPixelSystem : MonoBehaviour
{
	protected fjPixelOrganizor pixels;

	public string targetLevel;

	public string targetSpriteLevel = "retro1";

	public bool drawOnLoad;

	public bool isEditing = false;

	public virtual void Start()
	{
		if (!pixels)
		{
			pixels = gameObject.GetComponentInChildren<fjPixelOrganizor>();
		}
		pixels.init();
		if (isEditing)
		{
			pixels.SetForEditing();
		}
		else
		{
			pixels.GetSprites();
			pixels.isEditing = false;
		}
		if (drawOnLoad)
		{
			RenderPixels();
		}
	}

	public virtual void RenderPixels()
	{
		if (!pixels)
		{
			pixels = gameObject.GetComponentInChildren<fjPixelOrganizor>();
		}
		pixels.GetSprites();
		pixels.Render(targetLevel);
	}

	public virtual void ClearPixels()
	{
		if (!pixels)
		{
			pixels = gameObject.GetComponentInChildren<fjPixelOrganizor>();
		}
		pixels.WipeLevelImmediate();
	}

	public virtual void LoadSpriteSomething()
	{
		if (!pixels)
		{
			pixels = gameObject.GetComponentInChildren<fjPixelOrganizor>();
		}
		pixels.LoadSpriteSomething(targetSpriteLevel);
	}
}
