/*
 * On Awake, shows one newspaper and hides the rest, cycling through them across loads with a
 * counter kept in PlayerPrefs.
 */
using System;
using UnityEngine;

[Serializable]
public class fjNewPaperRenderer : MonoBehaviour
{
	public GameObject[] renderers;
	
	public fjNewPaperRenderer()
	{
	}
	
	public virtual void Awake()
	{
		foreach (GameObject c in renderers)
		{
			c.SetActive(false);
		}
		int nextNewspaper = PlayerPrefs.GetInt("nextNewspaper", 0);
		// A saved index at or past the end wraps to 0.
		nextNewspaper = (nextNewspaper < renderers.Length) ? nextNewspaper : 0;
		renderers[nextNewspaper].SetActive(true);
		nextNewspaper++;
		PlayerPrefs.SetInt("nextNewspaper", nextNewspaper);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
