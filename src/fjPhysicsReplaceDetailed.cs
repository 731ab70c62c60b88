/*
 * Keeps this object frozen as a kinematic trigger until anything enters it, then replaces it with
 * replacePrefab at the same position, rotation and local scale.
 */
using System;

[Serializable]
public class fjPhysicsReplaceDetailed : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject replacePrefab;

	protected bool isReplaced = false;

	public virtual void Start()
	{
		UnityEngine.Collider cCol = gameObject.GetComponent<UnityEngine.Collider>();
		if (cCol != null)
		{
			cCol.isTrigger = true;
		}
		UnityEngine.Rigidbody rb = gameObject.GetComponent<UnityEngine.Rigidbody>();
		if (rb != null)
		{
			rb.isKinematic = true;
		}
	}

	public virtual void ReAssemble()
	{
		// isReplaced stops a second trigger in the same frame from spawning another copy before
		// Destroy takes effect.
		if (isReplaced)
		{
			return;
		}
		UnityEngine.GameObject o = UnityEngine.Object.Instantiate(replacePrefab, transform.position, transform.rotation) as UnityEngine.GameObject;
		o.transform.localScale = transform.localScale;
		isReplaced = true;
		UnityEngine.Object.Destroy(gameObject);
	}

	public virtual void OnTriggerEnter()
	{
		ReAssemble();
	}

	public virtual void Main()
	{
	}
}
