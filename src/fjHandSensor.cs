/*
 * Places one hand of a frog on nearby surfaces by sphere-casting from the scanner and pinning the
 * hand's source transform to the hit. Initialize must run first to store the scanner transform,
 * the hand's resting offset and the free cast radius. Each UpdateSensor calls FindTouchPlacements,
 * which picks a cast origin and direction based on whether a touch target is set and how large it
 * is. It stores the hit in the host's local space and falls back to CheckStillAttached on a miss.
 * PlaceOnSurface converts the stored hit back to world space on each call, so the hand follows a
 * moving host.
 */
using System;
using UnityEngine;
[System.Serializable]
public class fjHandSensor
{
    public fjHandSensor()
    {
        sphereCastRadius = 0.5f;
        sphereCastDistance = 1f;
        enabled = true;
        minDistance = 0.1f;
        hasChanged = true;
        LRFact = 1f;
        grabSize = 1f;
        handUpVector = new Vector3(0, 1, 0);
        largeGrabSize = 1.5f;
        maxMass = 81f;
        scaleTouch = 1f;
    }
    /// <summary>
    /// Compared with each grip point's attraction, to choose grip points meant for this hand or for
    /// both hands.
    /// </summary>
    public fjHand hand;
    protected Transform sensorTransform;
    public Transform sourceTransform;
    /// <summary>
    /// The source transform's local position at Initialize, reused in the scanner's frame as the
    /// resting offset and the default cast direction.
    /// </summary>
    protected Vector3 localDirection;
    public float sphereCastRadius;
    public float sphereCastDistance;
    protected bool enabled;
    protected RaycastHit hit;
    public LayerMask touchLayers;
    public float minDistance;
    protected float lastWallFind;
    protected bool found;
    protected Vector3 targetPosition;
    protected Quaternion targetRotation;
    protected float speedF;
    protected Transform hostTransform;
    /// <summary>
    /// Hit point and normal are kept in hostTransform's local space so they stay valid while the
    /// host moves or rotates.
    /// </summary>
    protected Vector3 localHitPosition;
    protected Vector3 localHitNormal;
    protected bool isAttached;
    protected bool hasTarget;
    protected bool hasChanged;
    /// <summary>
    /// Multiplies every sideways right-vector offset, so a value of -1 mirrors them to the other
    /// side.
    /// </summary>
    public float LRFact;
    public fjRagdollLimbUnit targetLimb;
    public bool debugHands;
    public bool hasTouchTarget;
    public Rigidbody touchTarget;
    protected float grabSize;
    protected float grabMass;
    /// <summary>
    /// Used as the up direction in LookRotation when the hand is placed; it is reset on every cast.
    /// </summary>
    protected Vector3 handUpVector;
    public bool isContactingJumpLayer;
    protected Vector3 wallNormal;
    protected LayerMask jumpLayers;
    protected float largeGrabSize;
    protected float maxMass;
    protected float scaleTouch;
    /// <summary>
    /// Radius captured at Initialize; ReleaseObject restores it after SetTouchTarget or
    /// FindTouchPlacements has changed sphereCastRadius.
    /// </summary>
    protected float freeSphereCastRadius;
    public virtual bool GetWallLayerContact() => isContactingJumpLayer;
    

    public virtual Vector3 GetWallNormal() => wallNormal;
    public virtual void SetJumpLayers(LayerMask jl) => jumpLayers = jl;
    public virtual void Initialize(Transform scannerTransform)
    {
        lastWallFind = Time.time;
        sensorTransform = scannerTransform;
        // Later casts and debug placement read sensorTransform and localDirection, so this must
        // run before any update.
        localDirection = sourceTransform.localPosition;
        freeSphereCastRadius = sphereCastRadius;
    }
    public virtual void ReleaseObject()
    {
        hasTouchTarget = false;
        found = false;
        hasChanged = true;
        sphereCastRadius = freeSphereCastRadius;
    }
    public virtual void FixToTouchTarget()
    {
        // Fixing needs both the flag and a rigidbody. Either way the sensor is released
        // afterwards, so the hand stops aiming at the target.
        if ((hasTouchTarget && (this.touchTarget != null)))
        {
            Debug.Log("want to fix hands here");
            if (this.targetLimb != null)
                this.targetLimb.FixBody(this.touchTarget);
        }
        this.ReleaseObject();
    }
    public virtual void ReleaseFromTouchTarget()
    {
        if ((hasTouchTarget && (this.touchTarget != null) && (this.targetLimb != null)))
            this.targetLimb.ReleaseBody();
        this.ReleaseObject();
    }
    
