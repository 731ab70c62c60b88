/*
 * Billboard that turns toward whichever camera is about to render it, optionally forcing its
 * renderer on at start.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class fjFaceCamera : MonoBehaviour
{
	public bool forceShow;
	public virtual void Start()
	{
		if (forceShow)
		{
			renderer.enabled = true;
		}
	}

	public virtual void OnWillRenderObject()
	{
		if (gameObject.active)
		{
			transform.LookAt(Camera.current.transform.position, Camera.current.transform.up);
		}
	}
}
