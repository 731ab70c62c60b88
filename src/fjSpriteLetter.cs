/*
 * One glyph entry: the letter string used for lookup, its sprite, and the width factor used to
 * advance layout.
 */
using UnityEngine;
using System;

[Serializable]
public class fjSpriteLetter {
	public  string  letter;
	public  Sprite  sprite;
	public  float  widthFactor;
}