    public virtual void UpdateSensor()
    {
        // Debug mode skips casting, holds the hand at its resting offset from the scanner and
        // marks it changed on every update.
        if (debugHands)
        {
            hasChanged = true;
            found = false;
            isAttached = false;
            targetPosition = ((sensorTransform.position + sensorTransform.TransformDirection(localDirection)));
            targetRotation = sourceTransform.rotation;
            sourceTransform.position = targetPosition;
            sourceTransform.rotation = targetRotation;
        }
        
        else if (FindTouchPlacements())
        {
            PlaceOnSurface();
        }
    }
    
    public virtual void SetTouchTarget(Rigidbody rb, float _size, float _mass)
    {
        grabSize = _size;
        grabMass = _mass;
        // With the defaults, a target smaller than 1.5 gets a cast radius of 0.1 until the next
        // cast sets its own radius.
        if (grabSize < (largeGrabSize * scaleTouch))
            sphereCastRadius = (0.1f * scaleTouch);
        
        touchTarget = rb;
        hasTouchTarget = true;
    }
    
    public virtual bool FindTouchPlacements()
    {
        if (!enabled)
            return false;
        
        if ((sensorTransform == null || touchTarget == null))
        {
            found = false;
            isAttached = false;
            hasChanged = true;
            hasTouchTarget = false;
        }
        
        // Kept so hasChanged can be computed at the end.
        bool last_found = this.found;
        Vector3 dir = this.sensorTransform.TransformDirection(localDirection);
        Vector3 castOrigin = this.sensorTransform.position;
        bool isSmall = (this.grabSize < (this.largeGrabSize * this.scaleTouch));
        // With a touch target the cast aims at the target; without one it starts at the scanner
        // and runs along the resting direction.
        if (this.hasTouchTarget)
        {
            dir = this.sensorTransform.forward;
            if (isSmall)
                this.handUpVector = this.sensorTransform.forward;
            
            else
                this.handUpVector = (this.sensorTransform.right * this.LRFact);
            
            Vector3 heading = this.sensorTransform.forward;
            Vector3 target = ((-this.sensorTransform.position + this.touchTarget.position));
            target = target.normalized;
            if (isSmall)
            {
                // hFact grows with size and is capped at scaleTouch; e.g. grabSize 1 gives (0.25 +
                // 1/1.5) * 1.5 = 1.375, capped to 1.
                float hFact = ((((0.25f + (this.grabSize / this.largeGrabSize)) * 1.5f)) * this.scaleTouch);
                hFact = ((hFact <= (1f * this.scaleTouch)) ? hFact : (1f * this.scaleTouch));
                Vector3 spacer = new Vector3(0, 0, 0);
                // Only reachable when scaleTouch is above 1, since being small already requires
                // grabSize below largeGrabSize * scaleTouch. In that case the cast starts one unit
                // further back and hFact is fixed at 0.8.
                if (this.grabSize >= this.largeGrabSize)
                {
                    spacer = ((-this.sensorTransform.forward * (1f * this.scaleTouch)));
                    hFact = (0.8f * this.scaleTouch);
                }
                
                // For grabSize 1, vFact = 0.25 + 0.15 = 0.4 is the sideways offset, and dFact =
                // 0.35 (kept within 0.35..1) is the drop below the target.
                float vFact = (((this.grabSize * 0.25f) + 0.15f) * this.scaleTouch);
                vFact = ((vFact <= (1 * this.scaleTouch)) ? vFact : (1 * this.scaleTouch));
                float dFact = ((this.grabSize * 0.35f));
                dFact = ((dFact <= (1 * this.scaleTouch)) ? ((dFact >= (0.35f * this.scaleTouch)) ? dFact : (0.35f * this.scaleTouch)) : (1 * this.scaleTouch));
                // The origin sits short of the target along the approach line, shifted sideways
                // toward this hand's side and lowered by dFact.
                castOrigin = ((((this.touchTarget.position - ((target * hFact * 0.7f))) + ((this.sensorTransform.right * vFact * this.LRFact))) - new Vector3(0, dFact, 0)) + spacer);
                // Aims at a point dFact above the target's centre, so the cast runs up and in from
                // the lowered origin.
                dir = ((((-castOrigin + this.touchTarget.position)) + new Vector3(0, dFact, 0)));
                dir = dir.normalized;
                // Radius follows size, e.g. grabSize 1.4 gives 0.1.
                this.sphereCastRadius = (this.grabSize / 14f);
            }
            
            else
            {
                // For large targets the cast starts 0.4 toward this hand's side and half a unit
                // below along the scanner's up; the zero-degree rotation leaves that up unchanged.
                // It then casts upward with radius 0.25.
                castOrigin = ((this.sensorTransform.position + ((this.sensorTransform.right * (0.4f * this.scaleTouch)) * this.LRFact)));
                dir = (Quaternion.AngleAxis(0, this.sensorTransform.right) * this.sensorTransform.up);
                castOrigin = ((castOrigin - ((dir * 0.5f * this.scaleTouch))));
                this.sphereCastRadius = (0.25f * this.scaleTouch);
            }
        }
        
        else
        {
            // Uses the previous cast's hit normal. Facing a wall head-on (angle 0) gives the
            // scanner's up; at 90 degrees it gives the sideways vector.
            float wallAngle = Vector3.Angle(-hit.normal, this.sensorTransform.forward);
            this.handUpVector = Vector3.Lerp((this.sensorTransform.right * this.LRFact), this.sensorTransform.up, (1 - (wallAngle / 90)));
        }
        
        UnityEngine.Debug.DrawLine(castOrigin, (castOrigin + ((dir * ((this.sphereCastDistance + this.sphereCastRadius)))))
        , UnityEngine.Color.green, 0.05f, false);
        // touchLayers limits what the cast can hit. hit keeps the result, and the next cast
        // without a target reads its normal.
        this.found = UnityEngine.Physics.SphereCast(castOrigin
        , this.sphereCastRadius
        , dir
        , out hit
        , (this.sphereCastDistance * 1)
        , this.touchLayers.value);
        this.isContactingJumpLayer = false;
        // Turns the hit object's layer into a bit and tests it against the jump mask; & 31 keeps
        // the shift within an int's 32 bits.
        if ((this.found && (((1 << (this.hit.collider.gameObject.layer & 31)) & this.jumpLayers.value) != 0)))
        {
            this.isContactingJumpLayer = true;
            this.wallNormal = hit.normal;
        }
        
        if (this.found)
        {
            bool isObjectInteraction = false;
            // Using the rigidbody's transform lets the hand follow the whole body rather than one
            // child collider.
            if (this.hit.collider.attachedRigidbody != null)
                this.hostTransform = this.hit.collider.attachedRigidbody.transform;
            
            else
                this.hostTransform = this.hit.collider.transform;
            
            // Tagged hosts can offer grip points. The last matching point in child order wins, and
            // its forward is used as the surface normal.
            if (((this.hostTransform.gameObject.tag == "FocusBody") || (this.hostTransform.gameObject.tag == "FrogInteraction")))
            {
                fjFocusIKLocation[] gripPoints = this.hostTransform.gameObject.GetComponentsInChildren<fjFocusIKLocation>();
                int i = 0;
                for (int len = gripPoints.Length; i < len; i++)
                {
                    if(gripPoints[i]!=null)
                    if (((hand == gripPoints[i].attraction) || (gripPoints[i].attraction == fjHand.BOTH)))
                    {
                        this.localHitPosition = this.hostTransform.InverseTransformPoint(gripPoints[i].transform.position);
                        this.localHitNormal = this.hostTransform.InverseTransformDirection(gripPoints[i].transform.forward);
                        isObjectInteraction = true;
                    }
                    
                }
                
            }
            
            if (!isObjectInteraction)
            {
                this.localHitPosition = this.hostTransform.InverseTransformPoint(this.hit.point);
                this.localHitNormal = this.hostTransform.InverseTransformDirection(this.hit.normal);
            }
            
            this.isAttached = true;
        }
        
        // A miss does not drop a hold at once; the hold is kept while the arm stretch check
        // passes.
        if (!this.found)
        {
            this.isAttached = this.CheckStillAttached();
            this.found = this.isAttached;
        }
        
        if (this.found)
            this.PlaceOnSurface();
        
        // True only on the update where found flips, such as a first grab or a release.
        this.hasChanged = (this.found != last_found);
        return this.found;
    }
    
