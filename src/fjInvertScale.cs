/*
 * Sets a uniform local scale of 1/parentScale; for example, 2 gives 0.5, which cancels a parent's
 * uniform scale of 2.
 */
using UnityEngine;

[System.Serializable]
public class fjInvertScale : MonoBehaviour {


	
	public virtual void InvertScale(float parentScale){

		transform.localScale= new Vector3(1f/parentScale,1f/parentScale,1f/parentScale);

	}
	



}
