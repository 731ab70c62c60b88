/*
 * Holds one placed tile, caches its SpriteRenderer and destroys the tile's own GameObject when it
 * is removed.
 */
using System;
using UnityEngine;

[Serializable]
public class fjSpriteDisplay : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;

	public virtual void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public virtual void SetSprite(Sprite sp)
	{
		spriteRenderer.sprite = sp;
	}

	public virtual void Destroy()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
