/*
 * Sends ActivateTransition to target when a player enters this trigger, either a collider tagged
 * PlayerController or a ragdoll limb whose IsPlayer is true. With isOneShot set, the first
 * dispatch latches isDispatched and later entries are ignored.
 */
using UnityEngine;

/// <summary>
/// dispatch a message to a target gameobject
/// </summary>
[System.Serializable]
public class fjDispatchActivationTrigger : MonoBehaviour
{

	/// <summary>
	/// what we want to activate
	/// </summary>
	public GameObject target;
	
	public bool isOneShot = true;
	
	protected bool isDispatched;

	public virtual void OnTriggerEnter(Collider other)
	{
		if(isDispatched)
			return;
		if(other.gameObject.tag=="PlayerController")
		{
			Debug.Log("dispatch");
			// DontRequireReceiver means a target without an ActivateTransition method causes no
			// error.
			target.SendMessage("ActivateTransition",SendMessageOptions.DontRequireReceiver);
			if(isOneShot)
				isDispatched = true;
		}else
		{
			var limb = other.gameObject.GetComponent<fjRagdollLimbUnit>();
			if(limb && limb.IsPlayer())
			{
				Debug.Log("dispatch");
				target.SendMessage("ActivateTransition",SendMessageOptions.DontRequireReceiver);
				if(isOneShot)
					isDispatched = true;
			}
		}
	}
	
}
