/*
 * Forwards a joint break on this object to the optional target by message, then removes this
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class JointBreakMessenger : MonoBehaviour
{
    public GameObject target;

    public virtual void OnJointBreak(float breakForce)
    {
        if (target != null)
            target.SendMessage("OnJointBreak");
        Destroy(gameObject.GetComponent(typeof(JointBreakMessenger)));
    }
}
