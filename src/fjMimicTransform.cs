using UnityEngine;


[System.Serializable]
public class fjMimicTransform : MonoBehaviour {

	public Transform mimic;

	// Update is called once per frame
	public virtual void Update () {
		// Copies world pose every frame; mimic must be set or this throws.
		transform.position = mimic.position;
		transform.rotation = mimic.rotation;
	}
}
