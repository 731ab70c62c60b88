/*
 * Positions and aims a third-person camera around lookAtTransform, reading the player's sticks,
 * left bumper and left trigger through fjButtonControls. LateUpdate switches the Camera off when
 * the frog's camera is disabled or a movie camera is in use, and calls UpdateCamera, which runs
 * calculateProjection unless overrideCam has set the overriden flag (reset clears it).
 * calculateProjection builds a focus point beside the target and orbits a view vector by yaw and
 * pitch angles that persist across frames. It then pulls the camera in front of any wall the
 * cameraWallLayers raycast finds. StartFrog fills myCamera, which LateUpdate toggles, and sets the
 * starting angles, so it needs to run first.
 */
using UnityEngine;

[System.Serializable]
public class fjFollowCamera : MonoBehaviour
{
   
    private Vector3 targetPosition;

    public Transform lookAtTransform;

    protected float zoomFactor;
    public LayerMask cameraWallLayers;
    public bool useInvert = true;

    public float startUpRot = 55.0f;
    public float startTilt = 15;

    
    protected float viewUpRot = 55.0f;
    protected float viewXRot = 0;
    protected float viewDist = 10.0f;
    protected Vector3 viewVectorDefault = new Vector3(0,0,1f);
    protected float xtraCamHeight = 0.0f;

    protected Vector3 trackPosition;
    
    protected Camera myCamera;
    public bool useLateUpdate = true;

    public fjFrogData frogData;

    protected float scaleFactor = 1;

    protected fjAmazingFrogCamera afCam;

    public bool overriden = false;

	public virtual void StartFrog () {
        afCam = gameObject.GetComponent<fjAmazingFrogCamera>();
        if (!afCam)
            afCam = gameObject.AddComponent<fjAmazingFrogCamera>();

        if (!myCamera)
            myCamera = gameObject.GetComponent<Camera>();

        if (!frogData)
            frogData = fjFrogData.ScanUpwardForFrogData(transform);

        if (frogData && frogData.useSunshine)
            gameObject.SendMessage("AddSunshine");
        
        viewUpRot = startUpRot;
        viewXRot = startTilt;
	}

