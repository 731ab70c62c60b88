using UnityEngine;

// holds the location a frog limb should be when
[System.Serializable]
public class fjFrogLimbPlacer : MonoBehaviour {

	// item limb constrant stuff we should move this to a constrant script some day
	public RootMotion.FinalIK.FullBodyBipedEffector effectorType; // the style of grab body we want
	public HumanBodyBones boneId; // the bone that fixes this body part
	public bool inUse = true;
	public bool isCameraTarget; // flag for the camera

	// limbholder referance to the rigidbody incase its moved/animated
	protected Rigidbody body;

	// local offset/rotation
	protected Vector3 localPos;
	protected Quaternion localRot;

	// used to create local offset
	public virtual void SetBody(Rigidbody rb) {
		body = rb;
		// Offset from the body to this transform in world space, then turned into body-local axes.
		localPos = -body.position + transform.position; // get offset position
		localPos = body.transform.InverseTransformDirection(localPos); // convert to local position space
		// Local rotation such that body.rotation * localRot gives back this transform's rotation.
		localRot = Quaternion.Inverse(body.rotation) * transform.rotation;
	}

	// get a position to work out where the limbs should be relative to ridgid body
	public virtual Vector3 GetPosition() {
		// if we don't have limit then return levels transform
		if (!body) return transform.position;

		Vector3 result;
		// A non-kinematic body reads its rigidbody pose, a kinematic one its transform; both use
		// the local offset from SetBody.
		if (body.isKinematic == false) result = (body.position + body.rotation * localPos); // return the ridgid body rotation if not zero 
		else result = body.transform.position + body.transform.rotation * localPos; // default to parent position
		return result;
	}

	// get a rotation relative to the rigidbody
	public virtual Quaternion GetRotation() {
		// if we don't have limit then return levels transform
		if (!body) return transform.rotation;

		Quaternion result;
		if (body.isKinematic == false) result = (body.rotation * localRot); // return the ridgid body rotation if not zero 
		else result = body.transform.rotation * localRot; // default to parent position
		return result;
	}


	// start the holder
	public virtual void Main() {}
}
