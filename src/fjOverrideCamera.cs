/*
 * Takes over a frog's follow camera while a player is in control, mounting it on this transform.
 * Once the referenced ship stops flying, it pulls this transform back from the impact point.
 * ActivatePlayerControl reads an fjFrogData from the Hashtable's "frog" entry and fetches its
 * follow camera, marking it overriden so its own projection stops. It also stores the frog's
 * camera focus and player number and sets isControlled, which gates Update and LateUpdate. Update
 * copies this transform's pose onto the follow camera each frame; LateUpdate records the pose
 * while in flight and builds the crash view afterwards.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class fjOverrideCamera : MonoBehaviour
{

    public bool isControlled = false;

    protected fjFollowCamera followCamera;


    public fjSpaceShipControl ship;
    protected Vector3 lastKnownLocation;
    protected Quaternion lastKnownRotation;

    protected Transform focusTransform;

    public bool useOculus = false;

    public LayerMask cameraLayers;

    public int playerNum;
    
    public virtual void Start()
    {
    
    }

    public virtual void Update()
    {
        if (isControlled)
        {
            if (useOculus)
            {
                followCamera.transform.position = transform.position;
                followCamera.transform.rotation = transform.rotation;

                
            }
            
            else
            {
                float lx = 0f;
                float ly = 0f;
                float rx = 0f;
                float ry = 0f;
                float rtrigger = 0f;
                float ltrigger = 0f;

                lx = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LEFT_X_AXIS);
                ly = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LEFT_Y_AXIS);
                rx = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RIGHT_X_AXIS);
                ry = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RIGHT_Y_AXIS);

                ltrigger = -fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.LEFT_TRIGGER);

                rtrigger = fjButtonControls.GetInstance().GetAxis(playerNum, fjPlayAxis.RIGHT_TRIGGER);



                followCamera.transform.rotation = transform.rotation;
                // The camera sits 0.2 units below this transform along its up axis.
                followCamera.transform.position = transform.position - transform.up * 0.2f;

                if (fjButtonControls.GetInstance().LeftBumper(playerNum))
                {
                    // Position and rotation are reset just above on every frame, so these turns
                    // give an absolute offset rather than accumulating. Full stick gives 60
                    // degrees about right and 40 about up, pivoting 0.05 below this transform.
                    followCamera.transform.RotateAround(transform.position - transform.up * 0.05f, transform.right, ry * 60.0f);
                    followCamera.transform.RotateAround(transform.position - transform.up * 0.05f, transform.up, rx * 40.0f);
                }
            }
        }
    }
    public virtual void LateUpdate()
    {
        if (!isControlled) return;
        if (!ship) return;
        if (ship.inFlight)
        {
            lastKnownLocation = transform.position;
            lastKnownRotation = transform.rotation;
        }
        else
        {
            // Fraction of a 5-second pull-back: 2.5 s after deathTime gives 0.5, placing the
            // camera 500 units back. It stops at 1, which is 1000 units back.
            float deathTimer = (Time.time - ship.deathTime) / 5;

            // Moving under the ship's parent keeps the camera from following the ship's own
            // transform.
            transform.parent = ship.transform.parent;
            deathTimer = (deathTimer >= 1) ? 1 : deathTimer;
            transform.rotation = lastKnownRotation;
            // Keeps the last in-flight rotation and backs away from the impact point, opposite
            // that heading.
            transform.position = ship.impactpoint +( -transform.forward*deathTimer*1000);
            Ray rayView = new Ray(ship.impactpoint, -transform.forward);
            RaycastHit hitView = new RaycastHit();

            // Geometry nearer than the pull-back distance along that line puts the camera 10 units
            // out from the hit surface instead.
            if (Physics.Raycast(rayView, out hitView, 1500, cameraLayers))
            {
                if (hitView.distance < (deathTimer * 1000))
                {
                    transform.position = hitView.point + hitView.normal * 10;
                }
            }
            
            transform.LookAt(ship.transform.position, transform.up);
        }
        
            // focusTransform is set by ActivatePlayerControl, the same call that sets
            // isControlled.
            if (useOculus)
            {
                focusTransform.position = transform.position;
                focusTransform.rotation = transform.rotation;
            }
    }

    public virtual void ActivatePlayerControl(System.Collections.Hashtable _data)
    {
        Debug.Log("Activate clothes controls");
        fjFrogData frogData = _data["frog"] as fjFrogData;

        // In VR mode the frog camera is deactivated and this transform's pose is copied to the
        // focus transform instead.
        if (useOculus)
            frogData.DeactivateCamera();
        else
            frogData.ActivateCamera();

        followCamera = frogData.GetFollowCamera();
        followCamera.overrideCam();
        focusTransform = frogData.frog.cameraFocus.transform;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;
        isControlled = true;
        playerNum = frogData.playerNum;
    }

    public virtual void DeactivatePlayerControl(System.Collections.Hashtable _data)
    {
        fjFrogData frogData = _data["frog"] as fjFrogData;
        fjFrogPlacement placement = _data["placement"] as fjFrogPlacement;

        isControlled = false;
    }
}