    /// <summary>
    /// Places and aims the camera for this frame. Returns at once when there is no lookAtTransform.
    /// frogData may be null: player 1's input is read and the frog counts as neither ragdolled nor
    /// locked.
    /// </summary>
    public virtual void calculateProjection()
    {
        if (!lookAtTransform)
            return;

        int refer = 1;
        int _playerNum = 1;
        bool interactionEnabled = true;
        if (frogData)
        {
            refer = frogData.cameraReference;
            _playerNum = frogData.playerNum;
            interactionEnabled = frogData.interactionEnabled;
        }

        float xAxis = 0;
        float zoomFactor;
        
        float lx = 0;
        float ly = 0;
        float rx = 0;
        float ry = 0;
        float zoomOut = 0;
        float recenter = 0;

        if (interactionEnabled)
        {

        lx = fjButtonControls.GetInstance().GetAxis(_playerNum, fjPlayAxis.LEFT_X_AXIS);
        ly = fjButtonControls.GetInstance().GetAxis(_playerNum, fjPlayAxis.LEFT_Y_AXIS);
        rx = fjButtonControls.GetInstance().GetAxis(_playerNum, fjPlayAxis.RIGHT_X_AXIS);
        ry = fjButtonControls.GetInstance().GetAxis(_playerNum, fjPlayAxis.RIGHT_Y_AXIS);
        zoomOut = (fjButtonControls.GetInstance().LeftBumper(_playerNum)) ? 1 : 0;
        recenter = fjButtonControls.GetInstance().GetAxis(_playerNum, fjPlayAxis.LEFT_TRIGGER);

            // The stored preference overwrites the public useInvert field on every frame that
            // input is enabled, so a value set in the inspector only lasts while interaction is
            // off.
            useInvert = (PlayerPrefs.GetInt("useInvert") == 1);
            if (useInvert)
                ry = -ry;
        }
        // zoomFactor is 1 with the bumper up and 1.5 with it held, so the sideways focus offset
        // below, (zoomFactor - 1) * 3, is 0 or 1.5 times camRightVector.
        zoomFactor = 1.0f + zoomOut * 0.5f;
        float cameraMaximumRotation = 30;
        float motionVisionFactor = 1.0f;


        Vector3 zoomAdjAlign = new Vector3(0,0,0);
        // While ragdolled the sideways lean is cancelled and zoomOut drops from 1 to 0.25. That
        // still passes the later zoom test (above 0.13) but shortens how far viewDist is pulled
        // in.
        if (frogData && frogData.GetRagdoll().IsRagdoll())
        {
            motionVisionFactor = 0;
            zoomOut *= 0.25f;
            zoomAdjAlign = lookAtTransform.up * zoomOut;
        }

        Vector3 camRightVector = motionVisionFactor* lookAtTransform.right;

        float usex = lx;
        // useLockedControl is true unless the frog reports IsLocked, and then the left stick's x
        // is zeroed so it cannot shift the focus. A locked frog instead gets the sideways shift,
        // loses the recenter trigger and is viewed from the front while zooming.
        bool useLockedControl = true;
        bool faceForward = false;
        if(frogData && frogData.IsLocked())
        {
            useLockedControl = false;
            recenter = 0;
            faceForward = true;
        }

        if (useLockedControl)
            usex = 0;

        float deadzone = 0.01f; //lower this to improve sensitivity. higher to make quicker to respond to move out of the way

        //use horizontal movement to track out the camera, move the focus off to one side
        if (usex < -deadzone)
        {
            // Past the deadzone the offset grows with stick deflection: usex -0.5 gives
            // camRightVector = -1.5 × right, and 0.5 gives +1.5 × right. This replaces the
            // ragdoll's zeroed vector.
            usex = (usex < 0) ? -usex : usex;
            motionVisionFactor = -1.0f;
            camRightVector = motionVisionFactor * lookAtTransform.right * (1 + usex);
        }
        else if (usex > deadzone)
        {
            motionVisionFactor = 1.0f;
            camRightVector = motionVisionFactor * lookAtTransform.right * (1 + usex);

        }

        // Example: with the bumper held and usex 0.5, trackPosition sits 1.5 × 1.5 = 2.25 units to
        // the target's right. With the bumper up, zoomFactor - 1 is 0 and the focus sits on the
        // target.
        if(useLockedControl)
        trackPosition = lookAtTransform.position + camRightVector * (zoomFactor - 1) * 3.0f;
        else
        {
            // Reached only for a locked frog, so frogData is non-null here. Blending moves
            // trackPosition by 10 × deltaTime of the remaining gap each frame, carrying its value
            // over between frames.
            if (frogData.useCameraBlend)
                trackPosition = Vector3.Lerp(trackPosition, lookAtTransform.position + camRightVector * (zoomFactor - 1) * 3.0f, 10*Time.deltaTime);
            else
                trackPosition = lookAtTransform.position + camRightVector * (zoomFactor - 1) * 3.0f;
            }
    
        
        // Pitch changes by up to 50 degrees per second at full stick and is then clamped to
        // -70..55, so the camera cannot flip over the top.
        viewXRot -=50*ry*Time.deltaTime;
        
        viewVectorDefault = new Vector3(0, 0, 1.0f);

        viewXRot = Mathf.Clamp(viewXRot,-70,55);

        Vector3 viewVector = viewVectorDefault;

        Quaternion xRot = new Quaternion();
        Quaternion upRot = new Quaternion();
        // Distance is 9 by default and 2.5 with the bumper held. While ragdolled with the bumper
        // (zoomOut 0.25) it is 7.375. A full recenter trigger of 1 scales any of these by 0.3, so
        // 9 becomes 2.7.
        viewDist = (9.0f - zoomOut * 6.5f)*(1-recenter*0.7f);

        if (zoomOut > 0.13f)
        { 
            if (!frogData || !frogData.GetRagdoll().IsRagdoll())
            {
                viewUpRot += 5 * rx * Time.deltaTime;
                // Atan2 of the negated forward gives the yaw at which the rotated (0,0,1) points
                // behind the target. A held bumper therefore snaps the camera directly behind it,
                // replacing the stick-driven yaw just above, while a ragdolled frog keeps its last
                // yaw.
                float realForwardAngle = Mathf.Atan2(-lookAtTransform.forward.x, -lookAtTransform.forward.z) * Mathf.Rad2Deg;
                viewUpRot = realForwardAngle;
            }
            // A locked frog is viewed from in front instead of from behind.
            if (faceForward)
                viewUpRot += 180;
        }
        else
        {
            // Free orbit: at full right stick the yaw turns 100 degrees per second.
            viewUpRot += 100 * rx * Time.deltaTime;
        }

        upRot = Quaternion.AngleAxis(viewUpRot, new Vector3(0, 1, 0));
        xRot = Quaternion.AngleAxis(viewXRot, new Vector3(1, 0, 0));

        // Pitch is applied first about the local x axis, then the result is swung around world up,
        // so the tilt stays relative to the current heading.
        viewVector = xRot * viewVector;
        viewVector = upRot * viewVector;
       

        // SetScale's factor lengthens or shortens the arm, e.g. scale 2 doubles the 9-unit default
        // to 18.
        viewDist *= scaleFactor;
	
	    targetPosition = trackPosition + viewVector * viewDist;

        LayerMask mask = cameraWallLayers;
        RaycastHit hit = new RaycastHit();
        Vector3 pos = -trackPosition + targetPosition;
        float cameraTape = pos.magnitude;
        pos = pos.normalized;

        float nearestCameraCheck = 0.21f;
        

        // Casts from the focus toward the desired camera spot. A wall hit farther than 0.21 places
        // the camera 0.21 off the surface along its normal. A closer hit keeps the camera 0.21
        // along the ray from the focus, so it never sits on the focus point.
        if (Physics.Raycast(trackPosition, pos, out hit, cameraTape, mask))
        {
            if (hit.distance > nearestCameraCheck)
                targetPosition = hit.point + hit.normal * 0.21f;
            else
                targetPosition = trackPosition + pos * nearestCameraCheck;
        }

        float camHeight = 1;
		transform.position = targetPosition;
        float d = Vector3.Distance(trackPosition, targetPosition);
        float jump = 0;

        // jump is 0 here, so the vertical offsets vanish and LookAt aims straight at trackPosition
        // with world up.
        jump = Mathf.Clamp(jump, -1, 1);
        float s = scaleFactor;
        Quaternion newRot = Quaternion.LookRotation(-transform.position+trackPosition-new Vector3(0,s,0)*jump, new Vector3(0, 1, 0));
        transform.LookAt(trackPosition + new Vector3(0, s + xtraCamHeight, 0) * jump, new Vector3(0, 1, 0));

        

    }
    public virtual void SetScale(float _scale) { scaleFactor = _scale; }

