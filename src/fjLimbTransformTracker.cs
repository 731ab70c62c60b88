using UnityEngine;


[System.Serializable]
public class fjLimbTransformTracker : MonoBehaviour {

	/// <summary>
	/// Only holds a reference; LateUpdate does nothing.
	/// </summary>
	public Transform trackTransform;

	// Update is called once per frame
	public virtual void LateUpdate () {


	}
	

}
