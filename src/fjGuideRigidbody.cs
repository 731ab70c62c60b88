/*
 * Each physics step turns the rigidbody so its forward axis points at a spot ten units ahead of
 * trForward. Move shifts the body by a delta: directly by position when it is kinematic, otherwise
 * through velocity.
 */
using System;
using UnityEngine;
[System.Serializable]
public class fjGuideRigidbody : MonoBehaviour
{
    public fjGuideRigidbody() => force = 0.1f;
    public Transform trForward;
    public float force;
    public virtual void FixedUpdate()
    {    
        Quaternion rot = new Quaternion();
        
        Vector3 targ = this.trForward.position + this.trForward.forward * 10;
        Vector3 diff = targ - this.transform.position;
        
        // FromToRotation gives the turn from the current forward to the target direction;
        // multiplying it on the left applies that turn in world space.
        rot = Quaternion.FromToRotation( transform.forward, diff );
        this.rigidbody.rotation = rot * this.rigidbody.rotation;
    }
    
    public virtual void Move(Vector3 deltaPosition, Quaternion deltaRotation)
    {
        if (this.rigidbody.isKinematic)
        {
            this.transform.position = this.transform.position + deltaPosition;
        }
        
        else
        {
            // Dividing by deltaTime gives the velocity that covers deltaPosition in one step, e.g.
            // 0.1 units over 0.02 s is 5 units per second.
            this.rigidbody.velocity = deltaPosition / Time.deltaTime;
        }
        
    }
    
    public virtual void Main()
    {
    }
}
