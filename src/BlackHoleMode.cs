/*
 * Declares the two serializable black hole modes, REPEL (0) and ATTRACT (1).
 */
using UnityEngine;

[System.Serializable]
public enum BlackHoleMode {
	REPEL,
	ATTRACT
}