    public virtual void  Update()
	{

	}
    
    /// <summary>
    /// Runs the projection even while overriden, unlike UpdateCamera.
    /// </summary>
    public virtual void ForceUpdate()
    {
        calculateProjection();
    }

    /// <summary>
    /// Turns off every Camera on this object and its children; nothing in this class turns them
    /// back on.
    /// </summary>
    public virtual void SetForOculus()
    {

        Camera[] cameras = this.gameObject.GetComponentsInChildren<Camera>();
        for (int i = 0; i < cameras.Length; i++)
            cameras[i].enabled = false;
    }

    /// <summary>
    /// UpdateCamera skips calculateProjection from here until reset, leaving this transform to be
    /// moved by another component such as fjOverrideCamera.
    /// </summary>
    public virtual void overrideCam()
    {
        overriden = true;
    }

    public virtual void reset()
    {
        overriden = false;
    }

	/// <summary>
	/// Skips everything when useLateUpdate is false. The projection still runs while the movie
	/// camera has this Camera switched off.
	/// </summary>
	public virtual void LateUpdate ()
	{
        if (!useLateUpdate)
            return;

        bool camEnabled = true;

        if (frogData)
            camEnabled = frogData.cameraEnabled;

        if (camEnabled)
        {

            if (fjCameraManager.GetInstance().IsUsingMovieCamera())
                myCamera.enabled = false;
            else
                myCamera.enabled = true;

            UpdateCamera();
        }
        else
            myCamera.enabled = false;
	}
    public virtual void UpdateCamera()
    {
        if(!overriden)
            calculateProjection();

    }

}