    public virtual bool HasTarget()
    {
        // Checks found, then isAttached, then debug mode, so a hand in debug mode always reports a
        // target.
        bool targeted = found;
        if (!targeted)
        {
            targeted = this.isAttached;
        }
        
        if ((!targeted))
        {
            targeted = debugHands;
        }
        
        return targeted;
    }
    public virtual bool HasChanged() => hasChanged;
    public virtual bool CheckStillAttached()
    {
        if (!this.isAttached)
            return false;
        
        if (this.hostTransform == null)
        {
            this.isAttached = false;
            return false;
        }
        
        return this.CheckArmStretchAngle();
    }
    /// <summary>
    /// The hold stays if the stored point is within 1.5 units of the scanner and, with height
    /// ignored, the direction to it lies less than 90 degrees from the surface normal.
    /// </summary>
    public virtual bool CheckArmStretchAngle()
    {
        bool stillAttached = false;
        float maxLength = 1.5f;
        Vector3 delta = ((-this.sensorTransform.position + this.hostTransform.TransformPoint(this.localHitPosition)));
        if ((delta.magnitude < maxLength))
        {
            if (Vector3.Angle(Vector3.Scale(delta
                    , new Vector3(1, 0, 1)), Vector3.Scale(this.hostTransform.TransformDirection(this.localHitNormal)
                    , new Vector3(1, 0, 1))) < 90)
                stillAttached = true;
        }
        
        return stillAttached;
    }
    public virtual void PlaceOnSurface()
    {
        // Sets the hand 0.05 units off the surface along the normal, facing into it, with
        // handUpVector as up.
        targetPosition = ((this.hostTransform.TransformPoint(this.localHitPosition) + ((this.hostTransform.TransformDirection(this.localHitNormal) * 0.05f))));
        this.targetRotation = Quaternion.LookRotation(-this.hostTransform.TransformDirection(this.localHitNormal), this.handUpVector);
        this.sourceTransform.position = targetPosition;
        this.sourceTransform.rotation = targetRotation;
    }
    
    public virtual void OverrideLocation()
    {
        // Only sets the targets; MoveTo is what copies them onto the hand.
        found = false;
        hasChanged = true;
        if (this.debugHands)
        {
            targetPosition = ((sensorTransform.position + sensorTransform.TransformDirection(localDirection)));
            targetRotation = sourceTransform.rotation;
        }
        
        else
        {
            this.targetPosition = this.targetLimb.boneTransform.position;
            this.targetRotation = this.targetLimb.boneTransform.rotation;
        }
        
    }
    public virtual void MoveTo()
    {
        // speedF eases toward 1 while found and enabled, and toward 0 otherwise, closing 3 *
        // deltaTime of the gap on each call.
        float targetSpeed = ((!this.found || !this.enabled) ? 0 : 1);
        this.speedF = Mathf.Lerp(this.speedF, targetSpeed, (Time.deltaTime * 3f));
        sourceTransform.position = targetPosition;
        sourceTransform.rotation = targetRotation;
    }
}
