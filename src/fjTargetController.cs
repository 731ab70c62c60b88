/*
 * Supplies a throw direction equal to the frog's follow-camera forward vector; Start waits one end
 * of frame before looking up the frog and its camera.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjTargetController : MonoBehaviour {
	protected Transform cameraTransform;
	protected fjFrogData frogData;
	
	// Use this for initialization
	public virtual IEnumerator  Start () {
		yield return new WaitForEndOfFrame();
		
		if(frogData == null)
			frogData = fjFrogData.ScanUpwardForFrogData(transform);
		
		cameraTransform = frogData.GetFollowCamera().transform;
	}

	public virtual Vector3 GetThrowVector() {
		// Cannot be used before Start's wait ends, because cameraTransform is unset until then.
		return cameraTransform.forward;
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}

	public virtual void Main () {
	}
}
