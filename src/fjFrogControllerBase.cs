/*
 * Drives a frog character built on a Unity Rigidbody and CapsuleCollider: it caches the frog's
 * animation, ragdoll, bumper, interaction and sound parts, then moves, grounds and ragdolls the
 * body. Init must run first, since most methods use the components it caches. Each physics tick
 * FixedUpdate syncs the body with the ragdoll state, feeds animation deltas into Move, eases the
 * capsule size through ScaleCapsule, and then either updates the bumper or follows the ragdoll.
 * GroundCheck and CanStand cast a sphere down from the capsule bottom to set onGround, the ground
 * normal and the platform velocity, and call CheckLanding on touchdown. Hard collisions, steep
 * slopes, explosions, fans and rough landings all reach the ragdoll through ConvertEnergyToRagdoll
 * or TransferForceToRagdoll. Locking to a placement sets IKOverride, which makes FixedUpdate do
 * nothing until ReleaseHold clears it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The RequireComponent attributes guarantee the Rigidbody and CapsuleCollider that Init casts and
/// that the movement code reads on every call.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class fjFrogControllerBase : MonoBehaviour
{
  //**************************************************
  //* Frog Base Controller - This will apply main movement and AI Link throughout the Frog Systems
  //**************************************************

  //**************************************************
  //* GENERAL FROG DATA
  //**************************************************
  public fjFrogData frogData;
  /// <summary>
  /// Copied from frogData in Init; ProcessCollisionData uses it to ragdoll the frog on any hit from
  /// a body heavier than 25 mass units.
  /// </summary>
  protected bool isNPC = false;
  /// <summary>
  /// Taken from, or added to, the frogData object in SetAsNPC and handed to the pathfinding proxy.
  /// </summary>
  protected fjNPCActions npcActions;

  //**************************************************
  //* FROG DEPENDENCIES
  //**************************************************
  protected fjCharacterAnimationFrog characterAnimation;
  protected fjRagdollController ragdollController;
  protected fjCharacterBumper bumper;
  protected fjCombatController combatController;
  protected fjCharacterInteraction characterInteraction;
  protected fjTargetController targetingController;
  protected RootMotion.FinalIK.Grounder grounder; 
  protected fjFrogSoundPlayer soundPlayer;                      
  protected fjFrogHandScanner handScanner;

  //**************************************************
  //* Frog Movement Variables
  //**************************************************
  public float forwardAcceleration = 3.0f;        // acceleration for motion
  public float airSpeed = 0.6f;                   // speed multiplier mid-air
  /// <summary>
  /// StartJump multiplies this by 150 to build the jump force, so the default 12 gives a force of
  /// 1800 along the jump direction.
  /// </summary>
  public float jumpPower = 12;                    // jump value
  /// <summary>
  /// Read as a movement amount in several places: ScaleCapsule sizes the airborne capsule from it,
  /// UpdateRagdollState lets the bumper update the body only below 0.2, and StartJump picks a
  /// standing jump at 0.1 or less.
  /// </summary>
  protected float forward = 0; 
  [SerializeField]
  public AdvancedSettings advancedSettings = new AdvancedSettings();
  /// <summary>
  /// Starts 10 units ahead of the frog, as set in Init.
  /// </summary>
  protected Vector3 lookPosSmooth;
  /// <summary>
  /// Raised to 10 whenever a jump starts.
  /// </summary>
  protected float turnAcceleration = 1.0f; 
  /// <summary>
  /// Written by GroundCheck, CanStand, StartJump and ExitRagdoll; it picks the ScaleCapsule branch
  /// and whether Move caps upward speed.
  /// </summary>
  public bool onGround = false;

  /// <summary>
  /// On the ground this is how much shorter the capsule is than its start height; in the air
  /// ScaleCapsule sets it from forward instead.
  /// </summary>
  public float scaleOffset = 0;                                       

  //**************************************************************************
  //* INTERNAL MOVEMENT DATA *SHOULD NOT NEED TO BE TOUCHED IN EDITOR*
  //**************************************************************************
  protected bool aboveVoid;                                           // used to check if the frog is above a void
  /// <summary>
  /// Set from the latest spherecast, and forced straight up when nothing was hit; Move uses it to
  /// tilt upward velocity and to damp slopes.
  /// </summary>
  protected Vector3 normal;                                           // terrain normal
  /// <summary>
  /// GroundCheck eases this toward the point velocity of the rigidbody under the frog, and Move
  /// adds its horizontal part to the frog's velocity.
  /// </summary>
  protected Vector3 platformVelocity;                                 // velocity of the last moving thing we where on
  protected RaycastHit hit;                                           // used for going off terrain normals and thus slopes
  /// <summary>
  /// GroundCheck leaves onGround alone until Time.time passes this, so a jump set 0.1 s ahead is
  /// not grounded again on its first frames.
  /// </summary>
  protected float jumpEndTime;                                        // just used so jump code can disable ground anchoring
  /// <summary>
  /// Move eases this toward the slope damper value at a rate of 5 per second.
  /// </summary>
  protected float forwardMlp;                                         // used when anchoring to ground so we can handle hill speeds
  protected float groundDistance;                                     // how close to ground we are
  /// <summary>
  /// GroundCheck eases this field toward a local value of the same name at a rate of 5 per second.
  /// </summary>
  protected float stickyForce;                                        // stickyness to the ground!  
  protected Vector3 jumpVector;                       

  //**************************************************************************
  //* JUMPING
  //**************************************************************************
  protected float lastAirTime;                                        // time in seconds when we last stood on ground
  /// <summary>
  /// Set when GroundCheck sees the frog leave the ground.
  /// </summary>
  protected float startAirTime;                                       // time when we left the ground
  /// <summary>
  /// Init overwrites this start size and the radius below with the collider's own values;
  /// ScaleCapsule, CanStand and GetBottomY measure from them.
  /// </summary>
  protected float startCapsuleHeight = 1;                             // starting size of capsule height
  protected float  startCapuleRadius = 1.0f;                          // starting size of capsule radius
  protected float accumulatedJumpForce;
  /// <summary>
  /// StartJump stops adding force early once 70% of the jump time has passed and this is false.
  /// </summary>
  protected bool isHoldingJump;
  /// <summary>
  /// CheckLanding resets this to zero; a positive value on the ground selects jump style 3.
  /// </summary>
  protected int airJumps;
  /// <summary>
  /// When set, StartJump tilts the jump direction away from the wall normal that the ragdoll
  /// controller reports.
  /// </summary>
  protected bool isOnWall;
  public int doubleJumpMax;

  //**************************************************************************
  //* COMBAT and ATTACKING
  //**************************************************************************
  protected float lastAttackTime;
  protected int attackCombo;
  protected int maxCombo = 6;
  protected float attackDelay = 0.25f;

//**************************************************************************
//* FALLING
//**************************************************************************
  protected float fallTime;

//**************************************************************************
//* IK
//**************************************************************************
  public bool IKOverride = false;
  /// <summary>
  /// Set by LockFrogToTarget; ForceFrogToTarget snaps the body to its transform.
  /// </summary>
  protected fjFrogPlacement lockTarget;

  //**************************************************************************
  //* CHARACTER ROTATIONS/GROUND NORMAL VARIABLES 
  //**************************************************************************
  [Tooltip("The maximum reachable slope angle (in degrees)")]
  public float maxGroundAngleOffset = 40f;                                    // when above this offset the frog will not be able to stand on the slope

  /// <summary>
  /// GetSpherecastHit starts its ray this far above the base and casts four times this far, and the
  /// ground test scales it by frogScale; with 0.4 at scale 1 the ray starts 0.4 up, reaches 1.6,
  /// and the frog counts as grounded under 0.4.
  /// </summary>
  [Tooltip("The distance offset above the ground at which the fjFrog is considered to be airborne (set very slightly above half the capsule collider's height)")]
  public float airborneThreshold = 0.4f;                                      // Threshold distance before we think/declare Frog to be mid-air.

  /// <summary>
  /// GetSlopeDamper starts reducing movement at this angle and reaches full damping at
  /// slopeEndAngle.
  /// </summary>
  [Tooltip("The slope angle (in degrees) at which the fjFrog will start suffering from its 'slope damper' (slip down). Must be less than 'Slope End Angle'")]
  public float slopeStartAngle = 50;

  [Tooltip("The slope angle (in degrees) at which the fjFrog's 'Slope Damper' has taken effect completely. Must be greater than 'Slope Start Angle' ")]
  public float slopeEndAngle = 85;

  /// <summary>
  /// Radius of the sphere GetSpherecastHit sweeps down along groundLayers.
  /// </summary>
  [Tooltip("Collision Testing - Spherecast radius used when checking the ground position")]
  public float spherecastRadius = 0.1f;

  [Tooltip("Layers that should be considered to be part of the ground")]
  public LayerMask groundLayers;

  /// <summary>
  /// Swapped onto the collider by ZeroFriction; the high friction material below is swapped on by
  /// HighFriction.
  /// </summary>
  [Tooltip("Physic material with zero friction - used when the frog is moving ")]
  public PhysicMaterial zeroFrictionMaterial;

  [Tooltip("Physic material with high friction - used when the frog is standing still ")]
  public PhysicMaterial highFrictionMaterial;

//**************************************************************************
//* GEOMETRY
//**************************************************************************
  protected float half = 0.5f;
  protected float originalHeight;
  protected Vector3 originalCenter;
  /// <summary>
  /// Cached in Init from this object's collider.
  /// </summary>
  protected CapsuleCollider capsule;

//**************************************************************************
//* FROG SCALE
//**************************************************************************
  protected float frogScale = 1.0f;

//**************************************************************************
//* PATHFINDING
//**************************************************************************
  public bool unlockOnStand;
  /// <summary>
  /// Created only once in SetAsNPC and parented to the frog.
  /// </summary>
  protected GameObject pathFindingObject;
  protected fjPathFindingProxy pathFindingSystem;
  /// <summary>
  /// Set only after the proxy is fully set up; HasPath and ExitRagdoll check it before touching
  /// pathFindingSystem.
  /// </summary>
  protected bool pathFindingAvailable;
  protected Transform myTarget;

//**************************************************************************
//* JUMPING FROG TO RAGDOLL - ROLL - DANCE FUNCTIONALITY
//**************************************************************************
  public bool jumpStraightToRagdoll;
  /// <summary>
  /// Overwritten in Init from frogData.scaleJumpForce; it multiplies the force of a jump that goes
  /// straight to ragdoll.
  /// </summary>
  public float immediateJumpForce = 1.0f;

//**************************************************************************
//* SCALING!
//**************************************************************************
 protected bool isScaling;

  
//**************************************************************************
//* INTERACT W/ FROG CONTROLLER
//**************************************************************************
    public virtual Rigidbody GetBody()
    {
        return rigidbody;
    }

    public virtual fjCharacterInteraction GetCharacterInteraction()
    {
        return characterInteraction;
    }

    public virtual fjCharacterBumper GetCharacterBumper()
    {
        return bumper;
    }

    public virtual fjFrogHandScanner GetHandScanner()
    {
        return handScanner;
    }

    public virtual fjFrogSoundPlayer GetSoundPlayer()
    {
        return soundPlayer;
    }


    public virtual fjFrogData GetFrogData()
    {
        // Finds and caches the frog data on first use when none was assigned.
        if (!frogData)
            frogData = fjFrogData.ScanUpwardForFrogData(transform);
        return frogData;
    }


    /// <summary>
    /// Fetches the frog data, caches every dependency, and records the capsule's start size; other
    /// methods expect this to have run.
    /// </summary>
    public virtual void Init()
    {
        //retrieve frog data
        if (!frogData)
            frogData = fjFrogData.ScanUpwardForFrogData(transform);

        // Returning here leaves every cached dependency unassigned.
        if(!frogData)
        {
            Debug.Log("NO PLAYER DATA FOUND "+frogData);
            return;
        }

        // The frog system provides the animation and ragdoll components directly; the rest are
        // found by searching children below.
        fjFrogSystem _frog = frogData.frog;
        immediateJumpForce = frogData.scaleJumpForce;

        //Source Specific Cache!!!
        isNPC = frogData.isNPC;

        //Access Components of Frog Object
        characterAnimation = _frog.fAnimation;
        ragdollController = _frog.fRagdoll;

        //***************************
        //* Access Extended Components Using Simple Search
        //***************************
        grounder = characterAnimation.gameObject.GetComponentInChildren<RootMotion.FinalIK.Grounder>();
        // The bumper, interaction, targeting, sound and hand scanner are searched under this
        // object, while the grounder and combat controller are searched under the animation
        // object.
        bumper = gameObject.GetComponentInChildren<fjCharacterBumper>();
        combatController = characterAnimation.gameObject.GetComponentInChildren<fjCombatController>(); 
        characterInteraction = gameObject.GetComponentInChildren<fjCharacterInteraction>(); 
        targetingController = gameObject.GetComponentInChildren<fjTargetController>();
        soundPlayer = gameObject.GetComponentInChildren<fjFrogSoundPlayer>();
        handScanner = gameObject.GetComponentInChildren<fjFrogHandScanner>();
        
        // Counts the frog as having left the ground at startup until GroundCheck sees a landing.
        startAirTime = Time.time;
        // RequireComponent ensures a CapsuleCollider is present for this cast.
        capsule = collider as CapsuleCollider;
        originalHeight = capsule.height;
        originalCenter = capsule.center;
        // -1 is the same jump style written when a jump finishes and on landing.
        characterAnimation.SetJumpStyle(-1);

        //**SETUP INITIAL LOOK AT vector.
        lookPosSmooth = transform.position + (transform.forward * 10);

        //**SETUP INITIAL CAPSULE HEIGHT
        startCapsuleHeight = capsule.height;
        // ScaleCapsule eases back to these captured sizes whenever the frog is grounded and not
        // ragdolled.
        startCapuleRadius = capsule.radius;

        //**ASSIGN SOUND PLAYER TO CHARACTER ANIMATION
        characterAnimation.SetSoundPlayer(soundPlayer);

        //* Setup various settings for the animation system
        characterAnimation.SetIdle();

    }


    //**************************************************
    //* Assings the behavior as an AI Instance
    //* - set up pathfinding
    //**************************************************
    public virtual void SetAsNPC()
    {
        // The pathObject check stops repeated calls from spawning a second helper.
        if(frogData.usePathFinding && !pathFindingObject)
        {
            // Loads the helper prefab from Resources one unit above the frog, then parents it so
            // it travels with the body.
            pathFindingObject =  (GameObject)Instantiate(Resources.Load("frogs/pathfinding/NPCPathFindingAssistant"), transform.position + new Vector3(0, 1, 0), transform.rotation);

            // Reuses the fjNPCActions already on the frog data object, or adds one.
            npcActions = frogData.gameObject.GetComponent<fjNPCActions>();
            if (!npcActions)
                npcActions = frogData.gameObject.AddComponent<fjNPCActions>();

            pathFindingObject.transform.parent = transform;

            pathFindingSystem = pathFindingObject.GetComponent<fjPathFindingProxy>();
            // The proxy gets its actions before the first path update, and only then is
            // pathfinding marked available.
            pathFindingSystem.SetActions(npcActions);
            pathFindingSystem.UpdatePath();
            pathFindingAvailable = true;
        }

        // SetAsNPC and SetAsPlayer both point the animation at this controller and differ only in
        // the isNPC flag.
        characterAnimation.character = GetComponent<fjFrogControllerBase>();
        characterAnimation.isNPC = true;
    }

    public virtual bool HasPath()
    {
        // The && short-circuits, so pathFindingSystem is not read when pathfinding was never set
        // up.
        return pathFindingAvailable && pathFindingSystem.CheckValidPath();
    }

    public virtual Vector3 GetPathfinderMovement()
    {
        // pathFindingSystem is assigned only in SetAsNPC, so this expects that call to have
        // created it; HasPath guards it.
        return pathFindingSystem.GetMovement();
    }


    //**************************************************
    //* Assings the behavior as an Player Instance.
    //**************************************************
    public virtual void SetAsPlayer()
    {
       characterAnimation.character = GetComponent<fjFrogControllerBase>();
       characterAnimation.isNPC = false;


    }

    //************************************
    //* FROG SPINNING DURING RAGDOLL EDGE CASES ONLY!
    //* *NOT FOR NORMAL FROG ROTATION*
    //***********************************
    public virtual void ForceSpin(float angle)
    {
        // Adds a yaw of angle degrees about the frog's up axis on top of the current rotation.
        rigidbody.rotation = rigidbody.rotation * Quaternion.AngleAxis(angle, transform.up);
    }

    //**************************************************
    //* FROG LOCATION FORCED BY FORCE, USE SPARINGLY
    //**************************************************
    public virtual void ForceLocation(Transform t)
    {
        // Moves the body and the animation together so the two stay in the same place.
        rigidbody.rotation = t.rotation;
        rigidbody.position = t.position;
        characterAnimation.Relocate(t);
    }

    // * Face the forward vector in the direction of the param V.
    public virtual void FaceForward(Vector3 v)
    {
        Quaternion newRot;
        // Only the current forward is flattened onto the XZ plane; v is used as given, so a v with
        // height also tilts the body.
        Vector3 flatTransform = Vector3.Scale(transform.forward, new Vector3(1, 0, 1)).normalized;            // current rotation
        Vector3 targetDirection = v;                                                                          // target direction forward vector as param

        // Turns the flat forward onto v and applies that turn on top of the current rotation.
        newRot = Quaternion.FromToRotation(flatTransform, targetDirection);
        rigidbody.rotation = rigidbody.rotation * newRot;
    }

    public virtual Vector3 GetThrowVector()
    {
        return targetingController.GetThrowVector();
    }

    public virtual float GetBottomY()
    {
        // The bottom rises by half the capsule's shrinkage, plus any change of center from 0.625,
        // which is the standing center set by ScaleCapsule and CanStand; with a start height of 2,
        // a height of 1.2 and a center of 0.625, the bottom is position.y + 0.4.
        return (rigidbody.position.y + (startCapsuleHeight - capsule.height)/2) + (capsule.center.y - 0.625f);

    }
    //**************************************************
    //* Gets the bottom of the Frog Object
    //**************************************************
    public virtual Vector3 BaseLoc()
    {
        // Same horizontal position as the body, at the capsule bottom height.
        return new Vector3(rigidbody.position.x, GetBottomY(), rigidbody.position.z);
    }

    //* *NOT USER ACTIONABLE!*
    //* if this component get killed, drop everything carried
    public virtual void KillFrog()
    {
        // Drops everything the interaction component is carrying.
        characterInteraction.DropAllObjects();
    }

    public virtual void OnDisable()
    {
    }

    public virtual void Main() 
    {
    }

    // Run during physics ticks
    public virtual void FixedUpdate()
    {
        // A locked frog gets no ragdoll, movement, capsule or bumper updates while IKOverride is
        // set.
        if (IKOverride)             // if the frog is being manipulated from the outside we just skip 
            return;

        // Runs first so the kinematic flag is current before Move, which does nothing on a
        // kinematic body.
        UpdateRagdollState();

        // When the animator does not move the root itself, its delta position and rotation are
        // applied through Move.
        if(!characterAnimation.letAnimatorMove)
            Move(characterAnimation.indeDeltaPosition, characterAnimation.indeDeltaRot);

        //* Attempt to scale the capsule back to regular size
        ScaleCapsule();

        // The else binds to the inner if, so without a bumper neither the bumper update nor
        // ragdoll following happens.
        if(bumper)
            if(!ragdollController.IsRagdoll())
                bumper.UpdateBumper();
            else
                UpdateRagdoll();
    }

    //**************************************************
    //* Set the scale of the Frog
    //**************************************************
    public virtual void SetScale(float _scale)
    {
        // Scales uniformly; frogScale also scales the airborne threshold in GroundCheck and
        // CanStand.
        frogScale = _scale;
        transform.localScale = new Vector3(frogScale, frogScale, frogScale);
    }

    //**************************************************
    //* Change physics layers to make system invincible
    //**************************************************
    public virtual void InvincibleLayer()
    {
        // The main body and the bumper always move to the same layer, here and in the two layer
        // methods below.
        gameObject.layer = LayerMask.NameToLayer( "BuildingNoCamera" );
        bumper.gameObject.layer = LayerMask.NameToLayer( "BuildingNoCamera" );
    }

    //**************************************************
    //* Change physics layer to prevent frog from bumping objects
    //**************************************************
    public virtual void NoPhysicsLayer()
    {
        gameObject.layer = LayerMask.NameToLayer( "Ignore Raycast" );
        bumper.gameObject.layer = LayerMask.NameToLayer( "Ignore Raycast" );
    }

    //**************************************************
    //* Put frog in Avatar Mode
    //**************************************************
    public virtual void Avatar()
    {
        gameObject.layer = LayerMask.NameToLayer( "Avatar" );
        bumper.gameObject.layer = LayerMask.NameToLayer( "Avatar" );
    }

    //**************************************************
    //* Change collision ignoration between rigidbodies
    //**************************************************
    public virtual void SetCollisionWithFrogStatus(Rigidbody rb, bool _status)
    {
        // Does nothing when no rigidbody is given.
        if(!rb)
            return;

        // Checks every pair of colliders between the frog hierarchy and the other body's
        // hierarchy.
        Collider[] frogColliders = gameObject.GetComponentsInChildren<Collider>();
        Collider[] otherColliders = rb.gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider c in frogColliders)
        {
            foreach(Collider otherC in otherColliders)
            {
                // Skips the other body's colliders that have no attached rigidbody.
                if(otherC.attachedRigidbody == null)
                    continue;

                // A status of true turns collisions between the pair back on, and false ignores
                // them; pairs where either collider is disabled keep their current setting.
                if(c.enabled && otherC.enabled)
                    Physics.IgnoreCollision(c, otherC, _status == true ? false : true);
            }
        }
    }

    //**************************************************
    //* TEST RIGIDBODY BELONGS TO FROG OR AVATAR
    //**************************************************
    public virtual bool IsPartOfFrog(Rigidbody rb)
    {
        // A rigidbody belongs to the frog if it is the main body or the bumper's body.
        return rb == rigidbody || rb == bumper.rigidbody;
    }

    //**************************************************
    //* Move ragdoll root to transform
    //**************************************************
    public virtual void SetRagdollPosition(Transform t)
    {
    }

    //**************************************************
    //* Scales the capsule
    //**************************************************
    public virtual void ScaleCapsule()
    {
        // In ragdoll the capsule shrinks quickly, at 20 units per second toward 0.2; on the ground
        // it grows back at 5 per second; in the air its height is set at once from forward.
        if(ragdollController.IsRagdoll())
        {
            capsule.height = Mathf.MoveTowards(capsule.height, 0.2f, 20 * Time.deltaTime);
            capsule.radius = Mathf.MoveTowards(capsule.radius, 0.2f, 20 * Time.deltaTime);

            var newCenterY = Mathf.MoveTowards(capsule.center.y, 0.1f, 20 * Time.deltaTime);
            var newCenter = capsule.center;
            newCenter.y = newCenterY;
            capsule.center = newCenter;

            // While ragdolled, isScaling makes TransferForceToRagdoll ignore hits that are not
            // forced.
            isScaling = true;
            bumper.SetScale(0.1f);
        }
        else if(onGround)
        {
            capsule.height = Mathf.MoveTowards(capsule.height, startCapsuleHeight, 5 * Time.deltaTime);
            var newCenterY = Mathf.MoveTowards(capsule.center.y, 0.625f, 5 * Time.deltaTime);
            var newCenter = capsule.center;
            newCenter.y = newCenterY;
            capsule.center = newCenter;

            capsule.radius = Mathf.MoveTowards(capsule.radius, startCapuleRadius, 5 * Time.deltaTime);
            // The remaining gap from the start height, which shrinks to zero as the capsule grows
            // back.
            scaleOffset = startCapsuleHeight - capsule.height;

            // Stays true until the capsule is back to 95% of its start height, so a start height
            // of 2 counts as scaling below 1.9.
            isScaling = capsule.height < (startCapsuleHeight * 0.95f);
            bumper.SetScale(1.0f);
        }
        else
        {
            // With a start height of 2, forward 0 gives scaleOffset 0.3 and a height of 1.55,
            // while forward 1 gives 1.0 and a height of 0.5.
            scaleOffset = forward * 0.7f + 0.3f;
            capsule.height = startCapsuleHeight - scaleOffset * 1.5f;

            var newCenterY = 0.625f;
            var newCenter = capsule.center;
            newCenter.y = newCenterY;
            capsule.center = newCenter;
            capsule.radius = capsule.radius;
            isScaling = capsule.height < (startCapsuleHeight - scaleOffset * 1.5f) * 0.95f;
            bumper.SetScale(1.0f);
        }
    }

    //*****************************
    //* IK FUNCTIONS
    //*****************************

    //**************************************************
    //* Force the frog to hold onto a specific target
    //**************************************************
    public virtual void ForceFrogToTarget(fjFrogPlacement placement)
    {
        // Locks first so lockTarget is set, then snaps the body and animation to it and makes the
        // body kinematic so physics stops moving it.
        LockFrogToTarget(placement);
        rigidbody.rotation = lockTarget.transform.rotation;
        rigidbody.position = lockTarget.transform.position;
        characterAnimation.Relocate(lockTarget.transform);
        rigidbody.isKinematic = true;
        rigidbody.detectCollisions = true;
        bumper.Fix();
    }

    //**************************************************
    //* Lock the frog to a target
    //* * DOES NOT MOVE FROG AS ForceFrogToTarget Does*
    //**************************************************
    public virtual void LockFrogToTarget(fjFrogPlacement target)
    {

        // IKOverride makes FixedUpdate return at once until ReleaseHold clears it.
        IKOverride = true;
        lockTarget = target;
        // The placement can also drop the frog to the Ignore Raycast layer.
        if(lockTarget.disableAvatarCollision)
            NoPhysicsLayer();

    }

    //**************************************************
    //* Let go of the holded position
    //**************************************************
    public virtual void ReleaseHold(ExitStyle exitStyle)
    {
        // Restores a dynamic body, unlocks ragdoll IK, levels the rotation, frees the bumper and
        // returns to the Avatar layer, whether or not NoPhysicsLayer was applied.
        rigidbody.isKinematic = false;
        rigidbody.detectCollisions = true;
        IKOverride = false;
        ragdollController.UnlockIK();
        ResetRotation();
        bumper.Release();
        Avatar();
    }

    //**************************************************
    //* Reset the frog rotation when it's restored to upright position
    //**************************************************
    public virtual void ResetRotation()
    {
        // Zeroes pitch and then roll, keeping only the yaw.
        var newX = 0;
        var newRot = transform.eulerAngles;
        newRot.x = newX;
        transform.eulerAngles = newRot;

        var newZ = 0;
        newRot = transform.eulerAngles;
        newRot.z = newZ;
        transform.eulerAngles = newRot;
    }

    //**************************************************
    //* Check for ragdoll state and act accordingly
    //**************************************************
    public virtual void UpdateRagdollState()
    {
        // In ragdoll the body turns kinematic and stops colliding, so the ragdoll limbs drive the
        // motion and Move does nothing.
        if(ragdollController.IsRagdoll())
        {
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
        }
        else
        {
            if(bumper)
            {
                // The bumper and interaction update the body only when forward is below 0.2.
                bumper.updateBody = forward < 0.2f;
                characterInteraction.updateBody = forward < 0.2f;
            }
            rigidbody.isKinematic = false;
            rigidbody.detectCollisions = true;
        }
    }

    //**************************************************
    //* Follow the ragdoll root
    //**************************************************
    public virtual void UpdateRagdoll()
    {
        // Moves the body to the ragdoll's target transform and updates the animation from the root
        // limb.
        MoveTo(ragdollController.GetTargetTransform());
        characterAnimation.UpdateRagdoll(ragdollController.rootLimb.transform);
    }

    //**************************************************
    //* Enter the Ragdoll state
    //**************************************************
    public virtual void EnterRagdoll()
    {
        if(characterInteraction)
            characterInteraction.EnterRagdoll();
        characterAnimation.EnterRagdoll();
    }

    //**************************************************
    //* Exit the ragdoll state
    //**************************************************
    public virtual void ExitRagdoll()
    {
        // Marking the frog grounded lets ScaleCapsule grow the capsule back on the next tick; NPCs
        // also get a fresh path.
        onGround = true;
        if(characterInteraction)
            characterInteraction.ExitRagdoll();
        characterAnimation.ExitRagdoll();
        if(pathFindingAvailable)
            pathFindingSystem.UpdatePath();
    }

    //**************************************************
    //* Triggers the ragdolilization from bullets and stuff
    //**************************************************
    public virtual void HitByBullet()
    {
        // Bullet hits and the no-argument overload both cap the transferred speed.
        ConvertEnergyToRagdoll(true);
    }
    //**************************************************
    //* Triggers ragdollization with energy restriction
    //**************************************************
    public virtual void ConvertEnergyToRagdoll()
    {
        ConvertEnergyToRagdoll(true);
    }

    //**************************************************
    //* Actual ragdoll entering function handles energy restrictions
    //**************************************************
    public virtual void ConvertEnergyToRagdoll(bool restrict)
    {
        // A restricted velocity above 15 is scaled down to length 15, so (0, -20, 0) becomes (0,
        // -15, 0); explosions and fans pass the full velocity.
        Vector3 energy = rigidbody.velocity;

        //* Cap velocity when restricted
        if(energy.magnitude > 15)
            if(restrict)
                energy = energy.normalized * 15;
        
        ragdollController.EnterRagdoll();
        // If the ragdoll controller did not enter ragdoll, no velocity is handed over.
        if(!ragdollController.IsRagdoll())
        {
            return;
        }
        ragdollController.SetVelocity(energy);
    }

    //**************************************************
    //* Call hat handler in interaction controller*
    //**************************************************
    public virtual void DropHat()
    {
        characterInteraction.LoseHat();
    }

    //**************************************************
    //* Performs initial apex collision check
    //**************************************************
    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
        ProcessCollisionData(collisionInfo);
    }

    //**************************************************
    //* Check the collision against the frog and ragdoll on strong hits
    //**************************************************
    public virtual void ProcessCollisionData(Collision collisionInfo)
    {
        // Only the first contact is examined.
        if(collisionInfo.contacts.Length < 1)
            return;

        ContactPoint contact = collisionInfo.contacts[0];

        float colMag = collisionInfo.relativeVelocity.magnitude;

        // Other rigidbodies are tested in order: frog, then heavier than 25 for NPCs, then heavier
        // than 80 at a relative speed above 4; only the first match applies.
        if(contact.otherCollider.attachedRigidbody != null)
        {
           Vector3 vel = collisionInfo.relativeVelocity;
            //**************************************************
            //* Test for touching a wearable item to pick up
            //**************************************************
            if(contact.otherCollider.attachedRigidbody.gameObject.tag == "Wearable")
            {
                GameObject carriedObject = contact.otherCollider.attachedRigidbody.gameObject;
                fjFrogCarriedItem item = carriedObject.GetComponent<fjFrogCarriedItem>();
                if(item != null)
                {
                    if(!ragdollController.IsRagdoll())
                        characterInteraction.RequestAutoPickup(item);
                }
            }

            if(fjScan.IsFrog(contact.otherCollider.attachedRigidbody.gameObject))
            {
                Debug.Log("dropping hat because hit frog");
                DropHat();
                TransferForceToRagdoll(colMag, 0.1f, vel.normalized);
            }
            else if(contact.otherCollider.attachedRigidbody.mass > 25 && isNPC)
            {
                TransferForceToRagdoll(colMag, 0.1f, vel.normalized);
            }
            else if(contact.otherCollider.attachedRigidbody.mass > 80 && colMag > 4)
            {
                TransferForceToRagdoll(colMag, 0.1f, vel.normalized);
            }
        }
        else
        {
                // TEST FOR FROG GROUND COLLISION - IF STRONG HIT ACTIVATE RAGDOLL!
             if(onGround && Vector3.Angle(-transform.forward, contact.normal) < 25)
             {
                TransferForceToRagdoll(colMag, 0.1f, collisionInfo.relativeVelocity.normalized);
             }
             else
             {
                // Other static hits need more speed: above 15 for players and above 30 for NPCs,
                // so a speed of 20 ragdolls a player but not an NPC.
                float colVal = 15.0f;

                if(frogData && frogData.isNPC)
                    colVal = 30.0f;

                if(colMag > colVal)
                {
                        Debug.Log("Frog Collision mincol avatar::"+frogData.isNPC+" colMag:"+colMag+"  with::"+contact.otherCollider.name);
                        TransferForceToRagdoll(colMag, 0.1f, collisionInfo.relativeVelocity.normalized);
                }
            }
          }
    }


    //**************************************************
    //* FALL OFF FROG EXPLOSIVE
    //**************************************************
    public virtual void HitExplosion()
    {
        // Kinematic covers both locked and ragdolled frogs, since UpdateRagdollState makes a
        // ragdolled body kinematic.
        if(IKOverride || rigidbody.isKinematic)
            return;

        ConvertEnergyToRagdoll(false);
    }

    //**************************************************
    //* FALL OFF - REGULAR FAN FUNCTION
    //**************************************************
    public virtual void HitFan()
    {
        if(IKOverride || rigidbody.isKinematic)
            return;

        // Also skips a frog already in ragdoll, so the slip sound plays only when a fan knocks it
        // over.
        if(ragdollController.IsRagdoll())
            return;

        ConvertEnergyToRagdoll(false);
        //Play Outch Sound
        soundPlayer.playSlipUp();
     }

    //**************************************************
    //* TRANSFER FORCE TO RAGDOLL CALL DIRECT TO FORCE FROG TO RAGDOLL!
    //**************************************************
    public virtual void TransferForceToRagdoll(float f, float t, Vector3 dir)
    {
        // The non-forced form, which isScaling can block.
        TransferForceToRagdoll(f, t, dir, false);
    }

    //**************************************************
    //* Forceful version
    //**************************************************
    public virtual void TransferForceToRagdoll(float f, float t, Vector3 dir, bool forceit)
    {
        // Hits during capsule scaling are ignored unless forceit is set, as StartJump does.
        if(isScaling && !forceit)
        {
            return;
        }


         // Only a frog not already ragdolled enters ragdoll, with capped velocity, before f, t and
         // dir go to StartAddingForce.
         if(!ragdollController.IsRagdoll())
         {
            ConvertEnergyToRagdoll();
            ragdollController.StartAddingForce(f, t, dir);
         }
    }


    //**************************************************
    //* Called when a joint breaks
    //**************************************************
    public virtual void OnJointBreak(float breakForce)
    {
        Debug.Log("A joint has just been broken!, force: "+breakForce);
    }

    //**************************************************
    //* Apply impact through character interaction
    //**************************************************
    public virtual void ApplyImpact(fjHoldItemAnimationController animationController)
    {
        // Impacts are passed on only when the frog is not ragdolled.
        if(!ragdollController.IsRagdoll())
            characterInteraction.ApplyImpact(animationController);
    }

    //**************************************************
    //* Position/Location Fixing Functions
    //*
    //**************************************************
    public virtual void Move(Vector3 deltaPosition, Quaternion deltaRotation)
    {
        // Kinematic means ragdolled or locked, so animation deltas are ignored then.
        if(rigidbody.isKinematic)
            return;
        
        // Applies the animation's rotation delta in the body's local frame.
        rigidbody.rotation =  rigidbody.rotation * deltaRotation;

        // Get velocity from delta position
        var v = (deltaPosition) / Time.deltaTime;
        // Only the platform's horizontal velocity is carried over.
        v += new Vector3(platformVelocity.x, 0, platformVelocity.z);    // apply velocity of the object the frog is standing on

        Quaternion globalizedAnimV;
        // if he moves upwards through our animation rotate it relative to the ground normal
        if(v.y>0 && advancedSettings.velocityToGroundTangentWeight > 0)
        {
            // Rotate the velocity relative to the ground tangent
            globalizedAnimV = Quaternion.FromToRotation(Vector3.up, normal);
            v = Quaternion.Lerp(Quaternion.identity, globalizedAnimV, advancedSettings.velocityToGroundTangentWeight) * v;
        }


        // apply new v but make use of up and down
        v.y = Mathf.Clamp(rigidbody.velocity.y, rigidbody.velocity.y, onGround ? advancedSettings.maxVerticalVelocityOnGround : rigidbody.velocity.y);
        // The vertical speed comes from the rigidbody, not the animation; on the ground it is
        // capped at maxVerticalVelocityOnGround, and in the air it is left as it is.
        rigidbody.velocity = v;

        // slip and slide down slopes
        float directionalSlopeDamper = onGround ? GetSlopeDamper(- deltaPosition/Time.deltaTime, normal) : 1;
        // The damper is measured against the reversed animation velocity and is 1 in the air.
        forwardMlp = Mathf.Lerp(forwardMlp, directionalSlopeDamper, Time.deltaTime * 5);

    }

    //************************************
    //* MoveTo Function
    //* *JUST SIMPLE RIGIDBODY VALUE BEING SET *
    //************************************
    public virtual void MoveTo(Transform targetTransform)
    {
        // Sets the position only; the rotation is untouched.
        rigidbody.position = targetTransform.position;
    }

    //**************************************************
    //* Jump function
    //* * MOVEMENT Check*
    //**************************************************
    public virtual IEnumerator StartJump()
    {
        // A coroutine: ground detection waits 0.1 s, then force is added each physics step for up
        // to 0.25 s.
        jumpEndTime = Time.time + 0.1f;
        turnAcceleration = 10;

        Vector3 jumpDir = Vector3.up;


        bool isWallJump = false;

        if(isOnWall)
        {
            // A wall jump pushes away from the wall, at 1.2 times the wall normal plus straight
            // up.
            jumpDir = Vector3.up + ragdollController.GetWallNormal() * 1.2f;
            isWallJump = true;
        }

        accumulatedJumpForce = 0;

        float totalCounts = 0.25f;
        float counts = totalCounts;

        Rigidbody rb =  rigidbody;
        // With jumpPower 12 and no wall, this is 1800 straight up.
        Vector3 aForce = jumpDir * jumpPower * 150;

        if(jumpStraightToRagdoll)
        {
            // Sends 1800 × 0.015 = 27, times immediateJumpForce, into the ragdoll; forced so
            // capsule scaling cannot block it.
            TransferForceToRagdoll(aForce.magnitude * 0.015f  * immediateJumpForce, 0.2f, aForce.normalized, true);
            yield break;
        }

        // On the ground a wall jump gives style 2, a positive airJumps gives 3, forward at or
        // below 0.1 gives 0, and anything else gives 1; in the air it is 3 for a wall jump and 4
        // otherwise.
        if(onGround)
            characterAnimation.SetJumpStyle(!isWallJump ? airJumps <= 0 ? forward <= 0.1f ? 0  : 1 : 3  : 2);
        else
            if(isWallJump) characterAnimation.SetJumpStyle(3); else characterAnimation.SetJumpStyle(4);           // even wall jumps in air play air animations

        onGround = false;
        while(counts > 0) {
            float deltaPhysics = fjPhysicsToolBox.GetInstance().GetDeltaPhysics();
            counts -= deltaPhysics;
            // The factor falls linearly from 1.0 to 0.3 over the jump, so halfway, with counts at
            // 0.125, it is 0.65.
            float fact = 0.3f + 0.7f * (counts / totalCounts);
            // Multiplying by mass gives the same acceleration whatever the frog's mass.
            rb.AddForce( aForce * fact * deltaPhysics * rigidbody.mass * 1);       // Adjust Force as necessary
            yield return new WaitForFixedUpdate();
            // Checked after each physics step: once less than 0.075 s remains and jump is not
            // held, the loop ends, so a tap gets about 0.175 s of force and a held jump gets the
            // full 0.25 s.
            if(counts < totalCounts * 0.3f && !isHoldingJump)
                counts = 0;
        }


        characterAnimation.SetJumpStyle(-1);
    }

    //**************************************************
    //* Used for ground check vairety of functions
    //* Checks for ground normals and as a result indicates slopes
    //**************************************************
    public virtual RaycastHit GetSpherecastHit()
    {
        // Starts above the base so ground slightly above the frog's feet is still found.
        Ray ray = new Ray(BaseLoc() + Vector3.up*airborneThreshold, Vector3.down);

        RaycastHit rayhit = new RaycastHit();

        bool hasHit = Physics.SphereCast(ray, spherecastRadius, out rayhit, airborneThreshold * 4, groundLayers);

        if(hasHit)
        {
            // A hit on an object the frog is carrying counts as no hit, so the frog never stands
            // on what it holds.
            if(rayhit.collider.attachedRigidbody!=null)
                hasHit = characterInteraction.IsCarriedObject(rayhit.collider.attachedRigidbody) ? false: true;
        }

        // aboveVoid is set as a side effect, and callers read it right after this call.
        if(hasHit == false)
            aboveVoid = true;
        else
            aboveVoid = false;

        return rayhit;
    }

    /// <summary>
    /// Like GroundCheck, but on success it snaps the frog down; it returns false and leaves
    /// onGround unchanged when the slope is too steep or the ground too far.
    /// </summary>
    public virtual bool CanStand()
    {
        hit = GetSpherecastHit();
        normal = hit.normal;

        Vector3 floorPos = hit.point;

        // With nothing below, the floor is placed 1000 units down with a flat normal, so the
        // distance test fails.
        if(aboveVoid)
        {
            floorPos = new Vector3(rigidbody.position.x, rigidbody.position.y - 1000.0f, rigidbody.position.x);
            normal = new Vector3(0, 1, 0);
        }

        //**************************************************
        //* Calculate variables
        //**************************************************
        if(Vector3.Angle(new Vector3(0,1,0), normal) <= maxGroundAngleOffset)
        {
            groundDistance = GetBottomY() - floorPos.y;
            Debug.DrawLine(BaseLoc(), floorPos, Color.red);

                    //** Test ground distance
            float airActualThreshold = airborneThreshold * frogScale;
            if(groundDistance < airActualThreshold)
            {
                // Crouches the capsule: a start height of 2 becomes 1.2, giving a scaleOffset of
                // 0.8, and the radius is halved.
                capsule.height = startCapsuleHeight * 0.6f;

                var newCenterY = 0.625f;
                var newCenter = capsule.center;
                newCenter.y = newCenterY;
                capsule.center = newCenter;


                capsule.radius = startCapuleRadius * 0.5f;



                scaleOffset = startCapsuleHeight - capsule.height;

                // Places the body 0.2 above the hit point.
                rigidbody.position = floorPos + new Vector3(0, 0.2f, 0);
                onGround = true;
                return true;
            }
        }
            return false;
    }


    //**************************************************
    //* Primary grounded function
    //* Checks ground normals, offset, capsule height activation
    //**************************************************
    public virtual void GroundCheck()
    {
        Vector3 platVelo = Vector3.zero;
        // This local shadows the field, which is updated through this.stickyForce below.
        float stickyForce = 0;

        hit = GetSpherecastHit();
        normal = hit.normal;

        Vector3 floorPos = hit.point;

        if(aboveVoid)
        {
            floorPos = new Vector3(rigidbody.position.x, rigidbody.position.y - 1000.0f, rigidbody.position.x);
            normal = new Vector3(0, 1, 0);
        }

        float angle = Vector3.Angle(new Vector3(0,1,0), normal);
        Debug.DrawLine(floorPos, floorPos + normal, Color.blue);

        // A slope steeper than maxGroundAngleOffset ragdolls the frog and returns, leaving
        // onGround, platform velocity and stickiness unchanged this tick.
        if(angle > maxGroundAngleOffset)
        {
            Debug.Log("fall because of slope");
            ConvertEnergyToRagdoll();
            return;
        }

        //**************************************************
        //* Calculate variables
        //**************************************************
        groundDistance = GetBottomY() - floorPos.y;
        Debug.DrawLine(BaseLoc(), floorPos, Color.red);

        bool wasOnGround = onGround;
        Vector3 vel = rigidbody.velocity;
        vel.y = 0;
        // Horizontal speed only, used to scale stickiness.
        float speed = vel.magnitude;


        // During the 0.1 s after a jump starts, onGround is left as StartJump set it.
        if(Time.time > jumpEndTime)
        {
            bool wasGrounded = onGround;
            onGround = false;

            float airActualThreshold = airborneThreshold * frogScale;
            if(groundDistance < airActualThreshold)
            {

                //* How strong is the sticky effect?
                stickyForce = advancedSettings.groundStickyEffect * speed * airActualThreshold;

                // On a moving rigidbody, the velocity of the touched point is picked up.
                if(hit.rigidbody != null)
                    platVelo = hit.rigidbody.GetPointVelocity(floorPos);

                onGround = true;
            }
            else
            if(wasGrounded)
            {
                startAirTime = Time.time;
            }
        }

            // When airborne, platVelo is zero, so the carried platform velocity fades out at a
            // rate set by platformFriction.
            platformVelocity = Vector3.Lerp(platformVelocity, platVelo, Time.deltaTime * advancedSettings.platformFriction);
            this.stickyForce = Mathf.Lerp(this.stickyForce, stickyForce, Time.deltaTime*5);

          // CheckLanding runs once per touchdown, on the tick onGround goes from false to true.
          if(!wasOnGround && onGround)
            CheckLanding();

     // Remember when we where last in air (for jump delay)
     if(!onGround)
       lastAirTime = Time.time;

  }

    //**************************************************
    //* Called as the frog hits the ground after moving through air
    //**************************************************
    public virtual void CheckLanding()
    {
        // Land style 2 needs horizontal speed above 10 and a fall faster than 3; otherwise it is
        // 0.
        airJumps = 0;
        Vector3 vel = rigidbody.velocity;

        var yAccel = vel.y;
        vel.y = 0;
        var magnitude = vel.magnitude;

        bool isinAir = false;

        characterAnimation.SetJumpStyle(-1);

        if(!isinAir)
            characterAnimation.SetLandStyle(magnitude > 10 && rigidbody.velocity.y < -3f ? 2 : 0);
        else
            characterAnimation.SetLandStyle(1);

        // Landing with horizontal speed above 5 more than 20 degrees off the facing direction
        // ragdolls the frog; otherwise a fall faster than 10 does.
        if(Vector3.Angle(vel, transform.forward) > 20 && magnitude > 5)          // if frog hits at too great an angle, go ragdoll!
        {
            ConvertEnergyToRagdoll();
        }
        else
        if(yAccel < -10 && !isinAir)              // If landed with speed in negative y-axis, go for the physx ragdoll!
        {
            ConvertEnergyToRagdoll();
        }


    }

    //**************************************************
    //* Controller Tool
    //* *PROViDES RATE N DIRECTION*
    //**************************************************
    public virtual float GetAngleFromForward(Vector3 worldDirection)
    {
        // Gives the signed yaw to a direction in the frog's own frame: straight ahead is 0, the
        // frog's right is 90, its left is -90 and behind is ±180.
        var localDir = transform.InverseTransformDirection(worldDirection);
        return Mathf.Atan2(localDir.x, localDir.z) * Mathf.Rad2Deg;
    }

    //**************************************************
    //* Making Collider/Surface Friction more or less sticky
    //**************************************************
    public virtual void HighFriction()
    {
        // Swaps the collider's physic material; ZeroFriction below does the same with the other
        // material.
        collider.material = highFrictionMaterial;
    }
    public virtual void ZeroFriction()
    {
        collider.material = zeroFrictionMaterial;
    }

    //**************************************************
    //* Controller Tool
    //* *RETURNS HOW MUCH THE SLOPE DAMPS MOVEMENT*
    //**************************************************
    public virtual float GetSlopeDamper (Vector3 velocity, Vector3 groundNormal)
    {
        // Takes the velocity's angle above the surface, toward the normal; with 50 and 85, an
        // angle of 70 gives (70 - 50) / 35 = 0.57 and a damper of 0.43, anything up to 50 gives 1,
        // and 85 or more gives 0.
        float val = 90 - Vector3.Angle(velocity, groundNormal);
        val -= slopeStartAngle;
        float range = slopeEndAngle - slopeStartAngle;
        return (1.0f - Mathf.Clamp(val / range, 0, 1));
    }

    //**************************************************
    //* Controller Usage Tool/Rotates frog from pivot, around an axis, by the value passed in angle.
    //**************************************************
    public virtual void RigidbodyRotateAround (Vector3 point, Vector3 axis, float angle)
    {
        // Rotates the body's offset from the point by angle degrees about axis, then moves and
        // turns the body through MovePosition and MoveRotation.
        Quaternion q = Quaternion.AngleAxis (angle, axis);
        Vector3 d = rigidbody.position - point;
        rigidbody.MovePosition (point + q * d);
        rigidbody.MoveRotation (q * rigidbody.rotation);
    }
}
