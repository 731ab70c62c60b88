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
			((Component) this).renderer.enabled = true;
		}
	}

	/// <summary>
	/// Turns to face whichever camera is about to render it, using that camera's up axis.
	/// </summary>
	public virtual void OnWillRenderObject()
	{
		if (((Component) this).gameObject.active)
		{
			((Component) this).transform.LookAt(((Component) Camera.current).transform.position, ((Component) Camera.current).transform.up);
		}
	}
}
