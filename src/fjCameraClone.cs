using UnityEngine;

[System.Serializable] public class fjCameraClone : MonoBehaviour {

	public Camera parentCamera;
	public Camera myCamera;
	public bool cloneRect = true;
	public bool changeClipping = true;

	public virtual void LateUpdate () {
		UpdateCamera(); // to set the clones position ready for rendering
	} // LateUpdate

	public virtual void UpdateCamera () {
		// Mirrors the parent's enabled state every frame, so switching the parent also switches
		// the clone.
		myCamera.enabled = parentCamera.enabled; // for fjCameraSwitcher script
		myCamera.enabled = parentCamera.enabled;
		// The clone's far plane sits 0.2 past the parent's near plane, so it renders only a thin
		// slab nearest the camera.
		if (changeClipping) myCamera.farClipPlane = parentCamera.nearClipPlane+0.2f;
		if (cloneRect) {
			myCamera.rect = parentCamera.rect;
			myCamera.fieldOfView = parentCamera.fieldOfView;
		}
	} // UpdateCamera

	public virtual void Main () {
	} // Main program
} // fjCameraClone class
