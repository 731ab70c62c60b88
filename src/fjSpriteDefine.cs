/*
 * Holds a sprite's id and block type, and packs them with a position into a hashtable keyed "id",
 * "x", "y" and "b".
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fjSpriteDefine
{
	public int id;
	
	public int blockType;
	
	public fjSpriteDisplay spriteDisplay;

	public fjSpriteDefine()
	{
	}
	
	public virtual Hashtable GetHash(Vector2 key)
	{
		global::Boo.Lang.Hash hash = new global::Boo.Lang.Hash();
		hash.Add("id", id);
		hash.Add("x", key.x);
		hash.Add("y", key.y);
		hash.Add("b", blockType);
		return hash;
	}
}
