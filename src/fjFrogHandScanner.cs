/*
 * Holds an array of hand sensors and forwards calls to them, so other code can treat the hands as
 * one unit. Start must run before any sensor update: it gives each sensor this transform as its
 * origin, along with the jump layers. The per-hand methods treat index 0 as the left hand and
 * index 1 as the right. Wall contact, touch targets, fixing and releasing are forwarded either to
 * every sensor or to the two indexed ones.
 */
using System;
using UnityEngine;
[System.Serializable]
public class fjFrogHandScanner : MonoBehaviour
{
    public LayerMask jumpLayers;
    public fjHandSensor[] sensors;
    /// <summary>
    /// Only written when a sensor reports contact, so it keeps the last wall found while no sensor
    /// touches one.
    /// </summary>
    public Vector3 wallNormal;
    
    /// <summary>
    /// Every sensor is checked; when more than one touches a jump layer, the last one in the array
    /// sets wallNormal.
    /// </summary>
    public virtual bool IsContactingWall()
    {
        bool touching = false;
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            fjHandSensor sensor = sensors[i];
            if (sensor.GetWallLayerContact())
            {
                this.wallNormal = sensor.GetWallNormal();
                touching = true;
            }
        }
        
        return touching;
    }
    
    public virtual void Start()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            sensors[i].Initialize(this.transform);
            sensors[i].SetJumpLayers(this.jumpLayers);
        }
    }
    
    
    public virtual void UpdateHandScanners()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            sensors[i].UpdateSensor();
        }
    }
    
    
    public virtual void UpdateLeftHandScanner() => this.sensors[0].UpdateSensor();
    
    public virtual void UpdateRightHandScanner() => this.sensors[1].UpdateSensor();
    
    public virtual void ReleaseRightHand() => this.sensors[1].ReleaseObject();
    
    public virtual void ReleaseLeftHand() => this.sensors[0].ReleaseObject();
    
    public virtual void ReleaseObject()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            sensors[i].ReleaseObject();
        }
    }
    
    /// <summary>
    /// Entering and leaving ragdoll both drop any hold.
    /// </summary>
    public virtual void EnterRagdoll() => ReleaseObject();
    
    public virtual void ExitRagdoll() => ReleaseObject();
    
    /// <summary>
    /// Both hands get the same target, size and mass; for targets below the large size this also
    /// shrinks their cast radius.
    /// </summary>
    public virtual void TargetDynamicObject(Rigidbody rb, float _size, float _mass)
    {
        sensors[0].SetTouchTarget(rb, _size, _mass);
        sensors[1].SetTouchTarget(rb, _size, _mass);
    }
    
    /// <summary>
    /// Returns false rather than reading a sensor that the array does not have.
    /// </summary>
    public virtual bool LeftHandHasTouch() => sensors.Length >= 1 ? sensors[0].HasTarget() : false;
    
    public virtual bool RightHandHasTouch() => sensors.Length >= 2 ? sensors[1].HasTarget() : false;
    
    public virtual void ResetSphereCastRadius()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            // Sets a fixed 0.6 rather than the radius each sensor captured at Initialize; the next
            // ReleaseObject on a sensor restores the captured value.
            sensors[i].sphereCastRadius = 0.6f;
        }
        
    }
    
    public virtual bool LeftHandChanged() => sensors.Length >= 1 ? sensors[0].HasChanged() : false;
    
    public virtual bool RightHandChanged() => sensors.Length >= 2 ? sensors[1].HasChanged() : false;
    
    public virtual void FixToObject()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            sensors[i].FixToTouchTarget();
        }
        
        
    }
    
    public virtual void ReleaseFromObject()
    {
        int i = 0;
        int l = sensors.Length;
        for (; i < l; i++)
        {
            sensors[i].ReleaseFromTouchTarget();
        }
        
    }
    
    public virtual void Main()
    {
    }
}
