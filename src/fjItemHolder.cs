/*
 * Each physics step, sets the Rigidbody's rotation to trackTransform's rotation, so the item turns
 * with the tracked transform.
 */
using UnityEngine;
	
/**
 * manipulates orientation of item while carried
 */
[System.Serializable]
public class fjItemHolder : MonoBehaviour
{
	public Vector3 fwdAxis = new Vector3(0f, 0f, 1f);
	public Transform handTarget;
	public Transform trackTransform;
	
	public virtual void  Start ()
	{
	}
	
	public virtual void  FixedUpdate ()
	{
		GetComponent<Rigidbody>().rotation = trackTransform.rotation;
	}
	
    public virtual void Main() { }
}
