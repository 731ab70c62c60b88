using UnityEngine;

public class WheelSpinner : MonoBehaviour {
	
	public Transform[] wheels;
	
	protected Vector3 oldPos;
	
	// Use this for initialization
	void Start () {
	
		oldPos = transform.position;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Distance moved since last frame; a parked car gives zero, so wheels stay still.
		Vector3 diff = -oldPos + transform.position;
		float speed = diff.magnitude;
		oldPos = transform.position;
		foreach(Transform wheel in wheels) {
		// Spin angle grows with frame distance, e.g. 0.05 units moved turns each wheel 1 degree,
		// so faster frames or lower frame rates spin more per frame.
		wheel.RotateAround(wheel.position, wheel.right, speed * (10 * 2));
		}
		
	}
	
}
