/*
 * Palette button: a mouse click on its collider sends its stored sprite index to the organizor's
 * SetSelected, which makes that sprite the next one placed.
 */
using System;
using UnityEngine;

[Serializable]
public class fjSpriteSelector : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public int selectedId;

	public fjPixelOrganizor pixelOrganizor;

	public virtual void Start()
	{
		if (!spriteRenderer)
		{
			spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		}
	}

	public virtual void Update()
	{
	}

	public virtual void OnMouseDown()
	{
		if (pixelOrganizor)
		{
			Debug.Log("set draw to selected Id " + selectedId);
			pixelOrganizor.SetSelected(selectedId);
		}
	}
}
